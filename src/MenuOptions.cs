/*
 * Runs the options screen: sound toggle, sign-in and sign-out for Google Play games services,
 * privacy and contact links, and the version label. Start caches the panels' layout positions and
 * hooks up every handler, so it must run before the first Show. Show syncs the toggle and sign-in
 * buttons with the current state, places the holder off to the side, and slides it back into its
 * cached position. Closing slides it out again and only pops the menu after the tween ends.
 * Sign-in finishes asynchronously through the gpResponse callback, which swaps the buttons and
 * reports achievement progress.
 */
using UnityEngine;
using System.Collections;
using System;

public class MenuOptions : IMenu
{
    public GameObject Title;
    public GameObject Sound;
    public GameObject GooglePlay;
    public GameObject GooglePlayLogoutObject;
    public GameObject Contact;
    public GameObject PrivacyPolicy;
    public GameObject VersionNumber;
    public GameObject Holder;
    public GameObject GameCenterLogin;
    public GameObject GameCenterLogout;
    public tk2dUIItem GooglePlayLoginButton;
    public tk2dUIItem GooglePlayLogoutButton;

    Vector3 OrigHolderPos;
    Vector3 OrigTitlePos;
    Vector3 OrigSoundPos;
    Vector3 OrigGooglePlayPos;
    Vector3 OrifFacebookPos;
    Vector3 OrigContactPos;
    Vector3 OrigPrivacyPos;
    Vector3 OrigVersionPos;

    private bool        m_Animating        = false;

    /// <summary>
    /// Added to the holder's resting position to put it just off to the side; a shift of 3 units
    /// along x.
    /// </summary>
    private Vector3     OffscreenStartPos   = new Vector3(3.0f, 0.0f, 0.0f);

    public tk2dUIItem           CloseButton                = null;
    public tk2dUIToggleButton   SoundToggle        = null;
    public tk2dUIItem PrivacyPolicyUI;
    public tk2dUIItem ContactUI;
    public tk2dTextMesh VersionNumberText;

    void Start()
    {

        OrigHolderPos = Holder.transform.localPosition;
        OrigTitlePos = Title.transform.localPosition;
        OrigSoundPos = Sound.transform.localPosition;
        OrigGooglePlayPos = GooglePlay.transform.localPosition;
        OrigPrivacyPos = PrivacyPolicy.transform.localPosition;
        OrigVersionPos = VersionNumber.transform.localPosition;
        OrigContactPos = Contact.transform.localPosition;



        // Starts the main camera's audio at the saved music volume.
        Camera.main.audio.volume = PlayerData.Music;

        CloseButton.OnClick += CloseButtonOnClick;
        SoundToggle.OnToggle += Sound_OnToggle;
        PrivacyPolicyUI.OnClick += PrivacyOnClick;
        ContactUI.OnClick += ContactOnClick;
        GooglePlayLoginButton.OnClick += GooglePlayOnClick;
        // Login and logout share one handler, which decides what to do from the current sign-in
        // state.
        GooglePlayLogoutButton.OnClick += GooglePlayOnClick;
        
        // Sign-in results come back through this callback instead of from SignIn itself.
        AVGooglePlayInterface.gpResponse+= GooglePlayLogin;
        // If the version lookup throws, the label is left blank instead of the error escaping
        // Start.
        try
        {
            VersionNumberText.text = "v: " + AVRatingsManager.Manager.GetVersion();
        }
        catch(Exception E)
        {
            VersionNumberText.text = string.Empty;
        }
    }
    
    public override void Show()
    {
        base.Show ();

        // The toggle shows "on" when music is not muted, so it reflects mute changes made
        // elsewhere.
        if(AudioManager.MusicMuted)
        {
            SoundToggle.IsOn = false;
        }
        else
        {
            SoundToggle.IsOn = true;
        }


        // Moves the holder off to the side first so AnimatedShow can slide it back into place.
        Holder.transform.localPosition = OrigHolderPos + OffscreenStartPos;

        // Only one of the login and logout objects is visible, chosen from the current sign-in
        // state.
        if(AVGooglePlayInterface.IsSignedIn())
        {
            GooglePlay.SetActive(false);
            GooglePlayLogoutObject.SetActive(true);
        }
        else
        {
            GooglePlay.SetActive(true);
            GooglePlayLogoutObject.SetActive(false);
        }

        StartCoroutine( AnimatedShow() );
        try
        {
            VersionNumberText.text = "v: " + AVRatingsManager.Manager.GetVersion();
        }
        catch(Exception E)
        {
            VersionNumberText.text = string.Empty;
        }
    }

