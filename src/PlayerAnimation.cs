/*
 * Drives the player's legacy Animation component, plus a hoverboard object and a rocket-ride
 * object, by choosing clip names and playing or cross-fading them. Event methods such as Jump,
 * Slide, Stumble, ChangeLane and PlayDeathAnim start a clip at once and record an AnimationState.
 * CheckRightAnimationPlaying is the polling check: given the current PlayerState and grounding, it
 * restarts looping clips or returns to running once a one-shot clip has ended. Clip names switch
 * between hoverboard and on-foot variants through the static onHoverboard flag, which
 * StartHoverboard and StopHoverboard set. Most clips go through PlayPlayerAnimation, which mirrors
 * them on the hoverboard while riding and drops everything but the chopper clips during helicopter
 * boost.
 */
using UnityEngine;

public class PlayerAnimation
{
		/// <summary>
		/// The animation the class believes is showing. Event methods set it, and
		/// CheckRightAnimationPlaying and JumpDrop read it to decide whether a clip may be
		/// replaced. It is public, so outside code can also change it.
		/// </summary>
		public enum AnimationState
		{
				RUNNING,
				RAMP_RUNNING,
				JUMPING,
				DOUBLE_JUMPING,
				FALLING,
				SLIDING,
				HIT_LARGE,
				HIT_MOVING,
				HIT_JUMP,
				HIT_DUCK,
				STUMBLE_LEFT,
				STUMBLE_RIGHT,
				HELMET_HIT,
				RAMP_JUMP,
				FLYING,
				HELICOPTER,
				HELICOPTER_START,
				RIDE_DEATH_ROCKET,
				GRINDING,
				END_HOVERBOARD,
		}

		/// <summary>
		/// RAMP_RUN and all four MEGA_RAMP constants hold the same clip name, so an IsPlaying check
		/// on any one of them also matches the others.
		/// </summary>
		public const string RAMP_RUN = "Hb_Fast";
		public const string RAMP_START = "Hb_Ride2Fast";

		public const string HIT_MOVING = "Running_HitMoving";
		public const string HIT_JUMP = "Running_HitJump";
		public const string HIT_DUCK = "Running_HitDuck";

		/// <summary>
		/// On foot, STUMBLE_LEFT and STUMBLE_RIGHT also return this clip, so helmet hits and
		/// stumbles look the same.
		/// </summary>
		const string HELMET_HIT = "Running_Stumble";
		/// char hit the obstacle banana
		const string HIT_BANANA = "Running_HitLarge";

		/// <summary>
		/// These must match the clip names exactly, spaces included, because PlayPlayerAnimation
		/// compares names by string equality to let them through during helicopter boost.
		/// </summary>
		public const string CHOPPER_START = "Chopper_grab  0-69";
		public const string CHOPPER_FLY = "Chopper_idle  70-191";

		public const string MEGA_RAMP_LAUNCH = "Hb_Fast";
		public const string MEGA_RAMP_FLY = "Hb_Fast";
		public const string MEGA_RAMP_DROP = "Hb_Fast";
		public const string MEGA_RAMP_RIDE = "Hb_Fast";
	
		public const string RIDE_DEATH_ROCKET = "Running_DeathRocketLoop";
		public const string START_DEATH_ROCKET = "Running_DeathRocketStart";
		public const string END_DEATH_ROCKET = "Running_DeathRocketEnd";

		const string END_HOVERBOARD = "Hb_Expire";
		const string HOVER_CLOSE = "Hb_Fast_Ride_Close_Wings";

		bool playedStartRun = false;

		/// <summary>
		/// True once the grind-start clip has been issued in the current grind. When a grind clip
		/// ends, it decides whether the looping idle or the start clip plays next. Every
		/// non-grinding state in CheckRightAnimationPlaying clears it.
		/// </summary>
		bool startedGrind = false;

		public AnimationState m_playerAnimationState;

		GameObject m_PlayerObject;

		GameObject m_PlayerHoverBoard;

		GameObject m_PlayerDeathRocketObject;

		ParticleSystem GrindSparks;

		Transform grindSparkTransform;

		Transform playerTransform;

		/// <summary>
		/// The last state passed to CheckRightAnimationPlaying. PlayRun, JumpDrop and
		/// PlayPlayerAnimation read this cached value, so they act on the state as of the most
		/// recent check.
		/// </summary>
		PlayerState currentPlayerState = PlayerState.Running;
	
