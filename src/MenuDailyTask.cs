/*
 * Drives the daily task screen. Each time it is shown it resets the daily word when needed,
 * refreshes every day panel's reward text and tick, and picks a coin or gem icon for the next
 * prize from the sign of its reward. It then slides its widgets in from offscreen. Update counts
 * down to local midnight and opens achievements once a pending sign-in succeeds. Back and Missions
 * slide the widgets out before changing menus, and AnimatingMenu blocks them while a slide runs.
 */
using System;
using System.Collections;
using UnityEngine;


public class MenuDailyTask : IMenu
{
	public tk2dUIItem BackButton;
	public tk2dUIItem MissionsButton;
	public tk2dUIItem DailyTaskButton;
	public tk2dUIItem Achievements;
	public GameObject BackButtonObject;
	public GameObject DailyTaskObject;
	public GameObject PanelObject;
	public GameObject MissionsObject;
	public GameObject AchievementsObject;
	
	/// <summary>
	/// Captured in Start and used as the resting positions: the show tween returns each widget
	/// here, and the hide targets are these plus an offscreen offset.
	/// </summary>
	private Vector3 initialBackPosition;
	private Vector3 initialDailyTaskPosition;
	private Vector3 initialMissionPosition;
	private Vector3 initialPanelPosition;
	private Vector3 initialAchievementsPosition;
	
	
	/// <summary>
	/// Set when achievements were asked for while signed out; Update opens achievements once
	/// sign-in succeeds, and Hide clears it so they do not pop up after the screen has closed.
	/// </summary>
	private bool pressedSignIn = false;
	
	
	public tk2dTextMesh TimeRemainingLabel;
	public tk2dTextMesh WOD;
	public tk2dTextMesh WODOutline;
	public GameObject WODHolder;
	public GameObject DayCompleteHolder;
	
	public tk2dTextMesh Prize;
	public GameObject PrizeCoin;
	public GameObject PrizeGem;
	
	private float XOffscreenOffset = -10.0f;
	private float YOffscreenOffset = 10.0f;
	
	private float TabAX = -0.34f;
	private float TabBX = -0.11f;
	private float TabCX = 0.12f;
	private float TabDX = 0.34f;
	
	private Vector3 BackButtonPos = new Vector3(0.22f, 0.12f, 2.5f);
	private Vector3 TimeRemainingPos = new Vector3(0, 0.19f, 0.0f);
	private Vector3 DailTaskPos = new Vector3(0f, 0.83f, 0.0f);
	private Vector3 CurrentWordPos = new Vector3(0f, 0.51f, 0.0f);
	private Vector3 XOffset = new Vector3(-10.0f, 0, 0);
	private Vector3 UpOffset = new Vector3(0, 10.0f, 0);
	private Vector3 DownOffset = new Vector3(0, -10.0f, 0);
	
	/// <summary>
	/// Seconds part of the last countdown written, so Update rebuilds the label only when the
	/// second changes.
	/// </summary>
	private int m_PreviousSecond = 0;
	
	private float TabEX;
	/// <summary>
	/// True while a show or hide tween runs; Back and Missions clicks are ignored then, so a second
	/// hide cannot start partway through a slide.
	/// </summary>
	private bool AnimatingMenu;
	/// <summary>
	/// One panel per day; panel i shows PlayerData.DailyRewards[i].
	/// </summary>
	public TaskPanel[] TaskPanels;
	
	void Start()
	{
		BackButton.OnClick += BackButtonOnClick;
		DailyTaskButton.OnClick += DailyTaskButtonOnClick;
		MissionsButton.OnClick += MissionsButtonOnClick;
		
		initialBackPosition = BackButtonObject.transform.localPosition;
		initialMissionPosition = MissionsObject.transform.localPosition;
		initialDailyTaskPosition = DailyTaskObject.transform.localPosition;
		initialPanelPosition = PanelObject.transform.localPosition;
		initialAchievementsPosition = AchievementsObject.transform.localPosition;
		
		for (int i = 0; i < TaskPanels.Length; i++)
		{
			TaskPanels[i].UpdateInfo(i);
		}
		
		Achievements.OnClick += AchievementsButtonOnClick;
	}
	
