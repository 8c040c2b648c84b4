/*
 * Jar offer screen that slides its top and bottom anchor groups in from 100 units above and below
 * while fading the tiled background in to white, and shows the player's coin and gem totals. Only
 * the back button is wired: it plays a sound and starts a reverse tween that pops the menu once
 * the 0.4 second tween time has passed. Hide snaps the same objects back to those start values, so
 * the next Show animates from there.
 */
using UnityEngine;
using System.Collections;

public class MenuGetJar : IMenu
{
	public ButtonEventHandler BackButton;
	public ButtonEventHandler OfferAButton;
	public ButtonEventHandler OfferBButton;
	public ButtonEventHandler OfferCButton;
	public ButtonEventHandler OfferDButton;
	public ButtonEventHandler OfferEButton;
	public ButtonEventHandler OfferFButton;
	public ButtonEventHandler OfferGButton;
	public ButtonEventHandler OfferHButton;
	
	public UILabel CurrentCoinsLabel;
	public UILabel CurrentGemsLabel;
	
	public UITiledSprite BackgroundSprite;
	
	public GameObject TopAnchorOffsetObject;
	public GameObject BottomAnchorOffsetObject;
	
	public GameObject OfferAOffsetObject;
	public GameObject OfferBOffsetObject;
	public GameObject OfferCOffsetObject;
	public GameObject OfferDOffsetObject;
	/// <summary>
	/// Shared length of every slide and fade tween and of the wait before the menu pops.
	/// </summary>
	private const float TWEEN_COLOR_TIME = 0.4f;
	private const float OfferSpacing = 150;
	/// <summary>
	/// Held true for the whole hide tween, so repeated back presses start no second pop.
	/// </summary>
	private bool m_AnimatingMenu = false;

	
	private void Start()
	{
		BackButton.onTouchUpInside += BackButtonOnClick;
	}
	
	public override void Show()
	{
		base.Show();

		StartCoroutine(AnimatedShow());

		UpdateCoins();
	}
	
	/// <summary>
	/// Reads the saved totals from PlayerData, not the GameData spend values other menus show.
	/// </summary>
	public void UpdateCoins()
	{
		CurrentCoinsLabel.text = PlayerData.Coins.ToString("N0");
		CurrentGemsLabel.text = PlayerData.Gems.ToString("N0");
	}
	
	private IEnumerator AnimatedShow()
	{
		TopAnchorOffsetObject.transform.localPosition = new Vector3(0,100,0);
		BottomAnchorOffsetObject.transform.localPosition = new Vector3(0,-100,0);
		BackgroundSprite.color = new Color(255,255,255,0);
		
		TweenPosition topTween = TweenPosition.Begin(TopAnchorOffsetObject,TWEEN_COLOR_TIME,Vector3.zero);
			topTween.method = UITweener.Method.EaseInOut;
		
		TweenPosition bottomTween = TweenPosition.Begin(BottomAnchorOffsetObject,TWEEN_COLOR_TIME,Vector3.zero);
		bottomTween.method = UITweener.Method.EaseInOut;
		
		TweenColor backgroundColorTween = TweenColor.Begin(BackgroundSprite.gameObject,TWEEN_COLOR_TIME,Color.white);
		backgroundColorTween.method = UITweener.Method.EaseInOut;
		
		// Ends at once; the tweens run on their own, and nothing marks the menu as animating
		// during the show.
		yield break;
	}
	
	public override void Hide()
	{
		base.Hide();
		
		TopAnchorOffsetObject.transform.localPosition = new Vector3(0,100,0);
		BottomAnchorOffsetObject.transform.localPosition = new Vector3(0,-100,0);
		BackgroundSprite.color = new Color(255,255,255,0);
	}
	
	private IEnumerator AnimatedHide()
	{
		m_AnimatingMenu = true;

		TweenPosition topTween = TweenPosition.Begin(TopAnchorOffsetObject,TWEEN_COLOR_TIME,new Vector3(0,100,0));
		topTween.method = UITweener.Method.EaseInOut;
		
		TweenPosition bottomTween = TweenPosition.Begin(BottomAnchorOffsetObject,TWEEN_COLOR_TIME,new Vector3(0,-100,0));
		bottomTween.method = UITweener.Method.EaseInOut;
		
		TweenColor backgroundColorTween = TweenColor.Begin(BackgroundSprite.gameObject,TWEEN_COLOR_TIME,new Color(255,255,255,0));
		backgroundColorTween.method = UITweener.Method.EaseInOut;
		
		yield return new WaitForSeconds(TWEEN_COLOR_TIME); 

		// The pop waits for the tween so the slide-out is seen; the flag clears only after the
		// pop.
		NMenuManager.Manager.PopMenu();
		
		m_AnimatingMenu = false;
	}
	
	private void  BackButtonOnClick(object sender, System.EventArgs e)
	{
		if(!m_AnimatingMenu)
		{
			StartCoroutine(AnimatedHide());
	
			GameAudioController.PlayMenuBack();
		}
	}
	
	public override void OnBackButtonPressed()
	{
		BackButtonOnClick(null,null);
	}
	
}
