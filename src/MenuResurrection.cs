/*
 * Runs the revive prompt shown at the end of a run. Show picks which revive button to offer, sets
 * the gem price and starts AnimatedShow, which scales the panel in over 0.3 s and then starts one
 * of two countdowns. A paid revive waits in WaitOnGemsPurchased until the gem balance covers the
 * price, and the tutorial and video buttons go through FreeRevive; both end by calling the
 * player's OnMenuResurrect and popping the menu. If the countdown for an already revived player
 * runs out, BackButtonOnClick sends the player to the death menu. Whichever path ends the prompt
 * clears m_Showing, and the waiting coroutines check that flag before they act.
 */
using UnityEngine;
using System.Collections;
using System;

public class MenuResurrection : IMenu
{
    /// <summary>
    /// Length of both countdowns in seconds; the fill value divides the elapsed time by it.
    /// </summary>
    private const float TIME_ALLOWED = 3.0f;

    /// <summary>
    /// Set by Show and cleared whenever the prompt ends; CountdownMenu restarts the timer sound
    /// after an interruption only while it is true.
    /// </summary>
    bool canPlayAudio = false;

    public tk2dTextMesh GemsCostTextFront;
    public tk2dTextMesh GemsCostTextBack;
    public Material CountdownTimerSpriteMat;
    public GameObject CountdownHand;
    public GameObject ScaleParent;

    public GameObject BackgroundLarge;
    public GameObject BackgroundSmall;
    public GameObject Countdown;

    public tk2dTextMesh CurrentGems;

    public tk2dUIItem ButtonSaveMe;
    public tk2dUIItem ButtonTutorial;
    public tk2dUIItem ButtonVideo;
    public tk2dUIItem TapToSkip;

    /// <summary>
    /// True from Show until a revive or the back path ends the prompt; the revive coroutines and
    /// the timeout in CountdownMenu act only while it is set.
    /// </summary>
    bool m_Showing;
    /// <summary>
    /// Both countdowns stop advancing while this is true; Show clears it.
    /// </summary>
    bool m_Paused;

    GamePlayer m_GamePlayer;

    float originalCountdownScaleX;

    public GameObject GemButton;
    public GameObject TutorialButton;
    public GameObject VideoButton;
    public GameObject CurrentGemsObject;

    void Start()
    {
        ButtonSaveMe.OnClick += ButtonSaveMeOnClick;
        TapToSkip.OnClick += TapToSkipOnClick;

        ButtonVideo.OnClick += ButtonVideoOnClick;
        ButtonTutorial.OnClick += ButtonTutorialOnClick;

        // Cached here because both revive paths and the timeout path call into this player.
        m_GamePlayer = FindObjectOfType(typeof(GamePlayer)) as GamePlayer;
        AVUnityAdsManager.Instance.OnVideoWatched += VideoWatched;
    }

    /// <summary>
    /// The wait starts even when gems are short: the not-enough-gems menu opens on top, and
    /// WaitOnGemsPurchased finishes the revive once a purchase raises the balance.
    /// </summary>
    void ButtonSaveMeOnClick()
    {
        if (resurrectionCost > GameData.GemsToSpend)
        {
            //Do gem pack display
            NMenuManager.Manager.DisplayNotEnoughGemsMenu();
        }

        //Check if we payed for revive
        StartCoroutine(WaitOnGemsPurchased());
    }

    void ButtonVideoOnClick()
    {
        // The increment comes before the video plays, so a video revive also doubles the next gem
        // price.
        if (AVAdColonyManager.Instance.VideoAvailable(2))
        {
            GameData.BoughtResurrectionsThisRun++;
            StartCoroutine(FreeRevive());
            AVAdColonyManager.Instance.AttemptShowVideo(2);
        }
    }

    void ButtonTutorialOnClick()
    {
        StartCoroutine(FreeRevive());
    }

    void TapToSkipOnClick()
    {
        // Each tap removes 0.3 s from the 3 s countdown, so ten taps end it with no frame time
        // counted.
        timeInCountdown += 0.3f;
    }

