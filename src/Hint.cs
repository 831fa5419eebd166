/*
 * Controls a paged hint panel that stays locked behind a rewarded video until the video is watched
 * once per scene, unless the NoAds flag is set. The watched state is stored in obscured prefs
 * under the name of the second loaded scene. Clicking the hint button either toggles the panel or
 * opens the ad prompt. Accepting plays the video with audio muted, and its callback saves the flag
 * and opens the panel. The left and right buttons page through hintSprites.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class Hint : MonoBehaviour
{
    /// <summary>
    /// Static, so the rewarded video handlers below are attached once for the whole run rather than
    /// once per Hint instance.
    /// </summary>
    static bool isAdsCheck = false;

    string sceneName;
    public bool isShowAd;
    bool isClickFirst = true;
    public Sprite[] hintSprites;
    public Image hintImage;
    public Animator hintAnimator;
    public Animator showAdPannelAnimator;
    public Text pageText;
    int pageCnt;

    Percent.Event.PercentTracker tracker;

    private void Awake()
    {
        // pageCnt starts at 0, so this shows 1 over the sprite count, for example 1/3.
        pageText.text = (pageCnt + 1).ToString() + "/" + hintSprites.Length.ToString();

        // The hint key is taken from the scene at index 1, and only when more than one scene is
        // loaded.
        if (SceneManager.GetAllScenes().Length > 1)
        {
            sceneName = SceneManager.GetAllScenes()[1].name;
        }

        isShowAd = ObscuredPrefs.GetBool(sceneName);
        
        hintImage.sprite = hintSprites[0];
        hintImage.preserveAspect = true;

        tracker = gameObject.AddComponent<Percent.Event.PercentTracker>();

        if(isAdsCheck == false)
        {
            isAdsCheck = true;

            // These handlers restore full volume after a failed, expired or closed video, because
            // ShowAdButtonClick mutes all audio before playing; a saved Mute setting keeps the
            // volume at zero.
            MoPubManager.OnRewardedVideoFailedEvent += (_, _1) =>
            {
                if (ObscuredPrefs.GetBool("Mute") == false)
                {
                    AudioListener.volume = 1;
                }
            };

            MoPubManager.OnRewardedVideoExpiredEvent += (_) =>
            {
                if (ObscuredPrefs.GetBool("Mute") == false)
                {
                    AudioListener.volume = 1;
                }
            };


            MoPubManager.OnRewardedVideoFailedToPlayEvent += (_, _1) =>
            {
                if (ObscuredPrefs.GetBool("Mute") == false)
                {
                    AudioListener.volume = 1;
                }
            };

            MoPubManager.OnRewardedVideoClosedEvent += (_) =>
            {
                if (ObscuredPrefs.GetBool("Mute") == false)
                {
                    AudioListener.volume = 1;
                }
            };


            MoPubManager.OnRewardedVideoFailedToPlayEvent += (_, _1) =>
            {
                if (ObscuredPrefs.GetBool("Mute") == false)
                {
                    AudioListener.volume = 1;
                }
            };

        }       
    }

    public void HintButtonClick()
    {
        if (isShowAd || ObscuredPrefs.GetBool("NoAds"))
        {
            // isClickFirst alternates, so successive clicks send the Open and Close triggers in
            // turn.
            if (isClickFirst)
            {
                isClickFirst = false;
                hintAnimator.SetTrigger("Open");
            }
            else
            {
                isClickFirst = true;
                hintAnimator.SetTrigger("Close");
            }
        }
        else
        {
            showAdPannelAnimator.SetBool("OpenClose", true);
        }
    }

    // 광고 수락
    public void ShowAdButtonClick()
    {
        if (!MopubCommunicator.Instance.hasVideo())
        {
            MopubCommunicator.Instance.loadVideo();
        }

        // Muted before the video starts; the success callback and the video handlers restore it.
        AudioListener.volume = 0;

        MopubCommunicator.Instance.showVideo(() =>
        {
            tracker.triggerSeeAdsInterstitial();
            GAManager.Instance.analytics.LogEvent("광고", "보상", "힌트", 1L);
            showAdPannelAnimator.SetBool("OpenClose", false);
            ShowAdButtonCallback();
        });        
    }

    public void ShowAdButtonCallback()
    {
        if (ObscuredPrefs.GetBool("Mute") == false)
        {
            AudioListener.volume = 1;
        }

        isShowAd = true;
        ObscuredPrefs.SetBool(sceneName, isShowAd);
        // With isShowAd now true, this call takes the toggle branch and, on a first click, opens
        // the panel.
        HintButtonClick();
    }

    // 광고 거부
    public void adDenyButtonClick()
    {
        isShowAd = false;
        showAdPannelAnimator.SetBool("OpenClose", false);
    }

    public void LeftButtonClick()
    {
        // Clamped at the first page, so a click there changes nothing.
        if (pageCnt <= 0)
        {
            pageCnt = 0;
            return;
        }

        pageCnt--;
        pageText.text = (pageCnt + 1).ToString() + "/" + hintSprites.Length.ToString();
        hintImage.sprite = hintSprites[pageCnt];
    }

    public void RightButtonClick()
    {
        // Clamped at the last index, so with three sprites pageCnt stops at 2 and the text at 3/3.
        if (pageCnt >= hintSprites.Length - 1)
        {
            pageCnt = hintSprites.Length - 1;
            return;
        }

        pageCnt++;
        pageText.text = (pageCnt + 1).ToString() + "/" + hintSprites.Length.ToString();
        hintImage.sprite = hintSprites[pageCnt];
    }
}
