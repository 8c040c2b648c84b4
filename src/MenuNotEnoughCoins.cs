/*
 * A menu that offers coin packs when the player lacks coins for a purchase, and closes itself once
 * the balance covers the cost. Show(cost) hides every pack, picks the first pack whose reward
 * covers the shortfall, and lays out up to three packs with subtitles; the plain Show only
 * refreshes prices and descriptions. Update rewrites the shortfall text every frame and starts the
 * close path when coins suffice or GotEnoughCoins is set. The close button, the back key and that
 * check all end in BackButtonOnClick, which hands hiding to NMenuManager. Buy buttons respond only
 * after Start has attached their listeners.
 */
using UnityEngine;
using System.Collections;
using System;

public class MenuNotEnoughCoins : IMenu
{
    /// <summary>
    /// One purchasable pack, tied to the AVAppConstants.InAppPurchases entry at index
    /// inAppArrayPos.
    /// </summary>
    [System.Serializable]
    public class InAppItemCoin
    {
        public int inAppArrayPos;
        public tk2dTextMesh PriceTextFront;
        public tk2dTextMesh PriceTextBack;
        public tk2dTextMesh SubTitleText;
        public tk2dTextMesh DescriptionText;
        public tk2dUIItem ButtonBuy;
        public int rewardAmount;
        public GameObject Holder;
        public void SetPriceAndDescription()
        {
            var price = AVAppConstants.InAppPurchases[inAppArrayPos].Price;
            // When the price is empty, both price labels keep whatever text they already had.
            if(price != string.Empty)
            {
                PriceTextFront.text = AVAppConstants.InAppPurchases[inAppArrayPos].Price;
                PriceTextBack.text = PriceTextFront.text;
            }
            DescriptionText.text = AVAppConstants.InAppPurchases[inAppArrayPos].Display;
        }

        /// <summary>
        /// Each call adds another handler, so one click would then send one purchase request per
        /// call; Start calls it once per item.
        /// </summary>
        public void AttachButtonListener()
        {
            ButtonBuy.OnClick += BuyButtonOnClick;
        }