		/// <summary>
		/// GrindSparks, m_PlayerObject and m_PlayerHoverBoard are dereferenced here, so a null for
		/// any of them throws. The sparks start stopped and the board starts hidden.
		/// </summary>
		public PlayerAnimation (GameObject m_PlayerObject, GameObject m_PlayerHoverBoard, GameObject m_PlayerDeathRocketObject, ParticleSystem GrindSparks)
		{
				playedStartRun = false;
		
				this.GrindSparks = GrindSparks;
				GrindSparks.Stop ();
				grindSparkTransform = GrindSparks.transform;
		
				this.m_PlayerObject = m_PlayerObject;
				playerTransform = m_PlayerObject.transform;
		
				this.m_PlayerHoverBoard = m_PlayerHoverBoard;
		
				this.m_PlayerDeathRocketObject = m_PlayerDeathRocketObject;
				
				// The flag is static and shared by every instance, so constructing one
				// PlayerAnimation puts all of them back on the on-foot clip names.
				onHoverboard = false;
				
				m_PlayerHoverBoard.SetActive (false);
		}

		/// <summary>
		/// Being static lets the static SLIDE property read it. It also means every instance shares
		/// the same hoverboard mode.
		/// </summary>
		static bool onHoverboard = false;

		/// <summary>
		/// Each name property returns the hoverboard clip while onHoverboard is set and the on-foot
		/// clip otherwise. Callers therefore get the right variant without checking the mode, and
		/// IsPlaying checks test only the current mode's clip.
		/// </summary>
		public string RUN {
				get {
						if (onHoverboard)
								return ("Hb_Ride");
						else
								return ("Running_Run");
				}
		}

		public string MOVE_LEFT {
				get {
						if (onHoverboard)
								return ("Hb_Turn_left");
						else
								return ("Running_MoveLeft");
				}
		}

		public string MOVE_RIGHT {
				get {
						if (onHoverboard)
								return ("Hb_Turn_Right");
						else
								return ("Running_MoveRight");
				}
		}

		public string JUMP1 {
				get {
						if (onHoverboard)
								return ("Hb_Jump_01");
						else
								return ("Running_Jump");
				}
		}
	
		public string JUMP2 {
				get {
						if (onHoverboard)
								return ("Hb_Jump_02");
						else
								return ("Running_Flip");
				}
		}
	
		/// <summary>
		/// On foot this is the same clip as JUMP1, so a random single jump shows the flip only one
		/// time in three.
		/// </summary>
		public string JUMP3 {
				get {
						if (onHoverboard)
								return ("Hb_Jump_03");
						else
								return ("Running_Jump");
				}
		}

		public string DOUBLE_JUMP {
				get {
						if (onHoverboard)
								return ("Hb_Double_Jump");
						else
								return ("Running_DoubleJump");
				}
		}

		public string JUMP_DROP {
				get {
						if (onHoverboard)
								return ("Hb_Jump_Drop");
						else
								return ("Running_JumpDrop");
				}
		}

		public string JUMP_LAND {
				get {
						if (onHoverboard)
								return ("Hb_Jump_Land");
						else
								return ("Running_JumpLand");
				}
		}

		public static string SLIDE {
				get {
						if (onHoverboard)
								return ("Hb_Duck");
						else
								return ("Running_Duck");
				}
		}

		/// <summary>
		/// On the hoverboard, HIT_LARGE, STUMBLE_LEFT and STUMBLE_RIGHT all resolve to the single
		/// stumble clip.
		/// </summary>
		public string HIT_LARGE {
				get {
						if (onHoverboard)
								return ("Hb_Stumble");
						else
								return (HIT_BANANA);
				}
		}

		public string STUMBLE_LEFT {
				get {
						if (onHoverboard)
								return ("Hb_Stumble");
						else
								return (HELMET_HIT);
				}
		}

		public string STUMBLE_RIGHT {
				get {
						if (onHoverboard)
								return ("Hb_Stumble");
						else
								return (HELMET_HIT);
				}
		}