    /// <summary>
    /// Resyncs the spendable balance from the saved one, then polls every frame, so a purchase made
    /// in the not-enough-gems menu is picked up when PlayerData.Gems rises. If the prompt closes
    /// first, m_Showing is false and the wait ends without charging.
    /// </summary>
    IEnumerator WaitOnGemsPurchased()
    {
        GameData.GemsToSpend = PlayerData.Gems;

        while (resurrectionCost > GameData.GemsToSpend)
        {
            if (!m_Showing)
            {
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }

        // The revive happens only after 0.1 s and once no message box is open.
        yield return new WaitForSeconds(0.1f);

        while (AVMsgBox.IsShowingDialog())
        {
            yield return new WaitForEndOfFrame();
        }

        if (m_Showing)
        {
            // Charges the price computed in Show; incrementing BoughtResurrectionsThisRun doubles
            // the price on the next Show.
            PlayerData.Gems -= resurrectionCost;
            GameData.GemsToSpend = PlayerData.Gems;
            m_Showing = false;

            GameData.BoughtResurrectionsThisRun++;

            NMenuManager.Manager.m_MenuNotEnoughGems.GotEnoughGems = true;
            m_GamePlayer.OnMenuResurrect();
            NMenuManager.Manager.PopMenu();

            canPlayAudio = false;
            GameAudioController.StopGameOverTimer();
        }
    }

    IEnumerator FreeRevive()
    {
        while (AVMsgBox.IsShowingDialog())
        {
            yield return new WaitForEndOfFrame();
        }

        if (m_Showing)
        {
            // Marks the free revive as used, so the next Show offers only the gem button and
            // AnimatedShow starts CountdownMenu instead of JustCountdownClock.
            PlayerData.Revived = true;
            m_Showing = false;

            m_GamePlayer.OnMenuResurrect();
            NMenuManager.Manager.PopMenu();

            canPlayAudio = false;
            GameAudioController.StopGameOverTimer();
        }
    }

    public override void Hide()
    {
        base.Hide();

        // Clearing canPlayAudio keeps CountdownMenu from restarting the timer sound after the menu
        // is hidden.
        canPlayAudio = false;
        GameAudioController.StopGameOverTimer();
    }

    private float timeInCountdown = 0.0f;

    /// <summary>
    /// Static, so other code can read the current revive price; it is recomputed on every Show.
    /// </summary>
    public static int resurrectionCost = 1;
    bool m_Animating = false;

    public override void Show()
    {
        base.Show();
        canPlayAudio = true;

        // A player who already used the free revive gets the gem button, and any other player gets
        // the tutorial (free) button; the video button and the large background stay hidden in
        // both branches.
        if(PlayerData.Revived)
        {
            GemButton.SetActive(true);
            TutorialButton.SetActive(false);
            CurrentGemsObject.SetActive(true);
            VideoButton.SetActive(false);
            
            BackgroundLarge.SetActive(false);
            BackgroundSmall.SetActive(true);
            Countdown.SetActive(true);
        }
        else
        {
            BackgroundLarge.SetActive(false);
            BackgroundSmall.SetActive(true);

            GemButton.SetActive(false);
            VideoButton.SetActive(false);
            TutorialButton.SetActive(true);
            CurrentGemsObject.SetActive(true);
            Countdown.SetActive(true);
        }

        if(canPlayAudio)
        {
            GameAudioController.PlayGameOverTimer();
        }

        // The price doubles for each revive bought this run: 0 bought costs 1 gem, 1 costs 2 and 3
        // cost 8.
        resurrectionCost = 1;
        for(int i = 0; i < GameData.BoughtResurrectionsThisRun; i++)
        {
            resurrectionCost *= 2;
        }

        GemsCostTextFront.text = resurrectionCost.ToString("N0");
        GemsCostTextBack.text = resurrectionCost.ToString("N0");

        m_Paused = false;
        m_Showing = true;

        CurrentGems.text = GameData.GemsToSpend+"";
        StartCoroutine(AnimatedShow());
    }

    IEnumerator AnimatedShow()
    {
        // m_Animating blocks BackButtonOnClick until the 0.3 s scale-in from quarter size has
        // finished.
        m_Animating = true;

        ScaleParent.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
        var scaleTween = TweenScale.Begin(ScaleParent, 0.3f, Vector3.one);
        scaleTween.method = UITweener.Method.EaseInOut;

        yield return new WaitForSeconds(0.3f);

        // Only the countdown for an already revived player ends the prompt when it runs out;
        // JustCountdownClock simply stops.
        if(PlayerData.Revived)
        {
            StartCoroutine(CountdownMenu());
        }
        else
        {
            StartCoroutine(JustCountdownClock());
        }
        
        m_Animating = false;
    }

    /// <summary>
    /// Advances only while not paused and while the not-enough-gems panel is closed. fill runs from
    /// 1.01 at 0 s to 0.51 at 1.5 s and 0.01 at 3 s, and it drives both the shader cutoff and the
    /// hand angle fill*360-90, which is 273.6° at the start and 93.6° halfway.
    /// </summary>
    IEnumerator JustCountdownClock()
    {
        timeInCountdown = 0.0f;

        while (timeInCountdown < TIME_ALLOWED)
        {
            if (!m_Paused && !NMenuManager.Manager.m_MenuNotEnoughGems.IsPanelShowing())
            {
                timeInCountdown += Time.deltaTime;
                float fill = 1.01f - (timeInCountdown / TIME_ALLOWED);

                CountdownTimerSpriteMat.SetFloat("_Cutoff", fill);
                CountdownHand.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, (fill * 360.0f) - 90.0f));
                ScaleParent.SetActive(true);
            }

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Also holds while a message box is open. During either interruption it stops the timer sound
    /// and hides the dial, then restarts the sound on the next running frame if the panel is
    /// showing and audio is allowed. When the time runs out while m_Showing is set, it takes the
    /// back path to the death menu.
    /// </summary>
    IEnumerator CountdownMenu()
    {
        timeInCountdown = 0.0f;
        bool stoppedSound = false;

        while (timeInCountdown < TIME_ALLOWED)
        {
            if (!m_Paused &&
            !NMenuManager.Manager.m_MenuNotEnoughGems.IsPanelShowing() &&
            !AVMsgBox.IsShowingDialog())
            {
                if(stoppedSound && IsPanelShowing() && canPlayAudio)
                {
                    GameAudioController.PlayGameOverTimer();
                    stoppedSound = false;
                }

                timeInCountdown += Time.deltaTime;
                float fill = 1.01f - (timeInCountdown / TIME_ALLOWED);

                CountdownTimerSpriteMat.SetFloat("_Cutoff", fill);
                CountdownHand.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, (fill * 360.0f) - 90.0f));
                ScaleParent.SetActive(true);
            }
            else if(NMenuManager.Manager.m_MenuNotEnoughGems.IsPanelShowing() || AVMsgBox.IsShowingDialog())
            {
                GameAudioController.StopGameOverTimer();
                stoppedSound = true;
                ScaleParent.SetActive(false);
            }

            yield return new WaitForEndOfFrame();
        }

