/*
 * Waits in real time for the length of the assigned animation clip. Then, unless the NoAds flag is
 * saved, it requests an interstitial ad; finally it resets timeScale to 1 and opens the main
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GhostScene : MonoBehaviour
{
    public AnimationClip animationClip;
    float delayTime;

    IEnumerator Start()
    {
        delayTime = animationClip.length;
        yield return new WaitForSecondsRealtime(delayTime);

        if (ObscuredPrefs.GetBool("NoAds") == false)
        {
            MopubCommunicator.Instance.showInterstitial((_result) =>
            {
                // Tracking and the analytics event are sent only when the ad reports a true
                // result.
                if (_result)
                {
                    Percent.Event.PercentTracker tracker = gameObject.AddComponent<Percent.Event.PercentTracker>();
                    tracker.triggerSeeAdsInterstitial();
                    GAManager.Instance.analytics.LogEvent("광고", "전면", "죽음", 1L);
                }
            });
        }

        Time.timeScale = 1;
        SceneMgr.Instance.MainSceneOpen();                
    }
}
