/*
 * Facebook connect popup that scales its Holder in from zero on Show and back to zero on close,
 * and logs an analytics event when connect is pressed. Closing, by the close button or the device
 * back key, waits for the shrink, pops this menu, then opens the high-score menu if
 * GameData.HitHighscore is set or the death menu otherwise.
 */
using UnityEngine;
using System.Collections;

public class MenuFacebookPopup : IMenu
{
	public tk2dUIItem CloseButton;
	public tk2dUIItem ConnectButton;
	public GameObject Holder;

	/// <summary>
	/// True for the 0.3 second length of either scale tween; BackButtonOnClick ignores input while
	/// it is set, so a close cannot start twice.
	/// </summary>
	private bool isAnimating;
	private Vector3 startScale = new Vector3(1.0f,1.0f,1.0f);
	
	private void Start()
	{
		CloseButton.OnClick += BackButtonOnClick;
		ConnectButton.OnClick += ConnectButtonOnClick;
	}
	
	public override void Show()
	{
		base.Show();
		
		ResetForAnimation();
		StartCoroutine(AnimatedShow());
	}
	
	private IEnumerator AnimatedShow()
	{
		isAnimating = true;

		ResetForAnimation();

		TweenScale scaleTween = TweenScale.Begin(Holder,0.3f,startScale);
		scaleTween.method = UITweener.Method.EaseInOut;
		
		// The wait equals the tween length, so the flag clears as the tween ends.
		yield return new WaitForSeconds(0.3f);
		
		isAnimating = false;
	}
	
	private void ResetForAnimation()
	{
		Holder.transform.localScale = Vector3.zero;
	}
	
	public IEnumerator AnimatedHide(System.Action finishAction)
	{
		isAnimating = true;

		TweenScale scaleTween = TweenScale.Begin(Holder,0.3f,Vector3.zero);
		scaleTween.method = UITweener.Method.EaseInOut;
		
		yield return new WaitForSeconds(0.3f);
		
		isAnimating = false;
		
		// Runs only after the shrink has finished, so the popup is already at zero scale when the
		// menu is popped.
		finishAction.Invoke();
	}

	
	private void ConnectButtonOnClick()
	{
		GoogleAnalytics.Instance.LogEvent("Facebook", "Login", "Facebook Popup", 1);
	}

	private void BackButtonOnClick()
	{
		if(!isAnimating && IsPanelShowing())
		{
			StartCoroutine(AnimatedHide(() => { 
					NMenuManager.Manager.PopMenu();
			
					if(GameData.HitHighscore)
					{
						NMenuManager.Manager.DisplayMenuHighScore(false);
					}
					else
					{
						NMenuManager.Manager.OnDeathMenuShow(false);
					}
				
				} ));
		}
	}

	public override void OnBackButtonPressed()
	{
		BackButtonOnClick();
	}
	
	
}
