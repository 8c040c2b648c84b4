// Stand-in for the ad plug-ins (banner/interstitial, rewarded video, house ads): no network,
// videos play at once and are reported watched.
using System;
using UnityEngine;

public class AVAdMobManager : AVPlugin<AVAdMobManager>
{
    public static AVAdMobManager m_Instance { get { return Instance; } }

    /// <summary>Stand-in only: how many interstitials were shown.</summary>
    public int InterstitialsShown;

    public void CreateAdMobInterstitials()
    {
        Debug.Log("AdMob: interstitials created");
    }

    /// <summary>No banner is drawn here.</summary>
    public void ShowBanner()
    {
    }

    public void HideBanner()
    {
    }

    public void ShowAbMobIntersitial()
    {
        InterstitialsShown++;
        Debug.Log("AdMob: interstitial shown");
    }

    public void ShowAbMobIntersitial2()
    {
        ShowAbMobIntersitial();
    }
}

public enum ColonyAdType
{
    FreeResources = AVAppConstants.AdColonyMainMenuGem
}

public class AVAdColonyManager : AVPlugin<AVAdColonyManager>
{
    public event Action<string> OnVideoWatched;

    public bool VideoAvailable(int zone)
    {
        return true;
    }

    public void AttemptShowVideo(int zone)
    {
        ShowVideo(zone);
    }

    public void AttemptShowVideo(ColonyAdType type)
    {
        ShowVideo((int)type);
    }

    public void ShowVideo(int zone)
    {
        string zoneId = AVAppConstants.AndroidAdColonyZones[zone];
        Debug.Log("AdColony: video watched in zone " + zoneId);
        if (OnVideoWatched != null) OnVideoWatched(zoneId);
    }
}

public class AVUnityAdsManager : AVPlugin<AVUnityAdsManager>
{
    public event Action<string> OnVideoWatched;
}

public class AVHouseAdManager : AVPlugin<AVHouseAdManager>
{
    public void GetXMLFromServer(bool force)
    {
        Debug.Log("House ads: no server, none fetched");
    }
}

public class AVAdRenderer : MonoBehaviour
{
    public void Click()
    {
        Application.OpenURL(AVAppConstants.AndroidHouseAdLink);
    }
}
