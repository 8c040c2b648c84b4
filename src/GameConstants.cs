/*
 * Gathers the game's tuning values and a version string as static members. Nearly all are const,
 * and C# copies a const's value into each place that uses it at compile time, so an edit only
 * takes effect once that code is rebuilt. CompileForAmazonAppStore and TutorialCells are static
 * fields instead, so they can be changed while the game runs.
 */
using UnityEngine;

public class GameConstants : object
{
    /// <summary>
    /// VersionNumber reads this on every get, so setting it at runtime changes the reported version
    /// immediately.
    /// </summary>
    public static bool CompileForAmazonAppStore = false;

    /// <summary>
    /// Returns "1.0.0.amzn" when the flag is set and _BaseVersionNumber otherwise. The suffixed
    /// string is written out in full, so editing _BaseVersionNumber does not change it.
    /// </summary>
    public static string VersionNumber
    {
        get { 
            if (CompileForAmazonAppStore)
            {
                return "1.0.0.amzn";
            }
            return _BaseVersionNumber;
        }
    }
    private const string _BaseVersionNumber = "1.0.0";

    #region GENERAL
    public const float MinTimeBetweenPowerups = 9.0f;
    public const float TimeBetweenHelmets = 5.0f;
    public const float HelmetLength = 30.0f;
    public const float TimeBeforePowerupSpawn = 25.0f;
    public const int PricePerMissionStar = 2500;
    public const string VideoStringRessurection = "ressurection";
    public const int CoinsForFriendsRun = 250;
    /// <summary>
    /// The chance values here are on two scales. Some reach 100, such as GlobalLetterChance and
    /// MountSpawnChance, while CoinSpawnChance, CoinDualLaneChance and ChavTileChance stay below 1.
    /// Check which scale the reading code expects before copying a value between them.
    /// </summary>
    public const float GlobalPowerupChance = 15.0f;
    public const float GlobalPowerupChanceHighSpeed = 35.0f;
    public const float GlobalLetterChance = 100.0f;
    public const float GlobalMysteryBoxChance = 40.0f;
    public const float StartPosZ = -5.8f;
    /// <summary>
    /// Neither the field nor its elements are read-only, so any caller can replace or alter this
    /// sequence, which currently holds the single cell Run.
    /// </summary>
    public static enCellType[] TutorialCells = { enCellType.Run };
    public const float MaxGliderTap = 16.0f;
    public const float MaxGliderLevel = 1.0f;
    public const float GliderTapDropSpeed = 0.1f;


    // Facebook
    public const string FacebookAppID = "YOUR_FACEBOOK_APP_ID";


    // ENEMIES
    public const float MountTimeBetweenSpawns = 1.0f;
    public const int MountSpawnChance = 100;
    public const float ManholePopupSpeed = 2.0f;
    public const float ActionMaxTimeAllowed = 0.4f;

    // Gems
    public const int GemPack1Amount = 25;
    public const int GemPack2Amount = 110;
    public const int GemPack3Amount = 300;
    public const int GemPack4Amount = 700;

    public const int CoinPack1Amount = 7000;
    public const int CoinPack2Amount = 40000;
    public const int CoinPack3Amount = 180000;
    public const int CoinPack4Amount = 495000;
    public const int CoinPack5Amount = 1100000;

    /// <summary>
    /// Always returns true, so any branch on it takes the true side.
    /// </summary>
    public static bool UsingGems()
    {
        return true;
    }

    #endregion

    #region CAMERA
    public const float SMOOTH_START_HEIGHT = 0.89f;
    public const float CameraStartDamping = 2f;
    public const float CameraEndDamping = 5.0f;
    public const float CameraNormalDistance = 4f;
    public const float CameraChaseDistance = 4f;
    public const float CameraDistanceStartDamping = 100f;
    public const float CameraDistanceEndDamping = 6f;
    public const float CameraTargetOffsetForward = 0.4f;
    public const float CameraTargetOffsetUp = 1.0f;

