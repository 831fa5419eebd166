// Stand-in for the MoPub ads SDK: the game's MopubCommunicator wrapper and MoPubManager's
// rewarded-video events. It is not the real SDK: there is no network and no ad is shown. Loading
// just makes one ad available, a shown ad is used up, and no purchase is ever set.
using System;
using UnityEngine;

public class MopubCommunicator : MonoBehaviour
{
    private const string AdUnitId = "stand-in";

    private static MopubCommunicator instance;

    /// <summary>
    /// The same object that Singleton&lt;MopubCommunicator&gt;.Instance finds; made when none exists.
    /// </summary>
    public static MopubCommunicator Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MopubCommunicator>();
            }
            if (instance == null)
            {
                instance = new GameObject("MopubCommunicator").AddComponent<MopubCommunicator>();
            }
            return instance;
        }
    }

    private bool interstitialLoaded;
    private bool videoLoaded;

    public void loadInterstitial()
    {
        interstitialLoaded = true;
        Debug.Log("MopubCommunicator (stand-in): interstitial loaded");
    }

    public bool hasInsterstital()
    {
        return interstitialLoaded;
    }

    /// <summary>
    /// Calls back true when a loaded interstitial was shown (and uses it up), false otherwise.
    /// </summary>
    public void showInterstitial(Action<bool> callback)
    {
        bool shown = interstitialLoaded;
        interstitialLoaded = false;
        Debug.Log("MopubCommunicator (stand-in): interstitial " + (shown ? "shown" : "not loaded"));
        if (callback != null)
        {
            callback(shown);
        }
    }

    public void loadVideo()
    {
        videoLoaded = true;
        Debug.Log("MopubCommunicator (stand-in): rewarded video loaded");
    }

    public bool hasVideo()
    {
        return videoLoaded;
    }

    /// <summary>
    /// A loaded video plays at once (and is used up): the reward callback runs, then the video
    /// closes. Without one, OnRewardedVideoFailedToPlayEvent is raised and there is no callback.
    /// </summary>
    public void showVideo(Action callback)
    {
        if (!videoLoaded)
        {
            Debug.Log("MopubCommunicator (stand-in): no rewarded video loaded");
            MoPubManager.RaiseRewardedVideoFailedToPlay(AdUnitId, "No video loaded");
            return;
        }

        videoLoaded = false;
        Debug.Log("MopubCommunicator (stand-in): rewarded video played");
        if (callback != null)
        {
            callback();
        }
        MoPubManager.RaiseRewardedVideoClosed(AdUnitId);
    }
}

/// <summary>
/// MoPub's rewarded-video events (ad unit id, and an error message where there is one).
/// </summary>
public static class MoPubManager
{
    public static event Action<string, string> OnRewardedVideoFailedEvent;
    public static event Action<string> OnRewardedVideoExpiredEvent;
    public static event Action<string, string> OnRewardedVideoFailedToPlayEvent;
    public static event Action<string> OnRewardedVideoClosedEvent;

    internal static void RaiseRewardedVideoFailedToPlay(string adUnitId, string error)
    {
        if (OnRewardedVideoFailedToPlayEvent != null)
        {
            OnRewardedVideoFailedToPlayEvent(adUnitId, error);
        }
    }

    internal static void RaiseRewardedVideoClosed(string adUnitId)
    {
        if (OnRewardedVideoClosedEvent != null)
        {
            OnRewardedVideoClosedEvent(adUnitId);
        }
    }
}
