/*
 * Coordinates saving and loading through encrypted prefs: other components subscribe to Save and
 * Load, this singleton raises them, then flushes the prefs to storage. On first launch it only
 * records a FirstTime flag, and later launches raise Load. Saving also shows a dialogue, and the
 * save button may show an interstitial ad when NoAds is not set.
 */
using AntiCheat = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs;
using UnityEngine;

[System.Serializable]
public class SaveMgr : Singleton<SaveMgr>
{
    public event System.Action Save;
    public event System.Action Load;
    
    public bool getCall;
    public DialogueMgr dialogueMgr;
    private Dialogue dialogue;
    /// <summary>
    /// Zero means no FirstTime key was stored, which is treated as the first launch.
    /// </summary>
    private int firstTime;

    private Percent.Event.PercentTracker tracker;
    
    private void Awake() {
        // The text is fetched once here, so Saving reuses this one dialogue in the language active
        // at Awake.
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("저장할 때"));
        tracker = gameObject.AddComponent<Percent.Event.PercentTracker>();
    }
    
    private void Start() {
        firstTime = AntiCheat.GetInt("FirstTime", 0);
        if (firstTime == 0) {
            AntiCheat.SetInt("FirstTime", 1);
        } else {
            // Load is raised without a null check, so at least one handler must subscribe before
            // Start runs.
            Load();
        }
    }
    
    public void Saving()
    {
        Save();
        // The second argument is true while the game is paused, when Time.timeScale is zero.
        dialogueMgr.StartDialogue(dialogue, Time.timeScale == 0);
        AntiCheat.Save();
    }
    
    public void NonDialogueSave() {
        Save();
        AntiCheat.Save();
    }
    
    public void Loading()
    {
        Load();
    }
    
    public void Init()
    {
        bool potion = AntiCheat.GetBool("Potion", false);
        bool talisman = AntiCheat.GetBool("Talisman", false);
        bool noAds = AntiCheat.GetBool("NoAds", false);
        string country = AntiCheat.GetString("Country", "Null");
        bool mute = AntiCheat.GetBool("Mute", false);
        
        // Clears all progress but writes back the purchase and setting values read above. Country
        // becomes the text "Null" when it was never set.
        AntiCheat.DeleteAll();

        AntiCheat.SetBool("NoAds", noAds);
        AntiCheat.SetBool("Talisman", talisman);
        AntiCheat.SetBool("Potion", potion);
        AntiCheat.SetBool("Mute", mute);
        AntiCheat.SetString("Country", country);
        AntiCheat.Save();
    }

    public void TestInit()
    {
        AntiCheat.DeleteAll();
        AntiCheat.Save();
    }
    
    /// <summary>
    /// Saves at once. If the interstitial then reports success, it records the ad view and saves a
    /// second time.
    /// </summary>
    public void SaveButtonClick() {
        RewardComplete();
        
        if (!AntiCheat.GetBool("NoAds", false)) {
            if (!Singleton<MopubCommunicator>.Instance.hasInsterstital()) {
                Singleton<MopubCommunicator>.Instance.loadInterstitial();
            }
            Singleton<MopubCommunicator>.Instance.showInterstitial(delegate (bool _result) {
                if (_result) {
                    tracker.triggerSeeAdsInterstitial();
                    GAManager.Instance.analytics.LogEvent("광고", "전면", "저장", 1);
                    RewardComplete();
                }
            });
        }
    }

    public void RewardComplete()
    {
        Saving();
    }
}
