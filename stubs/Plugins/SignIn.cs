// Stand-in for the sign-in (Google Play, Game Center) and store-page (rate me, ratings/e-mail)
// plug-ins: a local player signs in at once; achievements are logged and kept.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AVGooglePlayInterface : AVPlugin<AVGooglePlayInterface>
{
    bool signedIn, hasSignedIn;
    Action<bool> response;

    /// <summary>Stand-in only: the achievement ids reported, in order.</summary>
    public List<string> Reported = new List<string>();

    public static event Action<bool> gpResponse
    {
        add { Instance.response += value; }
        remove { Instance.response -= value; }
    }

    public static bool IsSignedIn()
    {
        return Instance.signedIn;
    }

    public static bool HasSignedIn()
    {
        return Instance.hasSignedIn;
    }

    public static void SignIn()
    {
        Instance.signedIn = Instance.hasSignedIn = true;
        Debug.Log("Google Play: signed in");
        if (Instance.response != null) Instance.response(true);
    }

    public static void SignOut()
    {
        Instance.signedIn = false;
        Debug.Log("Google Play: signed out");
    }

    public static void ShowAchievements()
    {
        Debug.Log("Google Play: achievements shown");
    }

    public static void UnlockAchievement(string id)
    {
        Instance.Reported.Add(id);
        Debug.Log("Google Play: achievement " + id + " unlocked");
    }

    public static void IncrementAchievement(string id, int steps)
    {
        Instance.Reported.Add(id);
        Debug.Log("Google Play: achievement " + id + " +" + steps);
    }
}

public static class AVGameCenterUnity
{
    public static bool IsSignedIn()
    {
        return false;
    }

    public static bool HasSignedIn()
    {
        return false;
    }
}

public static class AVRateMe
{
    /// <summary>Stand-in only: the rate-me popup was shown.</summary>
    public static bool Shown;

    public static void ShowRateMePopup(Action callback)
    {
        Shown = true;
        Debug.Log("Rate me popup shown");
    }
}

public class AVRatingsManager
{
    public static AVRatingsManager Manager = new AVRatingsManager();

    public string GetVersion()
    {
        return GameConstants.VersionNumber;
    }

    public void OpenEmail(string to, string subject, string body)
    {
        Application.OpenURL("mailto:" + to + "?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(body));
    }
}
