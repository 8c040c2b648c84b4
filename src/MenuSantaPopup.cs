/*
 * Shows a store offer popup tied to the in-app purchase at slot 10. Show fills in the store price
 * and the days-remaining text and scales the holder in from zero over 0.3 s. Buying requests that
 * purchase, and its OnBought event closes the popup through the same hide path as the close and
 * back buttons, which scales the holder back to zero before popping the menu.
 */
using UnityEngine;
using System.Collections;

public class MenuSantaPopup : IMenu
{
	const int santaInAppPos = 10;

    public const int CoinReward = 100000;
    public const int GemReward = 70;

    public const int HelmetReward = 5;
    public const int RocketReward = 5;
    public const int HelicopterReward = 5;

    public tk2dUIItem CloseButton;
    public tk2dUIItem BuyButton;

    public GameObject Holder;

    bool isAnimating = false;

    public tk2dTextMesh PriceFront;
    public tk2dTextMesh PriceBack;

    public tk2dTextMesh BoxAmountFront;
    public tk2dTextMesh BoxAmountBack;

    public tk2dTextMesh TimeRemainFront;
    public tk2dTextMesh TimeRemainBack;

    Vector3 startScale = new Vector3(1, 1, 1);

    bool isShowing = false;

    void Start()
    {
        CloseButton.OnClick += BackButtonOnClick;
        BuyButton.OnClick += BuyButtonOnClick;

		// Closes the popup when the purchase completes. The handler stays while the popup is
		// closed, so PopupHide checks isShowing first; it is removed when the popup is destroyed.
		AVAppConstants.InAppPurchases[santaInAppPos].OnBought += PopupHide;
    }

    void OnDestroy()
    {
        AVAppConstants.InAppPurchases[santaInAppPos].OnBought -= PopupHide;
    }

    public override void Show()
    {
        base.Show();
        ResetForAnimation();

        StartCoroutine(AnimatedShow());
        string price = AVAppConstants.InAppPurchases[santaInAppPos].Price;

        // An empty store price leaves the price text the popup already had.
        if (price != string.Empty)
        {
            PriceFront.text = price;
            PriceBack.text = PriceFront.text;
        }

        isShowing = true;
        TimeRemainFront.text = "ONLY "+GameData.DaysRemainOfChristmas + " DAYS REMAINING!";
        TimeRemainBack.text = TimeRemainFront.text;
    }

    void PopupHide()
    {
        // Purchase events that arrive while the popup is closed do nothing.
        if(isShowing)
        {
            BackButtonOnClick();
        }
    }

    IEnumerator AnimatedShow()
    {
        isAnimating = true;

        ResetForAnimation();
        // Grows the holder from zero to full size; isAnimating blocks closing until the tween
        // ends.
        var scaleTween = TweenScale.Begin(Holder, 0.3f, startScale);
        scaleTween.method = UITweener.Method.EaseInOut;

        yield return new WaitForSeconds(0.3f);

        isAnimating = false;
    }

    void ResetForAnimation()
    {
        Holder.transform.localScale = Vector3.zero;
    }

    public IEnumerator AnimatedHide(System.Action finishAction)
    {
        isAnimating = true;

        var scaleTween = TweenScale.Begin(Holder, 0.3f, Vector3.zero);
        scaleTween.method = UITweener.Method.EaseInOut;

        yield return new WaitForSeconds(0.3f);

        isAnimating = false;

        finishAction();
    }

    void BuyButtonOnClick()
    {
        // Logs the tap, then asks the store to buy slot 10; nothing changes here until OnBought
        // fires.
        GoogleAnalytics.Instance.LogEvent("Santa", "Buy", string.Empty, 1);
        AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[santaInAppPos]);
    }

    void BackButtonOnClick()
    {
        // Ignored during either tween and when the panel is not showing; isShowing is cleared only
        // after the hide tween, just before the menu pops.
        if (!isAnimating && IsPanelShowing())
        {
            StartCoroutine(
                AnimatedHide(() =>
                {
                    isShowing = false;
                    NMenuManager.Manager.PopMenu();
                })
                );
        }
    }

    public override void OnBackButtonPressed()
    {
        BackButtonOnClick();
    }
}