		/// <summary>
		/// This resolves to the same clips as JUMP3 on the board and JUMP2 on foot, so JumpDrop's
		/// IsPlaying(RAMP_JUMP) check also matches those jumps.
		/// </summary>
		public string RAMP_JUMP {
				get {
						if (onHoverboard)
								return ("Hb_Jump_03");
						else
								return ("Running_Flip");
				}
		}

		public string SWIM {
				get {
						if (onHoverboard)
								return ("Hb_Swim");
						else
								return ("Running_Swim");
				}
		}

		public string GRIND_RIGHT_START {
				get {
						if (onHoverboard)
								return ("Hb_Grind_Start");
						else
								return ("Running_GrindStart");
				}
		}

		public string GRIND_RIGHT {
				get {
						if (onHoverboard)
								return ("Hb_Grind_Idle");
						else
								return ("Running_GrindIdle");
				}
		}

		/// <summary>
		/// Caches currentState, then branches on it and on m_playerAnimationState. Each case acts
		/// only when the expected clip is not already playing, so repeated calls do not restart
		/// clips in mid-play.
		/// </summary>
		public void CheckRightAnimationPlaying (bool IsOnGround, PlayerState currentState)
		{	
				currentPlayerState = currentState;
		
				if (currentPlayerState == PlayerState.Running ||
						currentPlayerState == PlayerState.OnHill ||
						currentPlayerState == PlayerState.MegaRamp ||
						currentPlayerState == PlayerState.Halfpipe ||
						currentPlayerState == PlayerState.BoostHelicopter ||
						currentPlayerState == PlayerState.BoostHelicopterStart) {
			
						// Any state other than Grinding resets the grind sequence, so the next
						// grind begins with the start clip again, and stops the sparks.
						startedGrind = false;
						GrindSparks.Stop ();
			
						switch (m_playerAnimationState) {
						case AnimationState.FLYING:
								if (!m_PlayerObject.animation.IsPlaying (MEGA_RAMP_FLY) && 
						    !m_PlayerObject.animation.IsPlaying (MEGA_RAMP_FLY))
										PlayPlayerAnimation (MEGA_RAMP_FLY);
								break;
                    case AnimationState.HELICOPTER_START:
                            if (!m_PlayerObject.animation.IsPlaying(CHOPPER_START))
                            {
                                    PlayPlayerAnimation(CHOPPER_START);
                            }
                            break;
						case AnimationState.HELICOPTER:
								// The idle loop waits until the grab clip has ended, so the start
								// clip is never cut off.
								if (!m_PlayerObject.animation.IsPlaying (PlayerAnimation.CHOPPER_FLY)
							            && !m_PlayerObject.animation.IsPlaying(PlayerAnimation.CHOPPER_START))
                            {
				                PlayPlayerAnimation(PlayerAnimation.CHOPPER_FLY);
							}
					break;
				// Stumble-type states return to running only once grounded and the stumble clip
				// has ended. Airborne stumbles keep their clip until landing.
				case AnimationState.STUMBLE_LEFT:
						if (IsOnGround && !m_PlayerObject.animation.IsPlaying (STUMBLE_LEFT))
								PlayRun ();
						break;
				case AnimationState.STUMBLE_RIGHT:
						if (IsOnGround && !m_PlayerObject.animation.IsPlaying (STUMBLE_RIGHT))
								PlayRun ();
						break;
				case AnimationState.HELMET_HIT:
						if (IsOnGround && !m_PlayerObject.animation.IsPlaying (HELMET_HIT))
								PlayRun ();
						break;
				case AnimationState.SLIDING:
						if (IsOnGround && !m_PlayerObject.animation.IsPlaying (SLIDE)) {
								PlayRun ();
						}
						break;
				// Running restarts the run clip only when none of these clips is playing. Lane
				// moves, landing and the hoverboard-end clip are not under RUNNING's control, so
				// they are left to finish.
				case AnimationState.RUNNING:
						if (!m_PlayerObject.animation.IsPlaying (RUN) &&
						    !m_PlayerObject.animation.IsPlaying (JUMP_LAND) &&
						    !m_PlayerObject.animation.IsPlaying (MEGA_RAMP_FLY) &&
						    !m_PlayerObject.animation.IsPlaying (MOVE_LEFT) &&
						    !m_PlayerObject.animation.IsPlaying (MOVE_RIGHT) &&
						    !m_PlayerObject.animation.IsPlaying (END_HOVERBOARD))
								PlayRun ();
						break;
				// Falling needs ground contact before returning to run. A slide already playing is
				// left alone so that a slide issued mid-fall plays out.
				case AnimationState.FALLING:
						if (IsOnGround && 
							    !m_PlayerObject.animation.IsPlaying (RUN) &&
							    !m_PlayerObject.animation.IsPlaying (MOVE_LEFT) &&
							    !m_PlayerObject.animation.IsPlaying (MOVE_RIGHT) &&
						    !m_PlayerObject.animation.IsPlaying (SLIDE)) {

								PlayRun ();
						}
						break;
						}
				} else if (currentPlayerState == PlayerState.Flying) {
					
						startedGrind = false;
						GrindSparks.Stop ();
				// Only FLYING is handled here; any other recorded state keeps whatever clip is
				// playing.
				switch (this.m_playerAnimationState) {
				case AnimationState.FLYING:
						if (!m_PlayerObject.animation.IsPlaying (MEGA_RAMP_FLY) && 
					    !m_PlayerObject.animation.IsPlaying (MEGA_RAMP_FLY))
								PlayPlayerAnimation (MEGA_RAMP_FLY);
						break;
						}

				} else if (currentPlayerState == PlayerState.DeathRocket) {
						startedGrind = false;
						GrindSparks.Stop ();
						switch (m_playerAnimationState) {
						case AnimationState.RIDE_DEATH_ROCKET:
								if (!m_PlayerObject.animation.IsPlaying (RIDE_DEATH_ROCKET) && 
										  !m_PlayerObject.animation.IsPlaying (START_DEATH_ROCKET) &&
										  !m_PlayerObject.animation.IsPlaying (END_DEATH_ROCKET)) {
										// Played directly on both objects rather than through
										// PlayPlayerAnimation, so the rider and rocket stay in
										// step and the helicopter filter and hoverboard mirroring
										// do not apply. The loop waits until neither the start
										// clip nor the end clip is playing.
										this.m_PlayerObject.animation.Play (RIDE_DEATH_ROCKET);
										this.m_PlayerDeathRocketObject.animation.Play (RIDE_DEATH_ROCKET);
								}
								break;
						}
				} else if (currentPlayerState == PlayerState.Grinding) {
					
						// Sparks follow the player while on the rail and stop when airborne. They
						// keep running across frames instead of being restarted each call.
						if (IsOnGround) {
								if (!GrindSparks.isPlaying) {
										GrindSparks.Play ();
								}
								GrindSparks.transform.position = playerTransform.position;
						} else if (GrindSparks.isPlaying) {
								GrindSparks.Stop ();
						}
			
						// FALLING, RUNNING and SLIDING all enter a grind the same way: play the
						// start clip, switch to GRINDING and mark the start as issued.
						switch (m_playerAnimationState) {
						case AnimationState.FALLING:
								if (!m_PlayerObject.animation.IsPlaying (GRIND_RIGHT_START)) {
										PlayPlayerAnimation (GRIND_RIGHT_START);
										m_playerAnimationState = AnimationState.GRINDING;
										startedGrind = true;
								}
								break;
						case AnimationState.GRINDING:
								// Example trace: from RUNNING the first call plays the start clip
								// and sets startedGrind. Later, when the start clip ends, this
								// case sees neither clip playing and cross-fades into the idle
								// clip. If startedGrind has been cleared, the start clip plays
								// again first.
								if (!m_PlayerObject.animation.IsPlaying (GRIND_RIGHT)
						    && !m_PlayerObject.animation.IsPlaying (GRIND_RIGHT_START)) {
										if (startedGrind) {
												PlayPlayerAnimation (GRIND_RIGHT, true);
												m_playerAnimationState = AnimationState.GRINDING;
										} else {
												startedGrind = true;
												PlayPlayerAnimation (GRIND_RIGHT_START);
												m_playerAnimationState = AnimationState.GRINDING;
										}
								}
								break;
						case AnimationState.RUNNING:
								if (!m_PlayerObject.animation.IsPlaying (GRIND_RIGHT_START)) {
										PlayPlayerAnimation (GRIND_RIGHT_START);
										m_playerAnimationState = AnimationState.GRINDING;
										startedGrind = true;
								}
								break;
						case AnimationState.SLIDING:
								if (!m_PlayerObject.animation.IsPlaying (GRIND_RIGHT_START)) {
										PlayPlayerAnimation (GRIND_RIGHT_START);
										m_playerAnimationState = AnimationState.GRINDING;
										startedGrind = true;
								}
								break;
						case AnimationState.JUMPING:
								// Landing on a rail mid-jump waits until grounded and every jump
								// and grind clip has ended. Until then the state stays JUMPING and
								// startedGrind is cleared.
								if (IsOnGround && !m_PlayerObject.animation.IsPlaying (GRIND_RIGHT_START) &&
						    	!m_PlayerObject.animation.IsPlaying (GRIND_RIGHT) &&
						    	!m_PlayerObject.animation.IsPlaying (JUMP1) &&
						    	!m_PlayerObject.animation.IsPlaying (JUMP2) &&
						    	!m_PlayerObject.animation.IsPlaying (JUMP3) &&
						   		!m_PlayerObject.animation.IsPlaying (DOUBLE_JUMP)) {
										PlayPlayerAnimation (GRIND_RIGHT_START);
										m_playerAnimationState = AnimationState.GRINDING;
										startedGrind = true;
								} else {
										startedGrind = false;
						
										int r = Random.Range (0, 1);
								}
						
								break;
						}
				}
		}