	void Update()
	{
		
		// Time left until the next local midnight; at 21:15:30 this is 2h 44m 30s.
		TimeSpan diffDate = DateTime.Today.AddDays(1) - DateTime.Now;
		if (diffDate.Seconds != m_PreviousSecond)
		{
			m_PreviousSecond = diffDate.Seconds;
			// Pads each part to two digits, so 2h 44m 5s becomes "02:44:05".
			string hour = (diffDate.Hours.ToString().Length == 1 ? "0" : string.Empty) + diffDate.Hours;
			string minute = (diffDate.Minutes.ToString().Length == 1 ? "0" : string.Empty) + diffDate.Minutes;
			string second = (diffDate.Seconds.ToString().Length == 1 ? "0" : string.Empty) + diffDate.Seconds;

			TimeRemainingLabel.text = hour + ":" + minute + ":" + second;
		}
		
		// Checked every frame after a sign-in request; clearing the flag makes achievements open
		// once instead of on every frame.
		if (pressedSignIn && AVGooglePlayInterface.IsSignedIn())
		{
			AVGooglePlayInterface.ShowAchievements();
			pressedSignIn = false;
		}
	}
	
	public override void Show()
	{
		base.Show();
		
		
		// Runs before the panels and the prize are read, so they reflect any reset it makes.
		DailyTaskManager.Manager.CheckForWordReset();
		
		for (int i = 0; i < TaskPanels.Length; i++)
		{
			TaskPanels[i].UpdateInfo(i);
		}
		
		// The days-completed count picks the next prize. A negative entry is a gem reward, and its
		// absolute value is the amount: -5 gives "WIN 5" with the gem icon.
		int reward = PlayerData.DailyRewards[DailyTaskManager.Manager.GetDaysCompleted() ] ;
		Prize.text = "WIN " + Math.Abs(reward);
		
		if (reward >= 0)
		{
			PrizeCoin.SetActive(true);
			PrizeGem.SetActive(false);
		}
		else
		{
			PrizeCoin.SetActive(false);
			PrizeGem.SetActive(true);
		}
		
		// When no word is left today, the day-complete block replaces the word display.
		if (!DailyTaskManager.Manager.WordAvailable)
		{
			DayCompleteHolder.SetActive(true);
			WODHolder.SetActive(false);
		}
		else
		{
			DayCompleteHolder.SetActive(false);
			WODHolder.SetActive(true);
		}
			
		StartCoroutine(AnimatedShow());
		
		// The screen has now been seen, so the new-mission tag flag is cleared.
		PlayerData.ShowingNewDailyMissionTag = false;
		
		PositionWOD();
	}
	
	/// <summary>
	/// The outline text holds the full word and WOD the progress so far. The outline is moved left
	/// by half the full word's estimated width, and WOD is placed at the same spot so the progress
	/// overlays the word from its first letter.
	/// </summary>
	private void PositionWOD()
	{
		
		WODOutline.text = DailyTaskManager.Manager.GetCurrentWord().ToUpper();
		WOD.text = DailyTaskManager.Manager.GetCurrentProgress().ToUpper();
		
		WODOutline.transform.localPosition = new Vector3(-WODOutline.GetEstimatedMeshBoundsForString(DailyTaskManager.Manager.GetCurrentWord().ToUpper()).extents.x, WODOutline.transform.localPosition.y, WODOutline.transform.localPosition.z);
		WOD.transform.localPosition = WODOutline.transform.localPosition;
	}
	
	public override void StartCameraTransition()
	{
		csGranRun.Instance.ApplyCameraTransform(csGranRun.Instance.MenuCamTransforms.Missions);
	}
	
	public override void Hide()
	{
		pressedSignIn = false;
		
		base.Hide();
	}
	
	void ResetAnimationTransforms()
	{
		// Moves every widget 10 units offscreen, the panel up and the rest down, giving the show
		// tween its starting point.
		BackButtonObject.transform.localPosition = initialBackPosition + Vector3.down * YOffscreenOffset;
		
		MissionsObject.transform.localPosition = initialMissionPosition + Vector3.down * YOffscreenOffset;
		DailyTaskObject.transform.localPosition = initialDailyTaskPosition + Vector3.down * YOffscreenOffset;
		PanelObject.transform.localPosition = initialPanelPosition + Vector3.up * YOffscreenOffset;
		AchievementsObject.transform.localPosition = initialAchievementsPosition + Vector3.down * YOffscreenOffset;
	}
	
