using UnityEngine;
using System.Collections;

/// <summary>
/// The three current missions, with a tab over to the daily task.
/// </summary>
public class MenuMissions : IMenu
{
	public tk2dUIItem BackButton;
	public tk2dUIItem DailyTaskButton;
	public MissionTabObject[] MissionTabs;
	
	void Start()
	{
		BackButton.OnClick += BackButtonOnClick;
		DailyTaskButton.OnClick += DailyTaskButtonOnClick;
	}
	
	public override void Show()
	{
		base.Show();
		
		MissionTabs[0].UpdateWithMission(Mission.OneStarMissions[Mission.CurrentMissionA], false);
		MissionTabs[1].UpdateWithMission(Mission.OneStarMissions[Mission.CurrentMissionB], false);
		MissionTabs[2].UpdateWithMission(Mission.OneStarMissions[Mission.CurrentMissionC], false);
	}
	
	public override void StartCameraTransition()
	{
		csGranRun.Instance.ApplyCameraTransform(csGranRun.Instance.MenuCamTransforms.Missions);
	}
	
	void BackButtonOnClick()
	{
		GameAudioController.PlayMenuBack();
		NMenuManager.Manager.PopMenu();
	}
	
	/// <summary>
	/// Pops this menu before opening the daily task so the two do not stack.
	/// </summary>
	void DailyTaskButtonOnClick()
	{
		NMenuManager.Manager.PopMenu();
		NMenuManager.Manager.DisplayDailyTaskMenu();
	}
}