		/// <summary>
		/// The dodge and shout sounds play on every call. If the same move clip is already running,
		/// it is rewound on both player and board and cross-faded, so the move restarts. On the
		/// ground the move plays without blending; in the air it cross-fades. The recorded state is
		/// not changed; the RUNNING check excludes move clips so they can finish.
		/// </summary>
		public void ChangeLane (bool left, bool IsOnGround)
		{
				GameAudioController.PlayDodge ();
				GameAudioController.PlayLaneChangeShout ();
		
				if (left) {
						if (this.m_PlayerObject.animation.IsPlaying (MOVE_LEFT)) {
								m_PlayerObject.animation.Rewind (MOVE_LEFT);
								this.m_PlayerHoverBoard.animation.Rewind (MOVE_LEFT);
								PlayPlayerAnimation (MOVE_LEFT, true);
						} else if (IsOnGround) {
								PlayPlayerAnimation (MOVE_LEFT, false);
						} else
								PlayPlayerAnimation (MOVE_LEFT, true);
				} else {
						if (this.m_PlayerObject.animation.IsPlaying (MOVE_RIGHT)) {
								m_PlayerObject.animation.Rewind (MOVE_RIGHT);
								this.m_PlayerHoverBoard.animation.Rewind (MOVE_RIGHT);
								PlayPlayerAnimation (MOVE_RIGHT, true);
						} else if (IsOnGround) {
								PlayPlayerAnimation (MOVE_RIGHT, false);
						} else
								PlayPlayerAnimation (MOVE_RIGHT, true);
				}
		}

