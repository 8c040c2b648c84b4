/*
 * Main-menu Facebook connect popup that scales its Holder in from zero and back out over 0.3
 * seconds each. Connect only logs an analytics event. Closing, by the close button or the device
 * back key, waits for the shrink and then just pops this menu.
 */
using UnityEngine;
using System.Collections;

public class MenuFacebookPopupMainMenu : IMenu
{
	public tk2dUIItem CloseButton;
	public tk2dUIItem ConnectButton;

	public GameObject Holder;

	/// <summary>
	/// Set during either tween so BackButtonOnClick ignores presses until the current animation
	/// ends.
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
		
		finishAction.Invoke();
	}
	
	private void ConnectButtonOnClick()
	{
		// The label differs from the other Facebook popup's, so the two sources log as separate
		// events.
		GoogleAnalytics.Instance.LogEvent("Facebook", "Login", "Facebook Popup From Main Menu", 1);
	}

	private void BackButtonOnClick()
	{
		if(!isAnimating && IsPanelShowing())
		{
			StartCoroutine(AnimatedHide(() => { 
					// Only pops this menu; nothing else is opened after it.
					NMenuManager.Manager.PopMenu();
			} ));
		}
	}

	public override void OnBackButtonPressed()
	{
		BackButtonOnClick();
	}
	
	
}
