/*
 * Drives an animated main menu of buttons that slide on and off screen around a hand-off to other
 * menus. Start wires the click handlers, records each element's resting local position and parks
 * everything offscreen. Show either runs a timed fake loading bar the first time (while
 * MenuMain.ShownMenuBefore is false) or slides the menu straight in. Each button click runs
 * AnimatedHide, which slides everything offscreen and only then opens the target menu. The shared
 * m_Animating flag blocks further clicks until that callback has run. Rewarded-video callbacks
 * grant a gem or open the mystery card menu.
 */
using UnityEngine;
using System.Collections;

public class MenuMain2 : IMenu {

    public TweenScale wobbleTween;

    public tk2dUIItem TapToPlay;
    public tk2dUIItem Settings;
    public tk2dUIItem RobotButton;
    public tk2dUIItem WhatsNewButton;
    public tk2dUIItem ResourcePackButton;
    public tk2dUIItem Daily;
    public tk2dUIItem Friends;
    public tk2dUIItem Characters;
    public tk2dUIItem Shop;
    public tk2dUIItem FreeStuff;
    public tk2dUIItem MysteryCards;
    public tk2dTextMesh FreeStuffFront;
    public tk2dTextMesh FreeStuffBack;

    public GameObject FreeButtonObject;
    public GameObject PaintSplatObject;
    public GameObject TapToPlayObject;
    public GameObject SettingsObject;
    public GameObject RobotButtonObject;
    public GameObject DailyObject;
    public GameObject FriendsObject;
    public GameObject CharactersObject;
    public GameObject ShopObject;

    public tk2dSprite PaintSplat;

    /// <summary>
    /// True from the start of AnimatedHide until its finish action has run; every click handler and
    /// the quit confirmation check it.
    /// </summary>
    private bool m_Animating;

    private const float ADVERT_HEIGHT_OFFSET = 0;          

    /// <summary>
    /// Set after csGranRun creates the character in Show and cleared in Hide, so the character is
    /// created once per showing of the menu.
    /// </summary>
    private bool createdCharacter;
    /// <summary>
    /// Counts FakeLoading runs on this instance and gates the interstitial ad.
    /// </summary>
    private int timesShown;

    /// <summary>
    /// Offscreen shifts added to resting positions; each also adds 1 to z, so a resting (0, 2, 0)
    /// hidden with UpOffset becomes (0, 7, 1).
    /// </summary>
    Vector3 RightOffset = new Vector3(3f, 0f, 1f);
    Vector3 UpOffset = new Vector3(0f, 5f, 1f);
    Vector3 DownOffset = new Vector3(0f, -5f, 1f);

    private Vector3 origEventsPos;
    private Vector3 origSettingePos;
    private Vector3 origEventsRightPos;
    private Vector3 origTapToPlayPos;
    private Vector3 origMissionsPos;
    private Vector3 origDailyPos;
    private Vector3 origFriendsPos;
    private Vector3 origCharactersPos;
    private Vector3 origShopPos;
    private Vector3 origPaintSplatPos;
    private Vector3 origFreeButtonPos;
    private Vector3 origRobotButtonPos;
    private Vector3 origResourcePackButtonPos;
    private Vector3 origWhatsNewButtonPos;
    private Vector3 origMysterCardButtonPos;

    public GameObject Preloader;
    public tk2dClippedSprite LoadingBar;
    public GameObject LoadingText;