		public void Jump (bool doubleJump)
		{ 
				string anim = JUMP1;
				if (!doubleJump) {
						// The integer Random.Range excludes its upper bound, so r is 0, 1 or 2 and
						// each single-jump variant has a one-in-three chance.
						int r = Random.Range (0, 3);
						if (r == 0)
								anim = JUMP1;
						else if (r == 1)
								anim = JUMP2;
						else
								anim = JUMP3;
				} else {
						anim = DOUBLE_JUMP;
				}
		
				PlayPlayerAnimation (anim, true);
				// A double jump is also recorded as JUMPING.
				m_playerAnimationState = AnimationState.JUMPING;
		}

		public void Slide ()
		{
				// isPlaying is true whenever any clip plays, so this stops every clip on player
				// and board before the slide is cross-faded in. The first clause adds nothing
				// beyond that.
				if (m_PlayerObject.animation.IsPlaying (SLIDE) ||
						m_PlayerObject.animation.isPlaying) {
						m_PlayerObject.animation.Stop ();
						m_PlayerHoverBoard.animation.Stop ();
				}
		
				PlayPlayerAnimation (SLIDE, true);
				m_playerAnimationState = AnimationState.SLIDING;
		}

		public void Stumble (bool left)
		{
				if (left) {
						this.m_playerAnimationState = AnimationState.STUMBLE_LEFT;
						PlayPlayerAnimation (STUMBLE_LEFT, true);
				} else {
						this.m_playerAnimationState = AnimationState.STUMBLE_RIGHT;
						PlayPlayerAnimation (STUMBLE_RIGHT, true);
				}
		}