    /// <summary>
    /// The duck offsets are all negative: slide -1, pipe -1.315 and bridge -0.8. Each is paired
    /// with its own damping value below.
    /// </summary>
    public const float CameraSlideDuck = -1f;
    public const float CameraPipeDuck = -1.315f;
    public const float CameraBridgeDuck = -0.8f;
    public const float CameraHeightLevelSeperator = 0.28f;
    public const float CameraHeightLevelUpDamping = 4.4f;
    public const float CameraSlideDamping = 5f;
    public const float CameraPipeDamping = 8f;
    public const float CameraBridgeDamping = 3f;
    public const float CameraHeightLevelDownDamping = 2.4f;
    public const float CameraXLevelDamping = 8.0f;
    #endregion

    #region WORLD
    public const bool CanStumble = false;
    public const float STUMBLE_DISTANCE = 0.2f;
    public const float SprintSpeed = 4;
    /// <summary>
    /// MaxSpeed is twice MinSpeed, 0.8 against 0.4. MinSpeed equals PowerupMinSpeed, and
    /// PowerupMaxSpeed, at 2, is 2.5 times MaxSpeed.
    /// </summary>
    public const float MinSpeed = 0.4f;
    public const float MaxSpeed = 0.8f;
    public const float TimeTillMaxSpeed = 90f;
    public const float SensitivityLowest = 0.1f;
    public const float MinMysteryBoxChance = 0.0f;
    public const float MaxMysteryBoxChance = 30.0f;
    public const float TimeTillMaxMysteryBox = 600.0f;
    #endregion

    #region WALL
    public const float CellSpacing = 39.99f;
    public const float ScenerySpawnRate = 0.9f;
    public const float TileBaseHeightRuin = -0.1f;
    public const float TileBaseHeightBridge = 0.65f;
    #endregion

    #region COINS
    // SPAWN
    public const float CoinCurveHeightJump = 1.25f;
    public const float CoinCurveLengthJump = 1f;
    public const float CoinCurveHeightRamp = 1.95f;
    public const float CoinCurveOffsetStartRamp = 0.1f;
    public const float CoinCurveOffsetEndRamp = 0.1f;
    public const float CoinCurveLengthRamp = 1.6f;
    public const float CoinCurveHeightSpring = 5.3f;
    public const float CoinCurveOffsetStartSpring = 0.2f;
    public const float CoinCurveOffsetEndSpring = 0.2f;
    public const float CoinCurveLengthSpring = 2.5f;
    public const float CoinHeight = 0.5f;
    public const float CoinLength = 0.44f;

    // PICKUP
    public const float ChavAttackDistance = 0.75f;
    public const float CoinPickupDistance = 1.0f;
    public const float PowerupPickupDistance = 1.0f;
    public const float RingCheckDistance = 0.45f;
    public const float RingCheckDistanceZ = 1.8f;
    public const float RingCheckDistanceY = 0.65f;
    public const float CoinPickupDistanceY = 1.0f;

    public const float MagnetDistance = 10.0f;

    public const float CoinWidth = 0.24f;
    #endregion

    #region PLAYER
    // HEIGHT
    public const float PlayerBaseHeight = 0f;
    public const float PlayerFlyingHeight = 0.25f;
    // TILT
    public const float TiltRange = 1.5f;
    public const float TiltSpeed = 6f;
    public const float TiltSpeedIncrease = 0.1f;
    public const float TiltLerpSpeed = 1.5f;
    public const float JumpSpeedMod = 1.3f;
    // JUMP
    public const float PlayerJumpGravity = -7.3799996f;
    public const float PlayerFallGravity = -5.3999996f;
    public const float PlayerJumpForce = 3.8400002f;
    // SLIDE
    public const float MinCeilingDistance = 0.01f;
    public const float SlideMultiplier = 1.63f;
    #endregion

    #region CELLS