	private void Start()
	{
		SetPaintSplatSize();
		SetPreloaderSize();

		// RobotButton is not given a click handler here.
		TapToPlay.OnClick += TapToPlayOnClick;
        Settings.OnClick += SettingsButtonOnClick;
        Daily.OnClick += DailyButtonOnClick;
        Friends.OnClick += FriendsButtonOnClick;
        Characters.OnClick += CharactersButtonOnClick;
        Shop.OnClick += ShopButtonOnClick;
        FreeStuff.OnClick += FreeStuffOnClick;
        MysteryCards.OnClick += MysteryCardOnClick;
        WhatsNewButton.OnClick += MonthlyPopupOnClick;
        ResourcePackButton.OnClick += ResourcePackButtonOnClick;

        // VideoShown receives the zone id of every finished video, not only those started from
        // this menu.
        AVAdColonyManager.Instance.OnVideoWatched += VideoShown;

        // Resting positions must be captured before ResetTransformsForAnimation. Reset computes
        // offscreen spots from these values, so reversing the order would store offscreen
        // positions as the resting ones.
        origSettingePos = this.SettingsObject.transform.localPosition;
        origTapToPlayPos = this.TapToPlayObject.transform.localPosition;
        origDailyPos = this.DailyObject.transform.localPosition;
        origFriendsPos = this.FriendsObject.transform.localPosition;
        origCharactersPos = this.CharactersObject.transform.localPosition;
        origPaintSplatPos = this.PaintSplatObject.transform.localPosition;
        origFreeButtonPos = this.FreeButtonObject.transform.localPosition;
        origRobotButtonPos = this.RobotButtonObject.transform.localPosition;
        origMysterCardButtonPos = this.MysteryCards.gameObject.transform.localPosition;
        origWhatsNewButtonPos = this.WhatsNewButton.gameObject.transform.localPosition;
        origResourcePackButtonPos = this.ResourcePackButton.gameObject.transform.localPosition;
        origShopPos = this.ShopObject.transform.localPosition;

        ResetTransformsForAnimation();
    }

    void FreeStuffOnClick()
    {
        AVAdColonyManager.Instance.ShowVideo(AVAppConstants.AdColonyMainMenuGem);
    }

    /// <summary>
    /// Matches the zone id against both the Android and the iOS zone table, so the same handler
    /// serves either platform.
    /// </summary>
    void VideoShown(string watched)
    {
        if (watched == AVAppConstants.AndroidAdColonyZones[AVAppConstants.AdColonyMainMenuGem] || watched == AVAppConstants.iOSAdColonyZones[AVAppConstants.AdColonyMainMenuGem])
        {
            // The reward message is skipped while another dialog is open, but the gem is still
            // granted.
            if (!AVMsgBox.IsShowingDialog())
            {
                AVMsgBox.Show("Reward ", "You earned " + 1 + " Gem(s)!", AVMsgBoxType.OK, delegate { });
            }
            PlayerData.GemVideoWatched();
            // GemsToSpend is raised by exactly 1 and then copied into PlayerData.Gems, so the
            // saved count follows the in-game count.
            GameData.GemsToSpend = GameData.GemsToSpend + 1;
            PlayerData.Gems = GameData.GemsToSpend;
        }
        else if (watched == AVAppConstants.AndroidAdColonyZones[AVAppConstants.AdColonyMysteryCard] || watched == AVAppConstants.iOSAdColonyZones[AVAppConstants.AdColonyMysteryCard])
        {
            NMenuManager.Manager.DisplayMenuMysteryCard();
        }
    }

	private void SetPreloaderSize()
	{
		// Reference height-to-width ratio; both size methods scale relative to it.
		float aspectRatio = 1.6666666f;
		float currentAspectRatio = (float)Screen.height / (float)Screen.width;
		
		// Only screens taller than the threshold are affected. For 1920x1080 portrait the ratio is
		// 1.7778, so the scale is multiplied by 1.7778 / 1.6667 = 1.0667. Max picks whichever
		// quotient is above 1.
		if (currentAspectRatio > 1.67f)
		{
			Preloader.transform.localScale = Preloader.transform.localScale * Mathf.Max(aspectRatio / currentAspectRatio, currentAspectRatio / aspectRatio);
		}
	}