		public void HelmetHit ()
		{
				this.m_playerAnimationState = AnimationState.HELMET_HIT;
				// Played without cross-fade, so the hit cuts in at once.
				PlayPlayerAnimation (HELMET_HIT);
		}

		/// <summary>
		/// Run and fly speeds are always reset to 1. Jump and slide speeds are scaled by the
		/// multiplier capped at 1: for example, 0.5 gives AnimationSpeedJump times 0.5 and 2 gives
		/// AnimationSpeedJump times 1. At exactly 1.0 those speeds are left unchanged, and only the
		/// current mode's clips are touched.
		/// </summary>
		public void UpdateAnimationSpeeds (float PlayerUpdateTimeMultiplier)
		{
				m_PlayerObject.animation [RUN].speed = 1.0f;
				m_PlayerObject.animation [MEGA_RAMP_FLY].speed = 1.0f;
		
				if (PlayerUpdateTimeMultiplier != 1.0f) {
						m_PlayerObject.animation [JUMP1].speed = GameConstants.AnimationSpeedJump * 
								(PlayerUpdateTimeMultiplier < 1f ? PlayerUpdateTimeMultiplier : 1.0f);
						m_PlayerObject.animation [JUMP2].speed = GameConstants.AnimationSpeedJump *
								(PlayerUpdateTimeMultiplier < 1f ? PlayerUpdateTimeMultiplier : 1.0f);
						m_PlayerObject.animation [JUMP3].speed = GameConstants.AnimationSpeedJump *
								(PlayerUpdateTimeMultiplier < 1f ? PlayerUpdateTimeMultiplier : 1.0f);
						m_PlayerObject.animation [DOUBLE_JUMP].speed = GameConstants.AnimationSpeedJump *
								(PlayerUpdateTimeMultiplier < 1f ? PlayerUpdateTimeMultiplier : 1.0f);
						m_PlayerObject.animation [SLIDE].speed = GameConstants.AnimationSpeedSlide *
								(PlayerUpdateTimeMultiplier < 1f ? PlayerUpdateTimeMultiplier : 1.0f);
				}
		}

		public void JumpDrop (float m_PlayerJumpVelocity, bool IsDead, float distance)
		{
				// A drop clip may start only when the player is alive and no jump, slide, landing,
				// hit, fly or hoverboard-end clip is running. The state must also not be flying,
				// helicopter or rocket, so a drop never interrupts those.
				if (!IsDead &&
						!m_PlayerObject.animation.IsPlaying (JUMP_DROP) &&
						!m_PlayerObject.animation.IsPlaying (SLIDE) &&
						!m_PlayerObject.animation.IsPlaying (JUMP1) &&
						!m_PlayerObject.animation.IsPlaying (JUMP2) &&
						!m_PlayerObject.animation.IsPlaying (JUMP3) &&
						!m_PlayerObject.animation.IsPlaying (DOUBLE_JUMP) &&
						!m_PlayerObject.animation.IsPlaying (RAMP_JUMP) &&
						this.m_playerAnimationState != AnimationState.FLYING &&
						this.m_playerAnimationState != AnimationState.HELICOPTER &&
						this.m_playerAnimationState != AnimationState.RIDE_DEATH_ROCKET &&
						!m_PlayerObject.animation.IsPlaying (MEGA_RAMP_FLY) &&
						!m_PlayerObject.animation.IsPlaying (HELMET_HIT) &&
						!m_PlayerObject.animation.IsPlaying (JUMP_LAND) &&
						!m_PlayerObject.animation.IsPlaying (END_HOVERBOARD)) {

						// The fall distance needed for the drop clip depends on terrain: over 0.3
						// on flat or halfpipe, over 0.5 on hills or mega ramp. The state becomes
						// FALLING either way. For example, 0.4 on a hill records FALLING without a
						// clip, while the same 0.4 when running plays the drop. Other states
						// change nothing.
						if (currentPlayerState == PlayerState.Running || currentPlayerState == PlayerState.Halfpipe) {

								if (distance > 0.3f) {
										PlayPlayerAnimation (JUMP_DROP, true);
								}
								this.m_playerAnimationState = AnimationState.FALLING;
						} else if (currentPlayerState == PlayerState.OnHill || currentPlayerState == PlayerState.MegaRamp) {
								if (distance > 0.5f) {
										PlayPlayerAnimation (JUMP_DROP, true);
								}
								this.m_playerAnimationState = AnimationState.FALLING;
						}
				}
		}

