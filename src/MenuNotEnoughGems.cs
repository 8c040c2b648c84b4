/*
 * Offers in-app gem packs when the player lacks the gems for a resurrection, and closes itself
 * once they have enough. Show resets the flag, fills each pack's price and description, then
 * scales the panel in. While the menu is active, Update rewrites the shortfall text every frame
 * and closes the menu once the gem total reaches the cost or GotEnoughGems is set. Closing stops
 * any running animation, plays the back sound and asks the menu manager to hide this menu.
 */
using UnityEngine;
using System.Collections;

public class MenuNotEnoughGems : IMenu
{
    private const float TIME_ALLOWED = 3.0f;

    [System.Serializable]
    public class InAppItem
    {
        /// <summary>
        /// Index into AVAppConstants.InAppPurchases, shared by this item's labels and by the
        /// matching buy button.
        /// </summary>
        public int              inAppArrayPos   = 0;
        public tk2dTextMesh     PriceTextFront  = null;
        public tk2dTextMesh     PriceTextBack   = null;
        public tk2dTextMesh     DescriptionText = null;

        public void SetPriceAndDescription()
        {
            string price = AVAppConstants.InAppPurchases[inAppArrayPos].Price;
            // The price labels are only overwritten when a price string is present, so otherwise
            // they keep their previous text; the description is always set.
            if(price != string.Empty)
            {
                PriceTextFront.text = AVAppConstants.InAppPurchases[inAppArrayPos].Price;
                PriceTextBack.text  = PriceTextFront.text;
            }
            DescriptionText.text = AVAppConstants.InAppPurchases[inAppArrayPos].Display;
        }
    }

    private bool                m_Animating             = false;

    public GameObject           ScaleParent             = null;
    public tk2dUIItem           ButtonClose             = null;
    public tk2dUIItem           ButtonBuy1              = null;
    public tk2dUIItem           ButtonBuy2              = null;
    public tk2dUIItem           ButtonBuy3              = null;
    public tk2dTextMesh         NeedMore                = null;
    public InAppItem[]          InAppItems;
    /// <summary>
    /// Set by outside code to force a close on the next Update even if the gem count alone is not
    /// enough.
    /// </summary>
    public bool GotEnoughGems = false;

    void Start()
    {
        ButtonClose.OnClick += CloseOnClick;
        ButtonBuy1.OnClick  += Buy1OnClick;
        ButtonBuy2.OnClick  += Buy2OnClick;
        ButtonBuy3.OnClick  += Buy3OnClick;
    }


    private void CloseOnClick()
    { 
        OnBackButtonPressed();
    }

    private void Buy1OnClick()
    {
        // The three buy buttons map by position to InAppItems[0], [1] and [2], so the array needs
        // at least three entries.
        AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[InAppItems[0].inAppArrayPos]);
    }

    private void Buy2OnClick()
    {
        AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[InAppItems[1].inAppArrayPos]);
    }

    private void Buy3OnClick()
    {
        AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[InAppItems[2].inAppArrayPos]);
    }

    public override void Show()
    {
        base.Show ();
        // Cleared on every show so a flag left from an earlier visit cannot close the menu
        // straight away.
        GotEnoughGems = false;
        for(int i = 0; i < InAppItems.Length; i++)
        {
            InAppItems[i].SetPriceAndDescription();
        }
        StartCoroutine(AnimatedShow());
    }

    void Update()
    {
        if(NeedMore != null)
        {
            // For example, a cost of 5 with 2 gems reads "You Need 3 More Gems".
            NeedMore.text = "You Need "+ (MenuResurrection.resurrectionCost - GameData.GemsToSpend) +" More Gems";
        }
        if(GameData.GemsToSpend >= MenuResurrection.resurrectionCost || GotEnoughGems)
        {
            // Cleared before closing so the forced close does not repeat on later frames.
            GotEnoughGems = false;
            BackButtonOnClick();
        }
    }

    IEnumerator AnimatedShow()
    {
        m_Animating = true;
        
        // start smaller and tween up
        ScaleParent.transform.localScale = new Vector3(0.25f,0.25f,0.25f);
        // Grows the panel from a quarter size to full over 0.3 seconds, the same time the
        // coroutine waits below.
        TweenScale scaleTween = TweenScale.Begin(ScaleParent, 0.3f, Vector3.one);
        scaleTween.method = UITweener.Method.EaseInOut; 
        
        yield return new WaitForSeconds(0.3f);

        m_Animating = false;
    }
    
    IEnumerator AnimatedHide(System.Action finishAction)
    {
        m_Animating = true;

        // No hide animation here: the finish action runs at once.
        finishAction();

        m_Animating = false;
        yield break;
    }
    private void BackButtonOnClick()
    { 
        // Stops a show tween still in progress so it cannot keep running after the menu starts
        // closing.
        StopAllCoroutines();
        GameAudioController.PlayMenuBack();
        StartCoroutine(AnimatedHide(() =>
        { 
            NMenuManager.Manager.HideNotEnoughGemsMenu(); 
        }));
    }

    public override void OnBackButtonPressed()
    { 
        BackButtonOnClick();
    }
}