	private void SetPaintSplatSize()
	{
		if (PaintSplat != null)
		{
			float aspectRatio = 1.6666666f;
            float currentAspectRatio = (float)Screen.height / (float)Screen.width;
            Vector3 scale = PaintSplat.scale;
			// Unlike the preloader, this runs for every ratio. At 1.7778 the x scale becomes
			// 0.9375 of its value, and on a screen shorter than 1.6667 it grows instead.
			scale.x = PaintSplat.scale.x * (aspectRatio / currentAspectRatio);
            PaintSplat.scale = scale;
		}
	}

	private void EventsRight_OnClick()
	{
	}

	private void EventsOnClick()
	{
	}

    private void OnLogoClick()
    {
        // Reset before Play restarts the wobble from its first frame even if it was already
        // running.
        wobbleTween.enabled = true;
        wobbleTween.Reset();
        wobbleTween.Play(true);
    }

    private void TapToPlayOnClick()
    {
        // Ignored while another hide is in progress, like every other button. The hide callback
        // is empty.
        if(!m_Animating)
        {
            // PlayGame is called at once rather than after the hide; only the sound follows.
            NMenuManager.Manager.PlayGame();
            StartCoroutine(AnimatedHide(() => {
            }));

            AudioManager.Manager.PlaySound(GameAudioController.Instance.MenuBongoTry);
        }
    }

    private void MysteryCardOnClick()
    {
        // StartCoroutine runs AnimatedHide up to its first yield before returning, so m_Animating
        // is already true when this handler returns and a second tap in the same frame is ignored.
        if (!m_Animating)
        {
            StartCoroutine(AnimatedHide(() => {
                NMenuManager.Manager.DisplayMenuMysteryCardPopup(true);
            }));

            // The sound plays immediately while the target menu opens only after the slide-out
            // completes.
            GameAudioController.PlayMenuForward();
        }
    }

    private void ResourcePackButtonOnClick()
    {
        if (!m_Animating)
        {
            StartCoroutine(AnimatedHide(() => {
                // Reaches the daredevil popup with false, although Show always deactivates this
                // button.
                NMenuManager.Manager.DisplayDaredevilPopup(false);
            }));

            GameAudioController.PlayMenuForward();
        }
    }

    private void MonthlyPopupOnClick()
    {
        if (!m_Animating)
        {
            StartCoroutine(AnimatedHide(() => {
                NMenuManager.Manager.DisplayMonthlyPopup();
            }));

            GameAudioController.PlayMenuForward();
        }
    }

    private void HideRobotButton()
    {
        RobotButton.gameObject.SetActive(false);
    }

    private void HideResourcePackButton()
    {
        ResourcePackButton.gameObject.SetActive(false);
    }

    private void SettingsButtonOnClick()
    {
        if (!m_Animating)
        {
            StartCoroutine(AnimatedHide(() => {
                NMenuManager.Manager.DisplaySettingsMenu();
            }));

            GameAudioController.PlayMenuForward();
        }
    }

    private void MissionsButtonOnClick()
    {
        if (!m_Animating)
        {
            StartCoroutine(AnimatedHide(() => {
                NMenuManager.Manager.DisplayMissionsMenu();
            }));

            GameAudioController.PlayMenuForward();
        }
    }

    private void DailyButtonOnClick()
    {
        if (!m_Animating)
        {
            StartCoroutine(AnimatedHide(() => {
                // Opens the same missions menu as MissionsButtonOnClick.
                NMenuManager.Manager.DisplayMissionsMenu();
            }));

            GameAudioController.PlayMenuForward();
        }
    }

    private void FriendsButtonOnClick()
    {
        if (!m_Animating)
        {
            StartCoroutine(AnimatedHide(() => {
                NMenuManager.Manager.DisplayFriendsMenu();
            }));

            GameAudioController.PlayMenuForward();
        }
    }

    private void CharactersButtonOnClick()
    {
        if (!m_Animating)
        {
            StartCoroutine(AnimatedHide(() => {
                NMenuManager.Manager.DisplayCharacterSelect();
            }));

            GameAudioController.PlayMenuForward();
        }
    }