    public override void StartCameraTransition()
    {
        csGranRun.Instance.ApplyCameraTransform(CutsceneCameraTransform.AGR2_OPTIONS);
    }

    IEnumerator AnimatedShow()
    {
        m_Animating = true;
        
        AVUtility.TweenPositionEaseInOut(Holder, TWEEN_POSITION_TIME, OrigHolderPos);

        // m_Animating stays true until the tween time has passed, which blocks close clicks during
        // the slide.
        yield return new WaitForSeconds(TWEEN_POSITION_TIME);

        m_Animating = false;
    }
    
    IEnumerator AnimatedHide(System.Action finishAction)
    {
        m_Animating = true;

        
        AVUtility.TweenPositionEaseInOut(Holder, TWEEN_POSITION_TIME, OrigHolderPos + OffscreenStartPos );

        yield return new WaitForSeconds(TWEEN_POSITION_TIME);

        // The finish action runs only after the slide-out, so the menu is popped once it is
        // already off to the side.
        finishAction();

        m_Animating = false;
    }
    void CloseButtonOnClick()
    {
        // Clicks during a show or hide animation are ignored, so a second hide cannot start or the
        // menu pop twice.
        if(!m_Animating)
        {
            GameAudioController.PlayMenuBack();
        
            StartCoroutine( AnimatedHide(() =>
            {
                NMenuManager.Manager.PopMenu();

            }));
        }
    }
    
    public override void OnBackButtonPressed()
    {
        CloseButtonOnClick();
    }

    public void OnMusicSliderChanged(object val)
    {
        Camera.main.audio.volume = (float)val;
    }

    void Sound_OnToggle(tk2dUIToggleButton obj)
    {
        // Sound effects, music and obstacle sounds are muted or unmuted together from one toggle.
        if(obj.IsOn)
        {
            AudioManager.Manager.MuteSFX(false);
            AudioManager.Manager.MuteMusic(false);
            csGranRun.Instance.MuteObstacles(false);
        }
        else
        {
            AudioManager.Manager.MuteSFX(true);
            AudioManager.Manager.MuteMusic(true);
            csGranRun.Instance.MuteObstacles(true);
        }
    }
    private void PrivacyOnClick()
    {
        Application.OpenURL("https://www.studio.example/privacy");
    }

    private void ContactOnClick()
    {
        // Leading blank lines leave room for the user's message above the device details.
        string emailBody = "\n\n\n\n\n\n\n" + "name" + SystemInfo.deviceName + 
                            "\nmodel:" + SystemInfo.deviceModel + 
                            "\nOS: " + SystemInfo.operatingSystem + 
                            "\nMemory: " + SystemInfo.systemMemorySize + 
                            "\nType: " + SystemInfo.deviceType;
        AVRatingsManager.Manager.OpenEmail("support@studio.example", "Sausage Run " + AVRatingsManager.Manager.GetVersion(), emailBody);
    }



    private void GooglePlayOnClick()
    {
        if(AVGooglePlayInterface.IsSignedIn())
        {
            // Sign-out swaps the buttons at once, while sign-in waits for the GooglePlayLogin
            // callback to do it.
            AVGooglePlayInterface.SignOut();
            GooglePlay.SetActive(true);
            GooglePlayLogoutObject.SetActive(false);
        }
        else
        {
            AVGooglePlayInterface.SignIn();
        }
    }

    private void GooglePlayLogin(bool response)
    {
        // A failed sign-in changes nothing, so the login button stays visible.
        if(response == true)
        {
            GooglePlay.SetActive(false);
            GooglePlayLogoutObject.SetActive(true);
			
			// The first successful sign-in sends the full achievement progress and sets SentToPlay
			// so it is sent only once; later sign-ins just check completion on the server.
			if(Achievements.SentToPlay == false)
			{
				Achievements.SentToPlay = true;
				Achievements.AddProgressForGooglePlayAndGameCenter();
			}
			else
			{
				Achievements.MakeSureCompleteOnServer();
			}
        }
    }
}
