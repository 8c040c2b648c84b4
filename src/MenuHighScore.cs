/*
 * High-score screen that rebuilds a preview of the character and bike used on the last run, shows
 * GameData.BestScore and plays a sting. Show destroys any earlier preview, loads each model if
 * needed, parents the bike under the character under CharacterHolder, moves the tree to layer 9,
 * then grows the character from a tenth of its size while sliding it in from one unit left. A
 * second coroutine waits two unpaused seconds and fades the music up. Tapping or the back key goes
 * to the death menu.
 */
using UnityEngine;
using System.Collections;

public class MenuHighScore : IMenu
{
	public tk2dUIItem TapToContinue;
	public tk2dTextMesh HighScore;
	
	private Vector3 InitialPlayerPos;
	
	private GameObject m_PlayerObject;
	private GameObject m_PlayerBikeObject;
	
	public BMXCharaceBikeManager CharacterBikeManager;
	public GameObject CharacterHolder;
	
	private void Start()
	{
		TapToContinue.OnClick += TapToContinueOnClick;
	}
	
	private void TapToContinueOnClick()
	{
		NMenuManager.Manager.OnDeathMenuShow(false);
	}
	
	public override void OnBackButtonPressed()
	{
		TapToContinueOnClick();
	}
	
	public override void Show()
	{
		base.Show();
		
		// Removes the previous preview so repeated Show calls do not stack models.
		if(m_PlayerObject != null)
		{
			Destroy(m_PlayerObject);
		}
		
		if(m_PlayerBikeObject != null)
		{
			Destroy(m_PlayerBikeObject);
		}

		CharacterBikeManager.ClearCharacters();
		
		// Loads the entry only when needed; either branch ends by instantiating its ObjectData.
		if(CharacterBikeManager.GetCharacter(GameData.CharacterUsedOnRun,GameData.CharacterCostumeUsedOnRun).IsLoaded() == true)
		{
			m_PlayerObject = (GameObject)Instantiate(CharacterBikeManager.GetCharacter(GameData.CharacterUsedOnRun,GameData.CharacterCostumeUsedOnRun).ObjectData);
		}
		else
		{
			CharacterBikeManager.GetCharacter(GameData.CharacterUsedOnRun,GameData.CharacterCostumeUsedOnRun).Load();
			m_PlayerObject = (GameObject)Instantiate(CharacterBikeManager.GetCharacter(GameData.CharacterUsedOnRun,GameData.CharacterCostumeUsedOnRun).ObjectData);
		}

		if(CharacterBikeManager.GetBike(GameData.BikeUsedOnRun,GameData.BikeCostumeUsedOnRun).IsLoaded() == true)
		{
			m_PlayerBikeObject = (GameObject)Instantiate(CharacterBikeManager.GetBike(GameData.BikeUsedOnRun,GameData.BikeCostumeUsedOnRun).ObjectData);
		}
		else
		{
			CharacterBikeManager.GetBike(GameData.BikeUsedOnRun,GameData.BikeCostumeUsedOnRun).Load();
			m_PlayerBikeObject = (GameObject)Instantiate(CharacterBikeManager.GetBike(GameData.BikeUsedOnRun,GameData.BikeCostumeUsedOnRun).ObjectData);
		}
		

		m_PlayerObject.transform.parent = CharacterHolder.transform;
		
		// The bike is a child of the character, so the later rotation, scale and slide apply to
		// both.
		m_PlayerBikeObject.transform.parent = m_PlayerObject.transform;
		
		m_PlayerObject.transform.localPosition = Vector3.zero;
		m_PlayerBikeObject.transform.localPosition = Vector3.zero;
		
		m_PlayerObject.transform.localRotation = Quaternion.Euler(new Vector3(0,31.30f,0));
		
		// Recursive, so every descendant of the character, bike included, ends on layer 9.
		MoveToLayer(m_PlayerObject.transform,9);
		
		HighScore.text = GameData.BestScore + string.Empty;

		m_PlayerObject.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
		InitialPlayerPos = m_PlayerObject.transform.localPosition; 
		
		m_PlayerObject.transform.localPosition = m_PlayerObject.transform.localPosition + Vector3.left;
		
		StartCoroutine(ScaleForward());
		
		GameAudioController.PlayHighScoreSting();

		StartCoroutine(FadeInMusic());
	}

	private IEnumerator FadeInMusic()
	{
		// Time is counted only outside pause, so the two seconds stall while paused; leaving the
		// menu ends the coroutine.
		float timeToWait = 2;

		float t = 0;
		while(t < timeToWait)
		{
			if(GameData.GameState != GameState.Pause)
			{
				t += Time.deltaTime;
			}

			if(isActiveAndEnabled == false)
			{
				yield break;
			}

			yield return new WaitForEndOfFrame();
		}

		// With music muted, vol starts at 1, so the fade loop is skipped and music is not resumed.
		float vol = 0;

		if(isActiveAndEnabled == true)
		{
			if(AudioManager.MusicMuted == false)
			{
				GameAudioController.ResumeMusic();
				GameAudioController.SetVolume(0);
			}
			else
			{
				vol = 1;
			}

			while(vol < 1)
			{
				if(GameData.GameState != GameState.Pause)
				{
					// Half of deltaTime per frame makes a two-second fade from 0 to 1, about
					// 0.0083 per frame at 60 fps.
					vol += Time.deltaTime / 2;
				}

				if(isActiveAndEnabled == false)
				{
					// Restores full volume before quitting, so a menu closed mid-fade does not
					// leave music quiet.
					GameAudioController.SetVolume(1);
					yield break;
				}
				
				GameAudioController.SetVolume(vol);
				yield return new WaitForEndOfFrame();
			}
		}
	}

	private IEnumerator ScaleForward()
	{
		// Each Lerp closes part of the gap toward a 1.1 target, so scale x passes 1 and ends the
		// loop; at 60 fps the first step takes 0.1 to about 0.117. The loop also ends if the
		// preview is destroyed.
		while(m_PlayerObject != null && m_PlayerObject.transform.localScale.x < 1)
		{
			m_PlayerObject.transform.localPosition = Vector3.Lerp(m_PlayerObject.transform.localPosition,Vector3.zero,Time.deltaTime * 1.2f);
			m_PlayerObject.transform.localScale = Vector3.Lerp(m_PlayerObject.transform.localScale,Vector3.one * 1.1f, Time.deltaTime);
		
			yield return new WaitForEndOfFrame();
		}
	}
	
	private void MoveToLayer(Transform root, int layer)
	{
		root.gameObject.layer = layer;
		foreach(Transform child in root)
		{
			MoveToLayer(child, layer);
		}
	}
}
