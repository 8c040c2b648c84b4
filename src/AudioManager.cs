using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the sound effects (from its own AudioSource) and mutes them or the music, which plays
/// from the main camera's AudioSource.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour
{
	public static AudioManager Manager;
	public static bool MusicMuted;
	
	void Awake()
	{
		Manager = this;
	}
	
	void Start()
	{
		Camera.main.audio.loop = true;
		Camera.main.audio.Play();
	}
	
	public void PlaySound(AudioClip clip)
	{
		audio.PlayOneShot(clip);
	}
	
	/// <summary>
	/// Loops one clip (a timer, a tally) until StopLoop is called with the same clip.
	/// </summary>
	public void PlayLoop(AudioClip clip)
	{
		audio.clip = clip;
		audio.loop = true;
		audio.Play();
	}
	
	public void StopLoop(AudioClip clip)
	{
		if (audio.clip == clip)
			audio.Stop();
	}
	
	public void MuteSFX(bool mute)
	{
		audio.mute = mute;
	}
	
	public void MuteMusic(bool mute)
	{
		MusicMuted = mute;
		Camera.main.audio.mute = mute;
	}
}