		public void CheckSlide ()
		{
				// Returns to running unless the slide is still playing or the player rides the
				// rocket.
				if (!m_PlayerObject.animation.IsPlaying (SLIDE) &&
						m_playerAnimationState != AnimationState.RIDE_DEATH_ROCKET) 
				{
						PlayRun ();
				}
		}
	
		public void PlayDeathAnim (AGObstacleDefinition.AnimationType deathAnim)
		{
				// Maps the obstacle's animation type to a hit clip and state. HIT_BANANA and SWIM
				// are recorded as HIT_MOVING, and DEFAULT or any unlisted type falls back to
				// HIT_LARGE. The hit clips other than HIT_LARGE ignore hoverboard mode.
				switch (deathAnim) {
				case AGObstacleDefinition.AnimationType.DEFAULT:
						PlayPlayerAnimation (HIT_LARGE);
						m_playerAnimationState = AnimationState.HIT_LARGE;
						break;

				case AGObstacleDefinition.AnimationType.HIT_LARGE:
						PlayPlayerAnimation (HIT_LARGE);
						m_playerAnimationState = AnimationState.HIT_LARGE;
						break;
			
				case AGObstacleDefinition.AnimationType.HIT_DUCK:
						PlayPlayerAnimation (HIT_DUCK);
						m_playerAnimationState = AnimationState.HIT_DUCK;
						break;
			
				case AGObstacleDefinition.AnimationType.HIT_JUMP:
						PlayPlayerAnimation (HIT_JUMP);
						m_playerAnimationState = AnimationState.HIT_JUMP;
						break;
			
				case AGObstacleDefinition.AnimationType.HIT_MOVING:
						GameAudioController.PlayCarSkid ();
				
						PlayPlayerAnimation (HIT_MOVING);
						m_playerAnimationState = AnimationState.HIT_MOVING;
						break;
			
				case AGObstacleDefinition.AnimationType.HIT_BANANA:
						PlayPlayerAnimation (HIT_BANANA);
						m_playerAnimationState = AnimationState.HIT_MOVING;
						break;
			 
				case AGObstacleDefinition.AnimationType.SWIM:
						AudioManager.Manager.PlaySound (GameAudioController.Instance.WaterSplash);
						
						PlayPlayerAnimation (SWIM);
						m_playerAnimationState = AnimationState.HIT_MOVING;
						break;
				
				default:
						PlayPlayerAnimation (HIT_LARGE);
						m_playerAnimationState = AnimationState.HIT_LARGE;
						break;
				}
	
		}

		public void StartHoverboard ()
		{
				this.m_PlayerHoverBoard.SetActive (true);
				onHoverboard = true;
				// The board is activated and the flag set before PlayRun, so RUN resolves to the
				// board clip and is mirrored on the board. forceReset stops current clips first,
				// but only off-ramp.
				PlayRun (forceReset:true);
		}

		public void StopHoverboard ()
		{
				// The flag is cleared first, so the end clip plays on the player only. The RUNNING
				// check and JumpDrop wait for that clip to finish.
				onHoverboard = false;
				m_PlayerHoverBoard.SetActive (false);
				PlayPlayerAnimation (END_HOVERBOARD);
				m_playerAnimationState = AnimationState.END_HOVERBOARD;
		}

		public void RampJump ()
		{
				GameAudioController.PlayMiniRamp ();
				PlayPlayerAnimation (RAMP_JUMP);
				m_playerAnimationState = AnimationState.RAMP_JUMP;
		}

		public void JumpLand ()
		{
				// The landing clip plays only after a visible drop. Short falls below JumpDrop's
				// threshold go straight back to running through the FALLING check.
				if (m_PlayerObject.animation.IsPlaying (JUMP_DROP)) {
						PlayPlayerAnimation (JUMP_LAND);
						m_playerAnimationState = AnimationState.RUNNING;
				}
		}