    private void ShopButtonOnClick()
    {
        if (!m_Animating)
        {
            StartCoroutine(AnimatedHide(() => {
                // Opens the shop at index 0 with "MainMenu" as the source tag.
                NMenuManager.Manager.DisplayShopMenu(0, "MainMenu");
            }));

            GameAudioController.PlayMenuForward();
        }
    }

    public override void Show()
    {
		// Any zero value is turned into 1 on every Show; other values are left alone.
		if(PlayerData.ShownMonthlyPopup == 0)
		{
			PlayerData.ShownMonthlyPopup = 1;
		}

        // Any nonzero value hides the robot button, which stays inactive since nothing here
        // reactivates it.
        if (PlayerData.SignedInToFacebook != 0)
        {
            HideRobotButton();
        }

        HideResourcePackButton();

        if (!createdCharacter) csGranRun.Instance.CreateCharacter(false, true);
        createdCharacter = true;

        // base.Show runs before either branch, so the panel is showing when FakeLoading starts
        // checking IsPanelShowing.
        base.Show();
        if (MenuMain.ShownMenuBefore)
        {		
            // Repeat visits skip the loading bar and go straight to the camera cut and slide-in.
            Preloader.SetActive(false);
            LoadingBar.gameObject.SetActive(false);
            LoadingText.gameObject.SetActive(false);
            StartCameraTransition();
			StartCoroutine(AnimatedShow());  
            
            // As in FakeLoading, the gem video's daily limit applies too.
            if (AVAdColonyManager.Instance.VideoAvailable(AVAppConstants.AdColonyMainMenuGem) && PlayerData.CanShowGemVideo())
            {
                FreeStuff.gameObject.SetActive(true);
            }
            else
            {
                FreeStuff.gameObject.SetActive(false);
            }

        }
        else
        {
            Preloader.SetActive(true);
            LoadingBar.gameObject.SetActive(true);
            LoadingText.gameObject.SetActive(true);
            // The flag is set before loading finishes, so a Show during FakeLoading takes the
            // quick path.
            MenuMain.ShownMenuBefore = true;
            StartCoroutine(FakeLoading());
        }
    }

	IEnumerator FakeLoading()
	{
		float waitTime = 0f;
		float timeToWait = 6f;
		// The loop stops after 6 seconds or as soon as the panel is no longer showing. Either way
		// the show steps below still run.
		while (waitTime < timeToWait && IsPanelShowing())
		{
			waitTime += Time.deltaTime;
			// Width fills from half to full. At 3 s of 6 it is 0.5 + 0.5 * 0.5 = 0.75, and the
			// last frame can reach slightly over 1.
			LoadingBar.ClipRect = new Rect(0f, 0f, .5f + .5f * (waitTime / timeToWait), 1f);
			yield return new WaitForEndOfFrame();
		}
		Preloader.SetActive(false);
		LoadingBar.gameObject.SetActive(false);
		LoadingText.gameObject.SetActive(false);
		StartCameraTransition();
		StartCoroutine(AnimatedShow());
        if (AVAdColonyManager.Instance.VideoAvailable(AVAppConstants.AdColonyMainMenuGem) && PlayerData.CanShowGemVideo())
        {
            FreeStuff.gameObject.SetActive(true);
        }
        else
        {
            FreeStuff.gameObject.SetActive(false);
        }
        timesShown++;
        // The interstitial is requested from the second FakeLoading run on this instance, or on
        // any run once more than one play is recorded. GameData.JustShownAd suppresses it.
        if(timesShown > 1 || PlayerData.NumTimesPlayed > 1)
        {
            if (!GameData.JustShownAd)
            {
                AVAdMobManager.m_Instance.ShowAbMobIntersitial2();
            }
        }
	}

    public override void StartCameraTransition()
    {
        csGranRun.Instance.ApplyInstantCameraTransform(CutsceneCameraTransform.AGR2_MAINMENU, true);
    }

    public override void Hide()
    {
        // Cleared so the next Show creates the character again.
        createdCharacter = false;
        base.Hide();
    }

