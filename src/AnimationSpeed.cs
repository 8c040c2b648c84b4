/*
 * Wraps each clip state of a legacy Animation so that its playback speed can be paused, resumed,
 * slowed or scaled for the tutorial. Start records every state and registers the component in
 * AnimationSpeedController's shared static list, and OnDestroy removes it again. That controller
 * then calls these methods from its Update. For each state, prevSpeed holds the speed to return
 * to, and animationPaused stops pause and resume from running twice.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationSpeed : MonoBehaviour 
{
	public Animation m_Animation;

	public class InternalAnimationStates
	{
		public bool animationPaused;
		public float animationSpeed;
		
		public AnimationState state;
		public float prevSpeed;
	}
	
	public List<InternalAnimationStates> animationStates = new List<InternalAnimationStates>();

   
	/// <summary>
	/// Falls back to the legacy animation shortcut on this GameObject when no reference was
	/// assigned.
	/// </summary>
	public Animation Animation{get{
		if(m_Animation == null)
		{
			m_Animation = animation;
		}
		return m_Animation;
	}}
	
	public void Start()
	{
		foreach(AnimationState state in Animation)
		{
			InternalAnimationStates temp = new InternalAnimationStates();
			temp.state = state;
			animationStates.Add(temp);
		}

        AnimationSpeedController.AnimationPauseList.Add(this);
	}

    public void OnDestroy()
    {
        AnimationSpeedController.AnimationPauseList.Remove(this);
    }
	
	public void SlowMoAnimations()
	{
		for(int i = 0; i < animationStates.Count; i++)
		{
			// Every state's stored speed becomes the global multiplier, but only states that are
			// running and not paused take it now; a state at speed 0 stays stopped.
			animationStates[i].prevSpeed = GameData.UpdateTimeMultiplier;
			if(!animationStates[i].animationPaused && animationStates[i].state.speed != 0)
			{
				animationStates[i].state.speed = animationStates[i].prevSpeed;
			}		
		}
	}
	
	public void PauseAnimations()
	{
		for(int i = 0; i < animationStates.Count; i++)
		{
			if(!animationStates[i].animationPaused)
			{
				animationStates[i].animationPaused = true;
				// The current speed is stored only at tutorial speed 1; otherwise prevSpeed keeps
				// its earlier value for resume.
				if(GameData.TutorialSpeed == 1)
				{
					animationStates[i].prevSpeed = animationStates[i].state.speed;
				}
				animationStates[i].state.speed = 0;
			}
		}
	}
	
	public void ResumeAnimations()
	{
		for(int i = 0; i < animationStates.Count; i++)
		{
			if(animationStates[i].animationPaused)
			{
				animationStates[i].animationPaused = false;
				animationStates[i].state.speed = animationStates[i].prevSpeed;
			}			
		}
	}
	
	public void UpdateTutorialSpeed()
	{
		for(int i = 0; i < animationStates.Count; i++)
		{
			// Scales the stored speed without changing it, e.g. prevSpeed 1 with TutorialSpeed 0.5
			// plays at 0.5.
			animationStates[i].state.speed = animationStates[i].prevSpeed*GameData.TutorialSpeed;			
		}
	}
	
	public void UpdateNormalSpeed()
	{
		for(int i = 0; i < animationStates.Count; i++)
		{
			// Restores the stored speed if there is one; a zero prevSpeed instead captures the
			// state's current speed for later calls.
			if(animationStates[i].prevSpeed != 0)
			{
				animationStates[i].state.speed = animationStates[i].prevSpeed;
			}
			else
			{
				animationStates[i].prevSpeed = animationStates[i].state.speed;
			}		
		}
	}


}
