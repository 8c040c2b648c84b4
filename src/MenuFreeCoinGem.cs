/*
 * Free coins and gems menu showing the spendable totals and one-time social rewards. Show fills
 * the labels and hides the Facebook or Twitter entry once its PlayerData flag is 1. Either social
 * button opens a page, grants 750 coins to GameData.CoinsToSpend and PlayerData.Coins, hides its
 * entry and shows a reward dialog. The video button asks the ad manager for a FreeResources video,
 * and the coins and gems buttons open the shop. Back pops the menu and plays a forward sound.
 */
using UnityEngine;
using System.Collections;

public class MenuFreeCoinGem : IMenu
{
	public tk2dUIItem Back;
	
	public tk2dUIItem GemsCoins;
	public tk2dUIItem WatchVideo;
	public tk2dUIItem LikeFacebook;
	public tk2dUIItem LikeTwitter;
	
	public tk2dUIItem Coins;
	public tk2dUIItem Gems;
	public tk2dTextMesh CurrentGems;
	public tk2dTextMesh CurrentCoins;

	public tk2dTextMesh FacebookRewardFront;
	public tk2dTextMesh FacebookRewardBack;

	public tk2dTextMesh TwitterRewardFront;
	public tk2dTextMesh TwitterRewardBack;

	public tk2dTextMesh VideoAdRewardFront;
	public tk2dTextMesh VideoAdRewardBack;
	
	public GameObject FacebookHolder;
	public GameObject TwitterHolder;
	public GameObject VideoAdHolder;
	
	/// <summary>
	/// Only AVAdColony-free logic sets it, in AnimatedHide, which clears it before yielding, so it
	/// is false whenever BackButtonOnClick reads it.
	/// </summary>
	private bool m_Animating = false;

	private void Start()
	{
		Back.OnClick += BackButtonOnClick;
		GemsCoins.OnClick += GemCoinsOnClick;
		WatchVideo.OnClick += WatchVideoOnClick;
		
		// The social rewards fire on press-down (OnDown), while the other buttons use OnClick.
		LikeFacebook.OnDown += LikeFacebookOnClick;
		LikeTwitter.OnDown += LikeTwitterOnClick;
	
		Coins.OnClick += CoinsOnClick;
		Gems.OnClick += GemsOnClick;
	}
	
	public override void Show ()
	{
		base.Show();
		
		// N0 gives group separators and no decimals, e.g. 12345 shows as 12,345 in an en-US
		// culture.
		CurrentGems.text = GameData.GemsToSpend.ToString("N0");
		CurrentCoins.text = GameData.CoinsToSpend.ToString("N0");
		
		FacebookRewardFront.text = "Get " + 750;
		FacebookRewardBack.text = FacebookRewardFront.text;
		TwitterRewardFront.text = "Get " + 750;
		TwitterRewardBack.text = TwitterRewardFront.text;
		VideoAdRewardFront.text = "Get " + 1;
		VideoAdRewardBack.text = VideoAdRewardFront.text;
		
		// A stored 1 marks the reward as taken and hides its entry; any other value shows it.
		if(PlayerData.FacebookLiked == 1)
		{
			FacebookHolder.SetActive(false);
		}
		else
		{
			FacebookHolder.SetActive(true);
		}
		
		if(PlayerData.TwitterLiked == 1)
		{
			TwitterHolder.SetActive(false);
		}
		else
		{
			TwitterHolder.SetActive(true);
		}
	}
	void Update()
	{
	}
	
	/// <summary>
	/// No tween here: StartCoroutine runs this up to yield break at once, so finishAction runs
	/// inside the StartCoroutine call.
	/// </summary>
	private IEnumerator AnimatedHide(System.Action finishAction)
	{
		m_Animating = true;
		
		m_Animating = false;
		
		finishAction.Invoke();
		
		yield break;
	}
	
	public override void OnBackButtonPressed()
	{
		BackButtonOnClick();
	}
	
	private void BackButtonOnClick()
	{
		if(!m_Animating)
		{
			StartCoroutine(AnimatedHide(() => { 
					NMenuManager.Manager.PopMenu();
					GameAudioController.PlayMenuForward();
				} ));
		}
	}
	
	private void WatchVideoOnClick()
	{
		AVAdColonyManager.Instance.AttemptShowVideo(ColonyAdType.FreeResources);
	}
	
	private void LikeFacebookOnClick()
	{
		Application.OpenURL("https://www.facebook.com/ExampleGamePage");
		PlayerData.FacebookLiked = 1;
		CurrentGems.text = GameData.GemsToSpend.ToString("N0");
		CurrentCoins.text = GameData.CoinsToSpend.ToString("N0");			
		// Adds to the spendable total, then copies it into PlayerData.Coins, e.g. 1,000 becomes
		// 1,750.
		GameData.CoinsToSpend += 750;
		PlayerData.Coins = GameData.CoinsToSpend;
		CurrentGems.text = GameData.GemsToSpend.ToString("N0");
		CurrentCoins.text = GameData.CoinsToSpend.ToString("N0");
		FacebookHolder.SetActive(false);

		// The dialog is skipped if another one is already open; the coins are granted either way.
		if(!AVMsgBox.IsShowingDialog())
		{
			AVMsgBox.Show("Reward ","You earned " + 750 + " coins!",AVMsgBoxType.OK, (AVMsgBoxResponse response) => { });
		}
	}
	
	private void LikeTwitterOnClick()
	{
		// Grants the same 750 coins as the Facebook path after opening a prepared share page.
		Application.OpenURL("https://twitter.com/intent/tweet?hashtags=BMX,TorriRo,BikeBlast&text=I%27m%20playing%20@Example_Game%20and%20its%20totally%20rad!%20Download%20it%20and%20join%20in%20the%20fun!%20http://download.example/game");
		PlayerData.TwitterLiked = 1;
		
		GameData.CoinsToSpend += 750;
		PlayerData.Coins = GameData.CoinsToSpend;
		CurrentGems.text = GameData.GemsToSpend.ToString("N0");
		CurrentCoins.text = GameData.CoinsToSpend.ToString("N0");
		TwitterHolder.SetActive(false);

		if(!AVMsgBox.IsShowingDialog())
		{
			AVMsgBox.Show("Reward ","You earned " + 750 + " coins!",AVMsgBoxType.OK, (AVMsgBoxResponse response) => { });
		}
	}
	
	private void GemCoinsOnClick()
	{
	
	}
	
	private void CoinsOnClick()
	{
		// Passes 2 here and 1 in GemsOnClick; the string names this menu as the caller.
		NMenuManager.Manager.DisplayShopMenu(2,"Free Coin Gem");
	}
	
	private void GemsOnClick()
	{
		NMenuManager.Manager.DisplayShopMenu(1,"Free Coin Gem");
	}

}