    private bool movingButtons = false;
    private IEnumerator MoveBottomButtons(Vector3 pos)
    {
        // Re-entry is refused while a move is in flight. The flag clears only after the tween time
        // elapses, and only SettingsObject is moved.
        if (movingButtons) yield break;
        movingButtons = true;

        AVUtility.TweenPositionEaseInOut(SettingsObject, TWEEN_POSITION_TIME, pos);
        yield return new WaitForSeconds(TWEEN_POSITION_TIME);
        movingButtons = false;
    }

    IEnumerator AnimatedShow()
    {
        // Snapping everything offscreen first makes every slide-in start from the same spot
        // AnimatedHide ends at, even if a tween was interrupted.
        ResetTransformsForAnimation();
        // AnimatedHide fades Tap To Play out, so it is faded back in.
        TweenAlpha.Begin(TapToPlayObject, TWEEN_POSITION_TIME, 1f);

        // With no saved runs only Tap To Play and Settings slide in; every other element stays at
        // its offscreen position.
        if (GameData.SavedNumberOfRuns == 0)
        {
            StartCoroutine(AnimatedShowFirstPlay());
            yield break;
        }

        AVUtility.TweenPositionEaseInOut(SettingsObject, TWEEN_POSITION_TIME, origSettingePos);
        AVUtility.TweenPositionEaseInOut(TapToPlayObject, TWEEN_POSITION_TIME, origTapToPlayPos);
        AVUtility.TweenPositionEaseInOut(PaintSplatObject, TWEEN_POSITION_TIME, origPaintSplatPos);
        AVUtility.TweenPositionEaseInOut(FreeButtonObject, TWEEN_POSITION_TIME, origFreeButtonPos);
        AVUtility.TweenPositionEaseInOut(RobotButtonObject, TWEEN_POSITION_TIME, origRobotButtonPos);
        AVUtility.TweenPositionEaseInOut(MysteryCards.gameObject, TWEEN_POSITION_TIME, origMysterCardButtonPos);
        AVUtility.TweenPositionEaseInOut(WhatsNewButton.gameObject, TWEEN_POSITION_TIME, origWhatsNewButtonPos);
        AVUtility.TweenPositionEaseInOut(ResourcePackButton.gameObject, TWEEN_POSITION_TIME, origResourcePackButtonPos);
		AVUtility.TweenPositionEaseInOut(DailyObject, TWEEN_POSITION_TIME, origDailyPos);
		AVUtility.TweenPositionEaseInOut(FriendsObject, TWEEN_POSITION_TIME, origFriendsPos);
		AVUtility.TweenPositionEaseInOut(CharactersObject, TWEEN_POSITION_TIME, origCharactersPos);
		AVUtility.TweenPositionEaseInOut(ShopObject, TWEEN_POSITION_TIME, origShopPos);
    }

    IEnumerator AnimatedShowFirstPlay()
    {
        AVUtility.TweenPositionEaseInOut(TapToPlayObject, TWEEN_POSITION_TIME, origTapToPlayPos);
        AVUtility.TweenPositionEaseInOut(SettingsObject, TWEEN_POSITION_TIME, origSettingePos);
        yield break;
    }