		public void StartHelicopter ()
		{
				m_playerAnimationState = AnimationState.HELICOPTER_START;
        // The grab clip is not restarted if it is already playing. PlayPlayerAnimation lets it
        // through even during boost.
        if (!m_PlayerObject.animation.IsPlaying(CHOPPER_START))
        {
                PlayPlayerAnimation(CHOPPER_START);
        }
		}

		public void ContinueHelicopter ()
		{
				// Only the state changes here. CheckRightAnimationPlaying starts the idle loop
				// once the grab clip ends.
				m_playerAnimationState = AnimationState.HELICOPTER;
		}

		public void StopHelicopter ()
		{
				// No clip is played here. While the cached state is still a boost state,
				// PlayPlayerAnimation drops the run clip, so running resumes only after the state
				// changes.
				m_playerAnimationState = AnimationState.RUNNING;
		}

		public void StopGlide ()
		{
				m_playerAnimationState = AnimationState.FALLING;
				// The wing-close clip is played on the board directly, whatever the hoverboard
				// mode.
				PlayPlayerAnimation (MEGA_RAMP_FLY);
				m_PlayerHoverBoard.animation.Play (HOVER_CLOSE);
		}

		public void StartDeathRocket ()
		{
				// The rocket is shown and both objects start the same clip together. The recorded
				// state lets the check switch to the loop once the start clip ends.
				m_PlayerDeathRocketObject.SetActive (true);
				PlayPlayerAnimation (START_DEATH_ROCKET);
				m_PlayerDeathRocketObject.animation.Play (START_DEATH_ROCKET);
				m_playerAnimationState = AnimationState.RIDE_DEATH_ROCKET;
		}

		public void StopDeathRocket ()
		{
				// The state stays RIDE_DEATH_ROCKET, so the check keeps holding off the loop while
				// the end clips play. The rocket object is not hidden here.
				m_PlayerDeathRocketObject.animation.Play (END_DEATH_ROCKET);
				m_PlayerObject.animation.Play (END_DEATH_ROCKET);
		}

		/// <summary>
		/// On hills or the mega ramp, the ramp-start clip plays once per ramp stretch, guarded by
		/// rampStarted; after that, the ramp-run clip follows once the start clip ends. Any run off
		/// the ramp clears rampStarted, so the next ramp plays its start clip again.
		/// </summary>
		void PlayRun (bool forceReset = false)
		{

				if (currentPlayerState == PlayerState.OnHill || currentPlayerState == PlayerState.MegaRamp) {
						if (!rampStarted && !m_PlayerObject.animation.IsPlaying (RAMP_RUN) && 
								!m_PlayerObject.animation.IsPlaying (RAMP_START)) {

								PlayPlayerAnimation (PlayerAnimation.RAMP_START);
								rampStarted = true;
						} else if (!m_PlayerObject.animation.IsPlaying (RAMP_START)) {
								PlayPlayerAnimation (RAMP_RUN);
						} 
						m_playerAnimationState = AnimationState.RUNNING; 
				} else {

						if (forceReset)
								m_PlayerObject.animation.Stop ();
            
						PlayPlayerAnimation (RUN, true);
						m_playerAnimationState = AnimationState.RUNNING; 
						rampStarted = false;
				}
		}

		/// <summary>
		/// Set when the ramp-start clip is issued and cleared by the first run played off a ramp.
		/// </summary>
		bool rampStarted = false;

		void PlayPlayerAnimation (string anim, bool crossfade = false)
		{
				// During helicopter boost, any clip other than the two chopper clips is dropped,
				// so run, stumble and other requests do nothing until boost ends.
				if (currentPlayerState == PlayerState.BoostHelicopter ||
						currentPlayerState == PlayerState.BoostHelicopterStart) {
						if (anim != CHOPPER_FLY && anim != CHOPPER_START) {
								return;
						}
				}

				// The board is driven by the same clip name, so it needs clips named like the
				// player's. Play cuts instantly, while CrossFade blends over the component's
				// default fade time.
				if (!crossfade) {
						m_PlayerObject.animation.Play (anim);
						if (onHoverboard) {
								this.m_PlayerHoverBoard.animation.Play (anim);
						}
				} else {
						m_PlayerObject.animation.CrossFade (anim);
						if (onHoverboard) {
								this.m_PlayerHoverBoard.animation.CrossFade (anim);
						}
				}
		}

}
