/*
 * Polls the game state each frame and passes it on to every registered AnimationSpeed. Entering
 * pause pauses them all once, and leaving pause resumes them once. Otherwise, a change in the
 * update time multiplier triggers slow motion, and during an unfinished tutorial the tutorial or
 * normal speed is reapplied every frame. Only one branch runs per frame, so a multiplier change on
 * the resume frame is picked up on the next frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationSpeedController : MonoBehaviour 
{
	
	public static List<AnimationSpeed> AnimationPauseList = new List<AnimationSpeed>();
	

	
	private bool paused = false;
	
	private float currentSpeed = 1;
	
	void Update () 
	{
		if(GameData.GameState == GameState.Pause)
		{
			if(!paused)
			{
				paused = true;
				for(int i = 0; i < AnimationPauseList.Count; i++)
				{
					AnimationPauseList[i].PauseAnimations();
				}
			}
		}
		else
		{
			if(paused)
			{
				paused = false;
				for(int i = 0; i < AnimationPauseList.Count; i++)
				{
					AnimationPauseList[i].ResumeAnimations();
				}
			}
			else
			{
				if(currentSpeed != GameData.UpdateTimeMultiplier)
				{
					currentSpeed = GameData.UpdateTimeMultiplier;
					for(int i = 0; i < AnimationPauseList.Count; i++)
					{
						AnimationPauseList[i].SlowMoAnimations();
					}	
				}
				else
				{
					if(!PlayerData.CompletedTutorial)
					{
						if(GameData.TutorialSpeed != 1)
						{
							for(int i = 0; i < AnimationPauseList.Count; i++)
							{
								AnimationPauseList[i].UpdateTutorialSpeed();
							}
						}
						else
						{
							for(int i = 0; i < AnimationPauseList.Count; i++)
							{
								AnimationPauseList[i].UpdateNormalSpeed();
							}
						}
					}
					
				}
			}
		}
	}
	


}
