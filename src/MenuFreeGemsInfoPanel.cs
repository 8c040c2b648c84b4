/*
 * One-time free-gems panel that pops in by scaling ScaleParent from a quarter of its size to full
 * over 0.75 seconds. Its button grants 5 gems the first time, records that under the AwardedSaveMe
 * PlayerPrefs key, saves, and pops the menu. The device back key goes through the same grant path,
 * so the panel closes only while that key is still 0.
 */
using UnityEngine;
using System.Collections;

public class MenuFreeGemsInfoPanel : IMenu
{
	/// <summary>
	/// Set during the 0.75 second show tween, so a press during the pop-in is ignored.
	/// </summary>
	private bool m_Animating = false;
	public GameObject ScaleParent;
	public ButtonEventHandler ButtonGetFreeGems;

	private void Start()
	{
		ButtonGetFreeGems.onTouchUpInside += ButtonGetFreeGemsOnClick;
	}

	private void ButtonGetFreeGemsOnClick(object sender, System.EventArgs e)
	{
		if(!m_Animating)
		{
			if(PlayerPrefs.GetInt("AwardedSaveMe",0) == 0)
			{
				PlayerPrefs.SetInt("AwardedSaveMe",1);
				
				PlayerData.Gems += 5;
				// Keeps the spendable total in step with the saved gems before SaveAll writes
				// them.
				GameData.GemsToSpend = PlayerData.Gems;
				PlayerData.SaveAll();
				GameAudioController.PlayMenuBack();

				StartCoroutine(AnimatedHide(() => { 
					NMenuManager.Manager.PopMenu();
				} ));
			}
		}
	}
	
	public override void Show ()
	{
		base.Show();
		StartCoroutine(AnimatedShow());
	}
	
	private IEnumerator AnimatedShow()
	{
		m_Animating = true;

		ScaleParent.transform.localScale = new Vector3(0.25f,0.25f,0.25f);
		
		TweenScale scaleTween = TweenScale.Begin(ScaleParent,0.75f,Vector3.one);
		scaleTween.method = UITweener.Method.EaseInOut;
		
		yield return new WaitForSeconds(0.75f);

		m_Animating = false;
	}
	
	
	/// <summary>
	/// Nothing is awaited, so finishAction runs inside the StartCoroutine call.
	/// </summary>
	private IEnumerator AnimatedHide(System.Action finishAction)
	{
		m_Animating = true;
		
		finishAction.Invoke();
		
		m_Animating = false;

		yield break;
	}
	
	private void  BackButtonOnClick(object sender, System.EventArgs e)
	{
		ButtonGetFreeGemsOnClick(null,null);
	}
	
	public override void OnBackButtonPressed()
	{
		BackButtonOnClick(null,null);
	}

}
