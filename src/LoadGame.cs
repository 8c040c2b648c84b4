/*
 * Shows a loading screen while the "main" scene loads in the background. Start begins the load
 * coroutine, sends the singleton service requests and picks a random tip. Update then sets the
 * width of the clipped bar from the load operation's progress on every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadGame : MonoBehaviour 
{
	public tk2dClippedSprite loadingBar;
	public tk2dTextMesh loadingText;
	AsyncOperation op;
	
	void Start()
	{
		Application.targetFrameRate = 60;
		// StartCoroutine runs Load up to its first yield at once, so op is assigned here before
		// the first Update reads it.
		StartCoroutine(Load());

		AVInAppUnity.Instance.RequestPurchasePrices();
		AVHouseAdManager.Instance.GetXMLFromServer(true);

		AVAdMobManager.Instance.CreateAdMobInterstitials();

		GoogleAnalytics.Instance.ToString();

		AVAdColonyManager adColonyManager = AVAdColonyManager.Instance;
		
		// Random.Range with int bounds excludes the upper bound, so any index from 0 to
		// text.Length - 1 can come up.
		loadingText.text = text[Random.Range(0, text.Length)];
	}

	string[] text = new string[] {"Find special prizes inside of Gift Boxes!",
		"You can buy Gift Boxes in the shop!",
		"Collect coins to start a coin bonus!",
		"Collect a word each day for bonuses!",
		"Increase your multiplier by completing missions!",
		"Watch a free video to earn coins!",
		"Become top dog and beat your friends high score!",
		"Collect a Magnet to attract lots of coins!",
		"Collect a X2 to double your score multiplier!",
		"Collect a Spring to double jump high!",
		"Use the Coin Boost to earn more coins each run!",
		"Use a Head Start to boost through the city!",
		"Use a Shield to become invincible!",
		"Double tap to activate your Rainbow Shield!",
		"Unlock new puppy and kitten friends!",
		"Collect special items to unlock new pets!",
		"Collect carrots to unlock the Rabbit!",
		"Collect bones to unlock the Husky!",
		"Ginger says that cats rule and dogs drool!",
		"Labrador says that cats smell of fish!"};
	
	void Update()
	{
		// The clip width is half the progress, so the bar fills at most half its sprite; at
		// progress 0.6 the rect is 0.3 wide.
		loadingBar.ClipRect = new Rect(0,0,op.progress/2f,1);
	}
	
	
	bool DetectSiteLock()
	{
		return Application.absoluteURL.Contains("torriro.example");
	}
	
	IEnumerator Load()
	{
		Application.backgroundLoadingPriority = ThreadPriority.High;
		op = Application.LoadLevelAsync("main");
		yield return op;
		
	}
}