    /// <summary>
    /// The distance thresholds below are multiples of this value, so in tiles they fall at 10
    /// (slide), 20 (corner), 30 (slide-jump), 40 (junction and left-right), 50 (dinosaur) and 60
    /// (hard left-right). Keep them ascending if later cell types must follow earlier ones.
    /// </summary>
    public const int DistancePerTile = 25;
    public const int DistanceToDisplayCounter = 250;
    public const int MaxCells = 6;
    public const int DistanceUntilSlideCells = 250;
    public const int DistanceUntilCornerCells = 500;
    public const int DistanceUntilSlideJumpCells = 750;
    public const int DistanceUntilJunctionCells = 1000;
    public const int DistanceUntilLeftRightCells = 1000;
    public const int DistanceUntilDinosaurCells = 1250;
    public const int DistanceUntilHardLeftRightCells = 1500;
    public const float ChanceOfHardLeftRightCell = 0.2f;

    #endregion

    #region ANIMATION SPEED
    public const float AnimationSpeedJump = 1.0f;
    public const float AnimationSpeedRun = 3.5f;
    public const float AnimationSpeedSlide = 0.7f;
    public const float AnimationSpeedAttack = 1.5f;
    #endregion

    #region POWERUPS
    public const float PowerupMinSpeed = 0.4f;
    public const float PowerupSpeedAdjustRateSlow = 0.8f;
    public const float PowerupSpeedAdjustRateFast = 0.3f;
    public const float PowerupMaxSpeed = 2f;
    public const float PowerupHeight = 0.3f;
    public const float ResurrectionTime = 29.0f;
    public const float ResurrectionTimeout = 4.0f;

    #endregion

    #region OBSTACLES
    /// <summary>
    /// Each timer pair is a Min/Max range with Min below Max. The broken-tile range, 0.425 to
    /// 0.575, is 0.5 ± 0.075, and the jump range, 0.49 to 0.51, is 0.5 ± 0.01.
    /// </summary>
    public const float ObstacleBrokenTileMinTimer = 0.425f;
    public const float ObstacleBrokenTileMaxTimer = 0.575f;
    public const float ObstacleJumpMinTimer = 0.49f;
    public const float ObstacleJumpMaxTimer = 0.51f;
    public const float ObstacleSpawnDistance = 200.0f;
    public const float ObstacleRemoveAfterDropDistance = 60.0f;
    #endregion

    #region COIN RENDERING
    // COINS
    public const float CoinHeightRange = 0.075f;
    public const float CoinHeightCurve = 10.0f;
    public const float CoinHeightOffset = 0.0f;
    public const float CoinHeightMultiplier = 0.4f;
    public const float CoinSinMultiplier = 2.53f;

    public const float CoinNumberPerSpawn = 4.0f;
    public const float CoinSpawnChance = 0.25f;
    public const int DoubleCoinChance = 15;
    public const int TripleCoinChance = 15;

    public const float CoinDualLaneChance = 0.35f;
    public const int CoinNumberPerLaneSpawn = 10;
    public const int CoinsSpawnedUntilDualLanes = 500;

    public const float CoinDiagonalChance = 0.8f;
    public const int CoinNumberPerDiagonalSpawn = 10;
    /// <summary>
    /// The diagonal threshold, 300 coins, is reached before the dual-lane threshold of 500.
    /// </summary>
    public const int CoinsSpawnedUntilDiagonal = 300;

    // CHASERS
    public const int ChaserAmount = 3;
    /// <summary>
    /// Declared const false, like CanStumble, so it cannot be switched at runtime; turning it on
    /// takes an edit and a rebuild.
    /// </summary>
    public const bool RenderChasers = false;
    public const float ChaserTime = 7.5f;

    public const int ParticleSmokeAmount = 20;
    #endregion

    #region CHAVS
    public const float ChavTileChance = 0.2f;
    public const int ChavNumTilesToSpawn = 5;
    public const float ChavMaxWidth = 0.27f;
    public const float ChavBashFlightWidth = 0.5f; // Hitting Ramps.
    #endregion

    public const float Hill_Down_Offset = -10; // To avoid floating at the top
}
