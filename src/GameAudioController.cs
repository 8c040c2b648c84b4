/*
 * Static wrappers let any code play the game's clips without a reference: each reads its clip from
 * the Instance set in Awake and hands it to AudioManager.Manager, so both objects must have woken
 * before the first call. One-shot sounds overlap freely, while the tally and the timer share the
 * manager's single looping clip.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The game's sounds, one clip each, played through the AudioManager. The game-over timer and the
/// score tally loop until stopped.
/// </summary>
public class GameAudioController : MonoBehaviour
{
	public static GameAudioController Instance;
	
	public AudioClip MenuBongoTry;
	public AudioClip WaterSplash;
	public AudioClip StandardUIClick;
	public AudioClip BackUIClick;
	public AudioClip MenuForward;
	public AudioClip MenuBack;
	public AudioClip CarSkid;
	public AudioClip Coin;
	public AudioClip Dodge;
	public AudioClip LaneChangeShout;
	public AudioClip MiniRamp;
	public AudioClip HelmetEquip;
	public AudioClip HighScore;
	public AudioClip HighScoreSting;
	public AudioClip ScoreTally;
	public AudioClip ScoreTallyEnd;
	public AudioClip GameOverTimer;
	
	void Awake()
	{
		Instance = this;
	}
	
	/// <summary>
	/// PlayOneShot plays over anything already sounding and leaves the looping clip untouched.
	/// </summary>
	static void Play(AudioClip clip)
	{
		AudioManager.Manager.PlaySound(clip);
	}
	
	public static void PlayStandardUIClick() { Play(Instance.StandardUIClick); }
	public static void PlayBackUIClick() { Play(Instance.BackUIClick); }
	public static void PlayMenuForward() { Play(Instance.MenuForward); }
	public static void PlayMenuBack() { Play(Instance.MenuBack); }
	public static void PlayCarSkid() { Play(Instance.CarSkid); }
	public static void PlayDodge() { Play(Instance.Dodge); }
	public static void PlayLaneChangeShout() { Play(Instance.LaneChangeShout); }
	public static void PlayMiniRamp() { Play(Instance.MiniRamp); }
	public static void PlayHelmetEquip() { Play(Instance.HelmetEquip); }
	public static void PlayHighScore() { Play(Instance.HighScore); }
	public static void PlayScoreTallyEnd() { Play(Instance.ScoreTallyEnd); }
	
	/// <summary>
	/// One coin sound whatever the flag.
	/// </summary>
	public static void PlayCoin(bool flag) { Play(Instance.Coin); }
	
	/// <summary>
	/// PlayLoop replaces whichever clip was looping, so starting the tally ends a running game-over
	/// timer.
	/// </summary>
	public static void PlayScoreTally() { AudioManager.Manager.PlayLoop(Instance.ScoreTally); }
	/// <summary>
	/// Stops nothing if another loop has since taken the source, so a late stop cannot cut off the
	/// other sound.
	/// </summary>
	public static void StopScoreTally() { AudioManager.Manager.StopLoop(Instance.ScoreTally); }
	public static void PlayGameOverTimer() { AudioManager.Manager.PlayLoop(Instance.GameOverTimer); }
	public static void StopGameOverTimer() { AudioManager.Manager.StopLoop(Instance.GameOverTimer); }
	
	/// <summary>
	/// The sting plays alone: the music stops until ResumeMusic.
	/// </summary>
	public static void PlayHighScoreSting()
	{
		// Stop rather than pause, so ResumeMusic restarts the track from its beginning.
		Camera.main.audio.Stop();
		Play(Instance.HighScoreSting);
	}
	
	public static void ResumeMusic()
	{
		Camera.main.audio.Play();
	}
	
	/// <summary>
	/// Music volume, 0 to 1.
	/// </summary>
	public static void SetVolume(float volume)
	{
		// Only the camera's music source changes; sound effects keep their volume.
		Camera.main.audio.volume = volume;
	}
}