    /// <summary>
    /// Every tween starts at once and the wait below covers them all. The finish action therefore
    /// sees a fully hidden menu, and m_Animating is cleared only after it returns.
    /// </summary>
    IEnumerator AnimatedHide(System.Action finishAction)
    {
        m_Animating = true;

        TweenAlpha.Begin(TapToPlayObject, TWEEN_POSITION_TIME, 0f);
        // These targets must match ResetTransformsForAnimation: Settings and the resource pack go
        // up, the side buttons go right, and the rest go down.
        AVUtility.TweenPositionEaseInOut(SettingsObject, TWEEN_POSITION_TIME, origSettingePos + UpOffset);
        AVUtility.TweenPositionEaseInOut(TapToPlayObject, TWEEN_POSITION_TIME, origTapToPlayPos + DownOffset);
        AVUtility.TweenPositionEaseInOut(PaintSplatObject, TWEEN_POSITION_TIME, origPaintSplatPos + DownOffset);
        AVUtility.TweenPositionEaseInOut(FreeButtonObject, TWEEN_POSITION_TIME, origFreeButtonPos + RightOffset);
        AVUtility.TweenPositionEaseInOut(RobotButtonObject, TWEEN_POSITION_TIME, origRobotButtonPos + RightOffset);
        AVUtility.TweenPositionEaseInOut(MysteryCards.gameObject, TWEEN_POSITION_TIME, origMysterCardButtonPos + RightOffset);
        AVUtility.TweenPositionEaseInOut(WhatsNewButton.gameObject, TWEEN_POSITION_TIME, origWhatsNewButtonPos + RightOffset);
        AVUtility.TweenPositionEaseInOut(ResourcePackButton.gameObject, TWEEN_POSITION_TIME, origResourcePackButtonPos + UpOffset);
		AVUtility.TweenPositionEaseInOut(DailyObject, TWEEN_POSITION_TIME, origDailyPos + DownOffset);
		AVUtility.TweenPositionEaseInOut(FriendsObject, TWEEN_POSITION_TIME, origFriendsPos + DownOffset);
		AVUtility.TweenPositionEaseInOut(CharactersObject, TWEEN_POSITION_TIME, origCharactersPos + DownOffset);
		AVUtility.TweenPositionEaseInOut(ShopObject, TWEEN_POSITION_TIME, origShopPos + DownOffset);

        yield return new WaitForSeconds(TWEEN_POSITION_TIME);

        finishAction();

        m_Animating = false;
    }

    void ResetTransformsForAnimation()
    {
        // Places every element exactly where AnimatedHide leaves it, so show tweens always start
        // from a known offscreen spot.
        SettingsObject.transform.localPosition = origSettingePos + UpOffset;
        PaintSplatObject.transform.localPosition = origPaintSplatPos + DownOffset;
        FreeButtonObject.transform.localPosition = origFreeButtonPos + RightOffset;
        RobotButtonObject.transform.localPosition = origRobotButtonPos + RightOffset;
        MysteryCards.gameObject.transform.localPosition = origMysterCardButtonPos + RightOffset;
        WhatsNewButton.gameObject.transform.localPosition = origWhatsNewButtonPos + RightOffset;
        ResourcePackButton.gameObject.transform.localPosition = origResourcePackButtonPos + UpOffset;
        TapToPlayObject.transform.localPosition = origTapToPlayPos + DownOffset;
        DailyObject.transform.localPosition = origDailyPos + DownOffset;
        FriendsObject.transform.localPosition = origFriendsPos + DownOffset;
        CharactersObject.transform.localPosition = origCharactersPos + DownOffset;
        ShopObject.transform.localPosition = origShopPos + DownOffset;
    }

    public override void OnBackButtonPressed()
    {
		if(!AVMsgBox.IsShowingDialog())
		{
			// Player data is saved before the question is asked, so it is saved whether or not the
			// player confirms.
			PlayerData.SaveAll();
			AVMsgBox.Show("Are You Sure?", CharacterData.GetDataForID(PlayerData.CharacterSelected).Name + " still needs your help!" + System.Environment.NewLine + "Are you sure you want to quit?", 
			              AVMsgBoxType.YES_NO, (response) =>
			{
				// Quitting is ignored while a hide is already running; a NO answer does nothing.
				if (response == AVMsgBoxResponse.YES && !m_Animating) 
				{
					// Clearing this flag makes the next Show run FakeLoading and the loading bar
					// again.
					MenuMain.ShownMenuBefore = false;
					StartCoroutine(AnimatedHide(() =>
					{
						// The menu is popped only after the slide-out completes.
						NMenuManager.Manager.PopMenu();
					}));
				}
			});
		}
    }
}