	private IEnumerator AnimatedShow()
	{
		AnimatingMenu = true;
		
		ResetAnimationTransforms();
		
		// Each widget tweens back to its captured position over the inherited TWEEN_POSITION_TIME;
		// the wait below matches that time before the flag is cleared.
		AVUtility.TweenPositionEaseInOut(BackButtonObject, TWEEN_POSITION_TIME, initialBackPosition);

		AVUtility.TweenPositionEaseInOut(MissionsObject, TWEEN_POSITION_TIME, initialMissionPosition);
		AVUtility.TweenPositionEaseInOut(DailyTaskObject, TWEEN_POSITION_TIME, initialDailyTaskPosition);
		AVUtility.TweenPositionEaseInOut(PanelObject, TWEEN_POSITION_TIME, initialPanelPosition);
		AVUtility.TweenPositionEaseInOut(AchievementsObject, TWEEN_POSITION_TIME, initialAchievementsPosition);

		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		
		AnimatingMenu = false;
	}
	
	private IEnumerator AnimatedHide(Action finishAction)
	{
		AnimatingMenu = true;

		// Uses the same offscreen targets as ResetAnimationTransforms, so hide mirrors show.
		AVUtility.TweenPositionEaseInOut(BackButtonObject, TWEEN_POSITION_TIME, initialBackPosition + Vector3.down * YOffscreenOffset);
		
		AVUtility.TweenPositionEaseInOut(MissionsObject, TWEEN_POSITION_TIME, initialMissionPosition + Vector3.down * YOffscreenOffset);
		AVUtility.TweenPositionEaseInOut(DailyTaskObject, TWEEN_POSITION_TIME, initialDailyTaskPosition + Vector3.down * YOffscreenOffset);
		AVUtility.TweenPositionEaseInOut(PanelObject, TWEEN_POSITION_TIME, initialPanelPosition + Vector3.up * YOffscreenOffset);
		
		AVUtility.TweenPositionEaseInOut(AchievementsObject, TWEEN_POSITION_TIME, initialAchievementsPosition + Vector3.down * YOffscreenOffset);

		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		
		AnimatingMenu = false;

		// Runs only after the wait, so the menu changes once the widgets are already offscreen.
		finishAction();
	}

	void BackButtonOnClick()
	{
		if (AnimatingMenu)
			return;
		
		GameAudioController.PlayMenuBack();
		StartCoroutine(AnimatedHide(() => NMenuManager.Manager.PopMenu()));
	}
	
	void MissionsButtonOnClick()
	{
		if (AnimatingMenu)
			return;
		StartCoroutine(AnimatedHide(() => {
			NMenuManager.Manager.PopMenu();
			// This menu is popped before the missions menu opens, so missions replaces it on the
			// stack.
			NMenuManager.Manager.DisplayMissionsMenu();
		}));
	}
	
	void AchievementsButtonOnClick()
	{
		// When signed out, this only starts sign-in; Update finishes the request. Unlike Back and
		// Missions, it does not check AnimatingMenu.
		if (AVGooglePlayInterface.IsSignedIn())
		{
			AVGooglePlayInterface.ShowAchievements();
		}
		else
		{
			AVGooglePlayInterface.SignIn();
			pressedSignIn = true;
		}
	}
	
	void DailyTaskButtonOnClick()
	{
	}
	
	/// <summary>
	/// The device back button takes the same path as the Back button, including the animation
	/// guard.
	/// </summary>
	public override void OnBackButtonPressed()
	{
		BackButtonOnClick();
	}
	
	[Serializable]
	public class TaskPanel
	{
		public tk2dTextMesh Prize;
		public GameObject CompleteTick;
		
		/// <summary>
		/// pos is the day index. Days before GetDaysCompleted2 get a tick, so with 2 completed,
		/// panels 0 and 1 are ticked. A negative reward is shown as gems.
		/// </summary>
		public void UpdateInfo(int pos)
		{
			string postFix = " COINS";
			int reward = PlayerData.DailyRewards[pos];
			if (reward < 0)
				postFix = " GEMS";
			
			Prize.text = Math.Abs(reward) + postFix;
			
			if (DailyTaskManager.Manager.GetDaysCompleted2() > pos)
				CompleteTick.SetActive(true);
			else
				CompleteTick.SetActive(false);
		}
	}


}
