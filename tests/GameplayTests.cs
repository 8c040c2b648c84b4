/*
 * Drives gameplay components frame by frame through EngineHost and checks what they leave behind:
 * clip speeds, which animations play, coin rings, helmet and jetpack timers, pooling, button
 * sounds and small utilities. Most tests start from World.StartMain, which provides the play menu
 * HUD and audio the components reach for. Tests that need no scene use World.Reset. Local helpers
 * build prefabs or helmet rigs and step the ring a fixed span of time. Each test ends by requiring
 * World.Exceptions to be empty, so errors logged inside frames fail the test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

public class GameplayTests
{
    /// <summary>
    /// Reads the live speed of the "Run" and "Jump" clips, so one call checks both base speeds
    /// after scaling.
    /// </summary>
    static void AssertSpeeds(Animation clips, float run, float jump)
    {
        Assert.Equal(run, clips["Run"].speed);
        Assert.Equal(jump, clips["Jump"].speed);
    }

    [Fact]
    public void TutorialSpeedPauseResumeAndANewMultiplierReachEveryClip()
    {
        World.StartMain();
        Animation clips = new GameObject("Rider").AddComponent<Animation>();
        clips["Run"].speed = 1f;
        clips["Jump"].speed = 2f;
        // One frame runs before any speed is changed, so the component can start from the clips'
        // base speeds of 1 and 2.
        clips.gameObject.AddComponent<AnimationSpeed>();
        EngineHost.RunFrame();
        GameData.TutorialSpeed = 0.5f;
        EngineHost.RunFrame();
        // A tutorial speed of 0.5 scales both clips: 1 becomes 0.5 and 2 becomes 1.
        AssertSpeeds(clips, 0.5f, 1f);
        GameData.GameState = GameState.Pause;
        EngineHost.RunFrame();
        // Pausing sets every clip to 0, and resuming restores the base speeds.
        AssertSpeeds(clips, 0f, 0f);
        GameData.GameState = GameState.Playing;
        EngineHost.RunFrame();
        AssertSpeeds(clips, 1f, 2f);
        GameData.TutorialSpeed = 1f;
        EngineHost.RunFrame();
        AssertSpeeds(clips, 1f, 2f);
        // Once the tutorial is complete, a new tutorial speed no longer changes any clip.
        PlayerData.CompletedTutorial = true;
        GameData.TutorialSpeed = 0.25f;
        EngineHost.RunFrame();
        AssertSpeeds(clips, 1f, 2f);
        // After the multiplier changes to 0.5, both clips are expected to run at 0.5.
        GameData.UpdateTimeMultiplier = 0.5f;
        EngineHost.RunFrame();
        AssertSpeeds(clips, 0.5f, 0.5f);
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void RiderPlaysTheClipTheStateAsksSparksWhileGrindingAndRidesTheBoard()
    {
        World.StartMain();
        Animation rider = new GameObject("Rider").AddComponent<Animation>();
        GameObject board = new GameObject("Board");
        board.AddComponent<Animation>();
        GameObject rocket = new GameObject("Rocket");
        rocket.AddComponent<Animation>();
        ParticleSystem sparks = new GameObject("Sparks").AddComponent<ParticleSystem>();
        // The board starts hidden and only appears for hoverboard mode.
        PlayerAnimation player = new PlayerAnimation(rider.gameObject, board, rocket, sparks);
        Assert.False(board.activeSelf);
        player.CheckRightAnimationPlaying(true, PlayerState.Running);
        Assert.True(rider.IsPlaying("Running_Run"));
        // Jump(true) picks the double-jump clip. Slide plays the duck clip.
        player.Jump(true);
        Assert.True(rider.IsPlaying("Running_DoubleJump"));
        player.Slide();
        Assert.True(rider.IsPlaying("Running_Duck"));
        // The rider is moved first so the test can check that the sparks are placed at the rider
        // when grinding starts.
        rider.transform.position = new Vector3(1f, 0f, 5f);
        player.CheckRightAnimationPlaying(true, PlayerState.Grinding);
        Assert.True(sparks.isPlaying);
        Assert.Equal(rider.transform.position, sparks.transform.position);
        Assert.True(rider.IsPlaying("Running_GrindStart"));
        // With false as the first argument, the sparks stop while the state stays Grinding. Going
        // from Grinding back to Running also stops them.
        player.CheckRightAnimationPlaying(false, PlayerState.Grinding);
        Assert.False(sparks.isPlaying);
        player.CheckRightAnimationPlaying(true, PlayerState.Grinding);
        player.CheckRightAnimationPlaying(true, PlayerState.Running);
        Assert.False(sparks.isPlaying);

        // ChangeLane(true, true) plays the move-left clip while on foot.
        player.ChangeLane(true, true);
        Assert.True(rider.IsPlaying("Running_MoveLeft"));
        player.PlayDeathAnim(AGObstacleDefinition.AnimationType.HIT_JUMP);
        Assert.True(rider.IsPlaying("Running_HitJump"));

        // In hoverboard mode the clip names switch to the "Hb_" set and play on both the rider and
        // the board.
        player.StartHoverboard();
        Assert.True(board.activeSelf);
        Assert.True(rider.IsPlaying("Hb_Ride") && board.animation.IsPlaying("Hb_Ride"));
        player.Jump(true);
        Assert.True(rider.IsPlaying("Hb_Double_Jump") && board.animation.IsPlaying("Hb_Double_Jump"));
        player.ChangeLane(false, false);
        Assert.True(rider.IsPlaying("Hb_Turn_Right") && board.animation.IsPlaying("Hb_Turn_Right"));

        // Stopping hides the board, plays the expire clip, and sets RUN back to the on-foot clip
        // name.
        player.StopHoverboard();
        Assert.False(board.activeSelf);
        Assert.True(rider.IsPlaying("Hb_Expire"));
        Assert.Equal("Running_Run", player.RUN);
        Assert.Empty(World.Exceptions());
    }

    /// <summary>
    /// Steps the ring and then the engine once per frame until the span is used up. That is the
    /// span divided by EngineHost.FrameTime, rounded up.
    /// </summary>
    static void RingFrames(CoinCircleGenerator ring, float seconds)
    {
        for (float t = 0f; t < seconds; t += EngineHost.FrameTime)
        {
            ring.OnUpdate();
            EngineHost.RunFrame();
        }
    }

    [Fact]
    public void CoinRingSpreadsPaysItsCoinsToTheRunAndReleasesThem()
    {
        World.StartMain();
        GameCoinManager manager = GameCoinManager.GetInstance();
        GameData.PlayerCurrentCell = new stCell(enCellType.Run, null);
        Vector3 centre = new Vector3(0f, 2f, 10f);
        CoinCircleGenerator ring = new CoinCircleGenerator();
        // OnStart spawns the coins into the current cell's m_Coins list around the centre.
        ring.OnStart(GameData.PlayerCurrentCell, manager, 30, centre);
        Coin[] coins = GameData.PlayerCurrentCell.m_Coins.ToArray();
        Assert.Equal(30, coins.Length);
        RingFrames(ring, 2f);
        // After 2 seconds every coin sits between 0.4 and 0.56 from the centre.
        Assert.All(coins, c => Assert.InRange(Vector3.Distance(c.transform.position, centre), 0.4f, 0.56f));

        // Collecting pays only after the ring's delay, which is why frames run before the totals
        // are read.
        ring.CollectAllCoins(manager);
        RingFrames(ring, 0.6f);
        Assert.Equal(30, GameData.CoinsCollectedOnRun);
        Assert.Equal("30", GameData.CoinHUDString);
        // Each coin is worth 10 points times the score multiplier: 30 coins give 300 times
        // ScoreMultiplier.
        Assert.Equal(300 * GameData.ScoreMultiplier, GameData.ScoreThisRun);
        // Paid coins leave the cell's list and are deactivated.
        Assert.Empty(GameData.PlayerCurrentCell.m_Coins);
        Assert.All(coins, c => Assert.False(c.IsActive || c.gameObject.activeSelf));

        // Release puts the coins back under the manager and parks the ring at 1000 units up.
        ring.Release();
        EngineHost.RunFrame();
        Assert.All(coins, c => Assert.Same(manager.transform, c.transform.parent));
        Assert.Equal(Vector3.up * 1000, ring.GetRingPos());
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void RingPaysOnlyAfterItsDelayAndCountsForTheGliderMissionWhenFlying()
    {
        // The seed sets mission slot 5 as current, which is the slot whose progress is checked at
        // the end.
        World.StartMain(_ => PlayerPrefs.SetInt("CurrentMissionA", 5));
        GameCoinManager manager = GameCoinManager.GetInstance();
        GameData.PlayerCurrentCell = new stCell(enCellType.Run, null);
        CoinCircleGenerator ring = new CoinCircleGenerator();
        ring.OnStart(GameData.PlayerCurrentCell, manager, 10, Vector3.zero);
        GamePlayer.GamePlayerPlayerState = PlayerState.Flying;
        ring.CollectAllCoins(manager);
        RingFrames(ring, 0.45f);
        Assert.Equal(0, GameData.CoinsCollectedOnRun);
        // The second collect must not restart the delay. 0.1 s alone is shorter than the 0.45 s
        // that was not enough, so payment comes from the 0.55 s in total.
        ring.CollectAllCoins(manager);
        RingFrames(ring, 0.1f);
        Assert.Equal(10, GameData.CoinsCollectedOnRun);
        // While flying, every ring coin also counts toward the mission's progress.
        Assert.Equal(10, Mission.OneStarMissions[5].Progress);
    }

    /// <summary>
    /// Builds a footballer rig with a bone, a cap and hat hair. Setup places the helmet under the
    /// bone and hides the helmet and the cap.
    /// </summary>
    static HelmetControllerFootballer Helmets(out GameObject helmet)
    {
        HelmetControllerFootballer helmets = new GameObject("Footballer").AddComponent<HelmetControllerFootballer>();
        helmets.HelmetBone = new GameObject("HelmetBone").transform;
        helmets.OptionalItemToDisable = new GameObject("Cap");
        helmets.HatHair = new GameObject("HatHair");
        helmet = new GameObject("Helmet");
        helmets.Setup(helmet, new GameObject("MagnetHelmet"), null);
        return helmets;
    }

    [Fact]
    public void HelmetComesFromStockShowsOnTheHudAndRunsOutAfterThirtySeconds()
    {
        World.StartMain();
        GameObject hud = World.Find<MenuPlay>().HelmetPowerup;
        HelmetControllerFootballer helmets = Helmets(out GameObject helmet);
        Assert.Same(helmets.HelmetBone, helmet.transform.parent);
        Assert.False(helmet.activeSelf);
        Assert.False(helmets.OptionalItemToDisable.activeSelf);

        // A stock of 2 lets ShowHelmet succeed, and it takes one from the stock.
        GameData.HelmetQuantity = 2;
        Assert.True(helmets.ShowHelmet());
        Assert.Equal(1, GameData.HelmetQuantity);
        Assert.True(hud.activeSelf && helmet.activeSelf && !helmets.HatHair.activeSelf);
        int expired = 0;
        // Just under 30 seconds of frames keeps both the helmet and the HUD icon active.
        for (float t = 0f; t < 29.9f; t += EngineHost.FrameTime)
            expired += helmets.UpdateHelmet(EngineHost.FrameTime) ? 1 : 0;
        Assert.True(hud.activeSelf && helmets.IsActive());
        // Twelve more frames push the timer past 30 seconds. UpdateHelmet must return true on
        // exactly one frame, when the helmet runs out.
        for (int i = 0; i < 12; i++)
            expired += helmets.UpdateHelmet(EngineHost.FrameTime) ? 1 : 0;
        Assert.Equal(1, expired);
        Assert.False(hud.activeSelf || helmets.IsActive() || helmet.activeSelf);
        // When the helmet expires, the hat hair comes back.
        Assert.True(helmets.HatHair.activeSelf);
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void HelmetStockAndTimerRules()
    {
        World.StartMain();
        GameObject hud = World.Find<MenuPlay>().HelmetPowerup;
        HelmetControllerFootballer helmets = Helmets(out _);
        // With no stock, ShowHelmet fails. With no helmet on, UpdateHelmet reports no expiry.
        Assert.False(helmets.ShowHelmet());
        Assert.False(hud.activeSelf);
        Assert.False(helmets.UpdateHelmet(1f));

        // The mega ramp shows the helmet without taking from stock and starts a 30 second timer.
        helmets.ShowHelmetForMegaRamp();
        Assert.Equal(0, GameData.HelmetQuantity);
        Assert.Equal(30f, GameData.HelmetTimeRemaining);
        Assert.True(hud.activeSelf && helmets.IsActive());
        GameData.HelmetQuantity = 1;
        // While a helmet is active, ShowHelmet refuses and leaves the stock untouched.
        Assert.False(helmets.ShowHelmet());
        Assert.Equal(1, GameData.HelmetQuantity);
        GameData.HelmetTimeRemaining = 0.01f;
        // A 0.02 s step past 0.01 s of time left expires the helmet and hides the HUD icon.
        Assert.True(helmets.UpdateHelmet(0.02f));
        Assert.False(hud.activeSelf);
    }

    [Fact]
    public void JetpackLoadsUnderTheBoneHiddenShowsFiresOnJumpAndHides()
    {
        World.Reset();
        JetpackController jetpack = new GameObject("Rider").AddComponent<JetpackController>();
        jetpack.JetpackBone = new GameObject("JetpackBone").transform;
        jetpack.Cape = new GameObject("Cape");
        // Setup instantiates the jetpack as the bone's first child, hidden, at a fixed local
        // offset.
        jetpack.Setup(null);
        GameObject pack = jetpack.JetpackBone.GetChild(0).gameObject;
        JetpackParticles flames = pack.GetComponent<JetpackParticles>();
        Assert.False(pack.activeSelf);
        Assert.Equal(new Vector3(-0.037f, 0.149f, 0f), pack.transform.localPosition);

        // Showing the jetpack hides the cape. Hiding it brings the cape back.
        jetpack.ShowJetpack();
        Assert.True(pack.activeSelf && jetpack.IsActive());
        Assert.False(jetpack.Cape.activeSelf);
        // Jump plays both flames, which sit under the jetpack object.
        jetpack.Jump();
        Assert.True(flames.LeftFlame.isPlaying && flames.RightFlame.isPlaying);
        Assert.Same(pack.transform, flames.LeftFlame.transform.parent);
        jetpack.HideJetpack();
        Assert.False(pack.activeSelf || jetpack.IsActive());
        Assert.True(jetpack.Cape.activeSelf);
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void OutfitPiecesStartIdleAndSwapForARun()
    {
        World.Reset();
        GameObject rider = new GameObject("Rider");
        // The rider stays inactive while the private piece arrays are set through reflection, so
        // activation runs with the pieces already in place.
        rider.SetActive(false);
        AccessoriesController outfit = rider.AddComponent<AccessoriesController>();
        GameObject cap = new GameObject("Cap"), goggles = new GameObject("Goggles");
        foreach (var (field, piece) in new[] { ("idleAccessories", cap), ("runAccessories", goggles) })
            typeof(AccessoriesController).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(outfit, new[] { piece });
        // The goggles are switched on first, so that activation visibly has to hide the run pieces
        // and show the idle ones.
        goggles.SetActive(true);
        rider.SetActive(true);
        Assert.True(cap.activeSelf);
        Assert.False(goggles.activeSelf);
        outfit.EquipRunAccessories();
        Assert.False(cap.activeSelf);
        Assert.True(goggles.activeSelf);
        Assert.Empty(World.Exceptions());
    }

    /// <summary>
    /// Builds an inactive prefab that has a PooledObject and exactly one child MeshRenderer, which
    /// is why Renderers holds a single entry.
    /// </summary>
    static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        prefab.SetActive(false);
        prefab.AddComponent<PooledObject>();
        new GameObject("Mesh").AddComponent<MeshRenderer>().transform.parent = prefab.transform;
        return prefab;
    }

    [Fact]
    public void PoolReusesARecycledObjectOfThePrefabAndNukeClearsIt()
    {
        World.Reset();
        new GameObject("PoolingManager").AddComponent<PoolingManager>();
        GameObject prefab = Prefab("Coin");
        Assert.False(PoolingManager.GetIsOneInPool(prefab));
        // The first instance gets the given position, and two live Creates of the same prefab give
        // distinct objects.
        AVManagedGameObject first = PoolingManager.Create(prefab, Vector3.one);
        AVManagedGameObject second = PoolingManager.Create(prefab);
        Assert.NotSame(first.gameObject, second.gameObject);
        Assert.True(first.gameObject.activeSelf);
        Assert.Equal(Vector3.one, first.transform.position);
        PooledObject pooled = first.gameObject.GetComponent<PooledObject>();
        // The pooled component caches its own GameObject.
        Assert.Same(first.gameObject, pooled.gameObjCached);
        Assert.Single(pooled.Renderers);

        PoolingManager.Recycle(first);
        // Recycling null is ignored. Recycling a live instance deactivates it and puts it in its
        // prefab's pool.
        PoolingManager.Recycle((AVManagedGameObject)null);
        Assert.False(first.gameObject.activeSelf);
        Assert.True(PoolingManager.GetIsOneInPool(prefab));
        // Pools are kept per prefab.
        Assert.NotSame(first, PoolingManager.Create(Prefab("Gem")));
        // Create on the same prefab returns the recycled instance, reactivated and moved to the
        // new position.
        Assert.Same(first, PoolingManager.Create(prefab, Vector3.up));
        Assert.True(first.gameObject.activeSelf);
        Assert.Equal(Vector3.up, first.transform.position);

        // An instance handed back as a GameObject goes back to its pool; the one in use stays.
        PoolingManager.Recycle(second.gameObject);
        Assert.True(first.gameObject.activeSelf);
        Assert.False(second.gameObject.activeSelf);
        Assert.Same(second, PoolingManager.Create(prefab));
        PoolingManager.Recycle(second);
        // _NUKE empties every pool. The pooled objects are destroyed by the next frame, so later
        // Creates make new ones.
        PoolingManager._NUKE();
        Assert.False(PoolingManager.GetIsOneInPool(prefab));
        EngineHost.RunFrame();
        Assert.True(first.gameObject == null && second.gameObject == null);
        Assert.NotSame(first, PoolingManager.Create(prefab));
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void ButtonPlaysItsClickOnTap()
    {
        World.StartMain();
        // The effects source records its last one-shot clip, which is how the sound is identified.
        AudioSource effects = AudioManager.Manager.audio;
        GameObject button = new GameObject("Button");
        // The button is wired while inactive, so activation runs with uiItem already set.
        button.SetActive(false);
        tk2dUIItem item = button.AddComponent<tk2dUIItem>();
        ButtonSoundController sound = button.AddComponent<ButtonSoundController>();
        sound.uiItem = item;
        sound.ButtonType = ButtonSoundController.BUTTON_TYPE.BACK_BUTTON;
        button.SetActive(true);
        item.SimulateClick();
        Assert.Same(GameAudioController.Instance.BackUIClick, effects.LastOneShot);
        // The clip is chosen from ButtonType when the tap happens, so changing the type alone
        // changes the sound.
        sound.ButtonType = ButtonSoundController.BUTTON_TYPE.STANDARD_BUTTON;
        item.SimulateClick();
        Assert.Same(GameAudioController.Instance.StandardUIClick, effects.LastOneShot);
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void FpsLabelShowsTheRateEveryHalfSecond()
    {
        World.Reset();
        GameObject counter = new GameObject("FPS");
        tk2dTextMesh label = counter.AddComponent<tk2dTextMesh>();
        counter.AddComponent<FPSCounter>();
        // On its first frame the counter moves itself to a fixed screen position.
        EngineHost.RunFrame();
        Assert.Equal(new Vector3(-3.2f, -5.68f, 0f), counter.transform.position);
        // After half a second the label shows the rate, which reads 60 with the engine's frame
        // timing.
        EngineHost.RunSeconds(0.5f);
        Assert.Equal("FPS: 60", label.text);
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void CompileTimeCheckerWritesTheTimeIntoTheConfigFile()
    {
        World.Reset();
        // A unique temporary project folder holds the config directory the checker writes into.
        string project = Path.Combine(Path.GetTempPath(), "runner-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(project, "Assets/Scripts/Config"));
        string current = Directory.GetCurrentDirectory();
        try
        {
            // The checker writes relative to the current directory. The finally block restores the
            // directory so other tests keep their paths.
            Directory.SetCurrentDirectory(project);
            new CompileTimeChecker();
        }
        finally
        {
            Directory.SetCurrentDirectory(current);
        }
        string code = File.ReadAllText(Path.Combine(project, "Assets/Scripts/Config/CurrentCompileTime.cs"));
        Assert.Contains("public static class CurrentCompileTime", code);
        // The generated class stores the time as a quoted string, which must parse and fall within
        // the last minute.
        DateTime stamp = DateTime.Parse(Regex.Match(code, "Time = \"(.*)\";").Groups[1].Value);
        Assert.InRange(stamp, DateTime.Now.AddMinutes(-1), DateTime.Now);
    }

    [Fact]
    public void StopwatchLogsTheElapsedMilliseconds()
    {
        World.Reset();
        // Timing starts on construction. The 25 to 1000 ms range leaves room for the scheduler
        // around the 30 ms sleep.
        AVStopWatchProfiler watch = new AVStopWatchProfiler("Load");
        Thread.Sleep(30);
        watch.Stop();
        Match line = Regex.Match(EngineHost.Log.Last(), @"^Profiler Stopping \[Load\]: (.+) ms$");
        Assert.InRange(float.Parse(line.Groups[1].Value), 25f, 1000f);
    }

    [Fact]
    public void UiRootGetsItsDesignHeight()
    {
        World.Reset();
        NGUIResolutionManager ui = new GameObject("UI Root").AddComponent<NGUIResolutionManager>();
        // The UI root gets a manual design height of 1133.
        Assert.Equal(1133, ui.GetComponent<UIRoot>().manualHeight);
    }

    [Fact]
    public void VersionNumberIsTheBaseVersion()
    {
        Assert.Equal("1.0.0", GameConstants.VersionNumber);
    }
}
