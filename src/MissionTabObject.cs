using UnityEngine;
using System.Collections;

/// <summary>
/// One mission tab: description, progress and the button that skips the mission for coins.
/// </summary>
public class MissionTabObject : MonoBehaviour
{
	private const float COMPLETE_SHOW_TIME = 1.0f;
	
	public tk2dTextMesh DescriptionText;
	public tk2dTextMesh ProgressText;
	public tk2dUIItem SkipMissionButton;
	
	/// <summary>
	/// True while a completed mission is shown before the next one replaces it.
	/// </summary>
	public bool IsAnimating { get; private set; }
	
	private bool m_ShowSkip;
	
	/// <summary>
	/// Shows the mission; the skip button only when showSkip and the mission is unfinished.
	/// </summary>
	public void UpdateWithMission(Mission mission, bool showSkip)
	{
		m_ShowSkip = showSkip;
		DescriptionText.text = mission.Description;
		ProgressText.text = mission.Progress + "/" + mission.Goal;
		SkipMissionButton.gameObject.SetActive(showSkip && mission.Progress < mission.Goal);
	}
	
	/// <summary>
	/// Shows the finished mission as complete for a moment, then the next one.
	/// </summary>
	public void AnimateComplete(Mission next)
	{
		StartCoroutine(AnimatedComplete(next));
	}
	
	private IEnumerator AnimatedComplete(Mission next)
	{
		IsAnimating = true;
		ProgressText.text = "COMPLETE!";
		
		yield return new WaitForSeconds(COMPLETE_SHOW_TIME);
		
		UpdateWithMission(next, m_ShowSkip);
		IsAnimating = false;
	}
	
	/// <summary>
	/// A hidden tab's animation stops, so it no longer counts as animating.
	/// </summary>
	void OnDisable()
	{
		IsAnimating = false;
	}
}