        public void BuyButtonOnClick()
        {
            AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[inAppArrayPos]);
        }
        public void SetSubTitleText(string text)
        {
            // The subtitle label is optional; items without one just skip the text.
            if(SubTitleText != null)
            {
                SubTitleText.text = text;
            }
        }
    }
    private bool m_Animating;

    public GameObject ScaleParent;

    public tk2dUIItem ButtonClose;
    public tk2dTextMesh NeedMore;

    public InAppItemCoin[] InAppItems;
    public bool GotEnoughCoins;

    /// <summary>
    /// The x positions lay packs out in rows: ±0.363 for three packs, ±0.25 for two, 0 for a single
    /// centred pack.
    /// </summary>
    private float posLeft3 = -0.363f;
    private float posRight3 =  0.363f;
    private float posLeft2 = -0.25f;
    private float posRight2=  0.25f; 

    public int Cost;

    void Start()
    {
        for(int i = 0; i < InAppItems.Length; i++)
        {
            InAppItems[i].AttachButtonListener();
        }
        ButtonClose.OnClick += CloseOnClick;
    }

    private void CloseOnClick()
    {
        OnBackButtonPressed();
    }
    public override void Show()
    {
        base.Show();
        // Cleared so Update does not close the menu right after opening.
        GotEnoughCoins = false;
        for(int i = 0; i < InAppItems.Length; i++)
        {
            InAppItems[i].SetPriceAndDescription();
        }
        StartCoroutine(AnimatedShow());
    }
    public void Show(int cost)
    {
        base.Show();
        GotEnoughCoins = false;
        this.Cost = cost;
        // Every holder is hidden first so only the packs chosen below are visible.
        for(int i = 0; i < InAppItems.Length; i++)
        {
                InAppItems[i].Holder.SetActive(false);
        }
        for(int i = 0; i < InAppItems.Length; i++)
        {
            InAppItems[i].SetPriceAndDescription();
            // The shortfall is Cost minus CoinsToSpend; with Cost 500 and 200 coins, the first
            // item rewarding at least 300 is chosen.
            if(InAppItems[i].rewardAmount >= (Cost - GameData.CoinsToSpend))
            {
                // The branch depends on how many items follow i. With four items, i of 0 or 1
                // shows i, i+1 and the last item (for i of 0, item 2 stays hidden); i of 2 shows
                // items 2 and 3; i of 3 shows item 3 alone, centred.
                if (i < InAppItems.Length-2)
                {
                    InAppItems[i].Holder.transform.localPosition = new Vector3(posLeft3,
                        InAppItems[i].Holder.transform.localPosition.y, InAppItems[i].Holder.transform.localPosition.z);
                    InAppItems[i].Holder.SetActive(true);
                    InAppItems[i].SetSubTitleText("A FEW COINS");
                    i++;
                    InAppItems[i].Holder.transform.localPosition = new Vector3(0,InAppItems[i].Holder.transform.localPosition.y, 
                        InAppItems[i].Holder.transform.localPosition.z);
                    InAppItems[i].Holder.SetActive(true);
                    InAppItems[i].SetPriceAndDescription();
                    InAppItems[i].SetSubTitleText("MOST POPULAR");

                    InAppItems[InAppItems.Length-1].Holder.transform.localPosition = new Vector3(posRight3,InAppItems[InAppItems.Length-1].Holder.transform.localPosition.y,
                        InAppItems[InAppItems.Length-1].Holder.transform.localPosition.z);
                    InAppItems[InAppItems.Length-1].Holder.SetActive(true);
                    InAppItems[InAppItems.Length-1].SetSubTitleText("BEST VALUE");
                    InAppItems[InAppItems.Length - 1].SetPriceAndDescription();
                    // Setting i past the end and breaking both stop the outer loop after the first
                    // matching item.
                    i = InAppItems.Length;
                    break;
                }
                else if(i < InAppItems.Length-1)
                {
                    InAppItems[i].Holder.transform.localPosition = new Vector3(posLeft2,
                       InAppItems[i].Holder.transform.localPosition.y, InAppItems[i].Holder.transform.localPosition.z);
                    InAppItems[i].Holder.SetActive(true);
                    InAppItems[i].SetSubTitleText("MOST POPULAR");
                    i++;

                    InAppItems[i].SetPriceAndDescription();
                    InAppItems[i].Holder.transform.localPosition = new Vector3(posRight2, InAppItems[i].Holder.transform.localPosition.y,
                        InAppItems[i].Holder.transform.localPosition.z);
                    InAppItems[i].Holder.SetActive(true);
                    InAppItems[i].SetSubTitleText("BEST VALUE");
                    i = InAppItems.Length;
                    break;
                }
                else
                {
                    InAppItems[i].Holder.transform.localPosition = new Vector3(0,
                        InAppItems[i].Holder.transform.localPosition.y, InAppItems[i].Holder.transform.localPosition.z);
                    InAppItems[i].Holder.SetActive(true);
                    InAppItems[i].SetSubTitleText("BEST VALUE");
                    InAppItems[i].SetPriceAndDescription();
                    i = InAppItems.Length;
                    break;
                }
            }
        }
        StartCoroutine(AnimatedShow());
    }

    void Update()
    {
        if(NeedMore != null)
        {
            // The {0:n0} format adds group separators, so a shortfall of 1500 reads "1,500" in
            // cultures that use commas.
            NeedMore.text = "You Need " 
                + string.Format("{0:n0}", (Cost - GameData.CoinsToSpend)) + " More Coins"; 
        }
        // The menu closes once the balance reaches Cost, or when GotEnoughCoins is set from
        // outside.
        if((GameData.CoinsToSpend - Cost) >= 0 ||GotEnoughCoins == true)
        {
            GotEnoughCoins=  false;
            BackButtonOnClick();
        }
    }
    /// <summary>
    /// The panel starts at a quarter of its size and tweens to full size over 0.3 seconds, with
    /// EaseOutBack overshooting slightly before settling.
    /// </summary>
    IEnumerator AnimatedShow()
    {
        m_Animating = true;
        ScaleParent.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
        var scaleTween = TweenScale.Begin(ScaleParent, 0.3f, Vector3.one);
        scaleTween.method = UITweener.Method.EaseOutBack;
        yield return new WaitForSeconds(0.3f);
        m_Animating = false;
    }

    /// <summary>
    /// No hide animation runs; finishAction executes before the first yield, so during the
    /// StartCoroutine call itself.
    /// </summary>
    IEnumerator AnimatedHide(System.Action finishAction)
    {
        m_Animating = true;
        finishAction();
        m_Animating = false;
        yield break;
    }

       void BackButtonOnClick()
    {
        // Stopping coroutines first cuts short a show animation still in progress before the menu
        // is hidden.
        StopAllCoroutines();
        GameAudioController.PlayMenuBack();
        StartCoroutine(AnimatedHide(() =>
        {
            NMenuManager.Manager.HideNotEnoughCoinsMenu();
        }));
    }

    public override void OnBackButtonPressed()
    {
        BackButtonOnClick();
    }
}