        if (m_Showing)
        {
            BackButtonOnClick();
        }
    }

    /// <summary>
    /// No tween runs: the whole body, finishAction included, executes inside the StartCoroutine
    /// call, so m_Animating is set and cleared in the same frame.
    /// </summary>
    IEnumerator AnimatedHide(System.Action finishAction)
    {
        canPlayAudio = false;
        GameAudioController.StopGameOverTimer();
        m_Animating = true;

        finishAction();
        m_Animating = false;
        yield break;
    }

    void BackButtonOnClick()
    {
        if (m_Animating)
        {
            return;
        }

        // Stops the countdowns and any pending revive wait before hiding, so none of them can
        // revive the player or time out afterwards.
        StopAllCoroutines();
        m_Showing = false;
        GameAudioController.PlayMenuBack();
        StartCoroutine(
            AnimatedHide(() =>
            {
                NMenuManager.Manager.PopMenu();
                m_GamePlayer.SendToDeathMenu();
            })
            );
    }
    
    public override void OnBackButtonPressed()
    {
        BackButtonOnClick();
    }

    private void VideoWatched(string zone)
    {
        // Only videos whose zone starts with the resurrection prefix set WatchingVid.
        if(zone.StartsWith(GameConstants.VideoStringRessurection))
        {
            GameData.WatchingVid = true;
        }
    }

    IEnumerator ResumeGame()
    {
        // Defers the resume by one frame before handing it to the menu manager.
        yield return new WaitForEndOfFrame();
        NMenuManager.Manager.ResumeGame();
    }
}
