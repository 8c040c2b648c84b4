/*
 * Popup for a single in-app purchase, entry 9 of AVAppConstants.InAppPurchases. Show scales its
 * holder up from zero and fills in the store price when one is known, and Buy hands the purchase
 * to the in-app service. Close scales the holder back to zero and then pops the menu. If that
 * purchase's OnBought fires while the popup is showing, it closes itself the same way.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UMP;
using RenleMex.Common;

public class MenuDaredevilPopup : IMenu
{
	/// <summary>
	/// Index into AVAppConstants.InAppPurchases, used for the price, the purchase request and the
	/// OnBought subscription.
	/// </summary>
	private const int daredevilInAppPos = 9;
	public const int CoinReward = 100000;
	public const int GemReward = 70;

	public const int HelmetReward = 5;
	public const int RocketReward = 5;
	public const int HelicopterReward = 5;
	
	public tk2dUIItem CloseButton;
	public tk2dUIItem BuyButton;
	public GameObject Holder;

	private bool isAnimating = false;
	
	public tk2dTextMesh PriceFront;
	public tk2dTextMesh PriceBack;
	
	bool isShowing = false;
	
	Vector3 startScale = new Vector3(1.0f,1.0f,1.0f);
	
	void Start()
	{
		CloseButton.OnClick += BackButtonOnClick;
		BuyButton.OnClick += BuyButtonOnClick;
		// Subscribed here and removed in OnDestroy, so the shared purchase entry does not keep
		// calling a destroyed popup.
		AVAppConstants.InAppPurchases[daredevilInAppPos].OnBought += PopupHide;
	}
	
	void OnDestroy()
	{
		AVAppConstants.InAppPurchases[daredevilInAppPos].OnBought -= PopupHide;
	}
	
	public override void Show()
	{
		base.Show();
		ResetForAnimation();
		StartCoroutine(AnimatedShow());
		string price = AVAppConstants.InAppPurchases[daredevilInAppPos].Price;
		// An empty price leaves the existing label text in place.
		if(price != string.Empty)
		{
			PriceFront.text = price;
			PriceBack.text = PriceFront.text;
		}
		
		isShowing = true;
	}
	
	/// <summary>
	/// Guarded by isShowing, so a purchase made while the popup is closed does not pop another
	/// menu.
	/// </summary>
	private void PopupHide()
	{
		if(isShowing)
		{
			BackButtonOnClick();	
		}
	}
	
	private IEnumerator AnimatedShow()
	{
		isAnimating = true;
		// Starting from zero scale makes the tween grow the holder up to full size.
		ResetForAnimation();		
		TweenScale scaleTween = TweenScale.Begin(Holder, 0.3f, startScale);
		scaleTween.method = UITweener.Method.EaseInOut;
		
		yield return new WaitForSeconds(0.3f);
		isAnimating = false;	
	}
	
	private void ResetForAnimation()
	{
		Holder.transform.localScale = Vector3.zero;
	}
	
	public IEnumerator AnimatedHide(Action finishAction)
	{
		isAnimating = true;
		TweenScale scaleTween = TweenScale.Begin(Holder, 0.3f, Vector3.zero);
		scaleTween.method = UITweener.Method.EaseInOut;
		
		yield return new WaitForSeconds(0.3f);
				
		isAnimating = false;

		finishAction();
	}
	
	void BuyButtonOnClick()
	{
		GoogleAnalytics.Instance.LogEvent("Resource Pack", "Buy", string.Empty, 1);
		AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[daredevilInAppPos]);
	}

	void BackButtonOnClick()
	{
		if(isAnimating == true)
			return;
		// Ignores the close when the base menu reports the panel is not showing.
		if(IsPanelShowing() == false)
			return;
		
		StartCoroutine(AnimatedHide(() => {
			
			// Cleared only after the shrink finishes, so a purchase during the hide still reaches
			// BackButtonOnClick, where the isAnimating guard blocks it.
			isShowing = false;
			NMenuManager.Manager.PopMenu();
		}));
	}
	
	public override void OnBackButtonPressed()
	{
		BackButtonOnClick();
	}
}
