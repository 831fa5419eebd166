/*
 * Tests the main-scene game logic: saving and loading, pickups, locks, doors, mixing, the
 * inventory, dialogue queueing, language, audio, hints, level loading, ghost scenes and locale
 * text. Each test builds a scene through Map or Things. It then drives the scene by moving the
 * player onto objects with Touch, or by calling button handlers directly. Finally it checks bag
 * contents, flags, animator bools and the text on screen. The save tests call EngineHost.Restart
 * between two builds, so anything the second build shows can only have come from what the first
 * one saved.
 */
using System.Globalization;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CoreTests : GameTest
{
    /// <summary>
    /// Set only by Things. After a Restart and a second Things they point at the rebuilt objects,
    /// which is what the save tests inspect.
    /// </summary>
    GettableObj candle;
    LockableObj gate;
    Locker locker;
    GameObj candleItem, gateKey, lockerKey, doll;

    // The main scene: the shared objects, what CloseUpSceneMgr's load touches, and a camera that follows.
    void Map(System.Action extra = null) => Scene(() =>
    {
        // The camera follower lets the door test check where the camera settles after the player
        // is moved.
        cam.gameObject.AddComponent<CameraMove>();
        closeUp.doorCloseUp = Add<DoorCloseUp>("CodeDoor");
        closeUp.baldDollHair = Obj("DollHair");
        closeUp.projectorLight = Obj("ProjectorLight");
        closeUp.projectorObject = Obj("ProjectorObject");
        // extra runs last inside the same build, so it can read or replace anything set above.
        extra?.Invoke();
    });

    /// <summary>
    /// Builds a named box at (x, 0) with the component, an AudioSource and a default clip named
    /// after it. The objects get x values 0, 5, 10, 15 and 20, so each has its own spot to Touch.
    /// </summary>
    T At<T>(string name, float x) where T : GameObj
    {
        T o = Box(name, x, 0).AddComponent<T>();
        o.audioSource = o.gameObject.AddComponent<AudioSource>();
        o.DefaultClip = Clip(name + "Default");
        return o;
    }

    // Candle to pick up, a gate needing its key, a locker needing its key and holding a doll.
    void Things() => Map(() =>
    {
        // The items are made first because the objects below hold references to them.
        candleItem = Item("CandleItem"); gateKey = Item("GateKey"); lockerKey = Item("LockerKey"); doll = Item("Doll");
        candle = At<GettableObj>("Candle", 0);
        candle.gettableGameObj = candleItem;
        // disappear is what hides the candle after pickup, both at once and after a reload.
        candle.disappear = true;
        gate = At<LockableObj>("Gate", 5);
        gate.requiredKeys = new() { gateKey };
        // This line is what a touch shows while any required key is missing.
        gate.unlockDialogue = new Dialogue("", "locked");
        gate.LockClip = Clip("lock"); gate.LockOpenClip = Clip("open");
        locker = At<Locker>("Locker", 10);
        locker.requiredKeys = new() { lockerKey };
        locker.unlockDialogue = new Dialogue("", "locker locked");
        locker.lockerAudioSource = locker.gameObject.AddComponent<AudioSource>();
        locker.lockerAudioSource.clip = Clip("lockerOpen");
        locker.gameObject.AddComponent<Animator>();
        // Together with gettableItem, this makes the locker hand over the doll when it is
        // unlocked. After a save and reload the flag is false, so the doll is not given twice.
        locker.gettable = true;
        locker.gettableItem = doll;
    });

    /// <summary>
    /// Parks the player at (-50, -50) for a frame, then moves it onto the object for a frame. Every
    /// call is therefore a fresh arrival, so touching the same object twice in a row counts twice,
    /// as the paper and locker tests need.
    /// </summary>
    void Touch(Component o)
    {
        player.transform.position = new Vector3(-50, -50, 0);
        EngineHost.Frame();
        player.transform.position = o.transform.position;
        EngineHost.Frame();
    }

    static Dialogue Line(string s) => new Dialogue("", s);
    /// <summary>
    /// The dialogue tests poll this bool to see when a line has closed.
    /// </summary>
    bool Open => dialogue.openCloseAnim.GetBool("IsOpen");

    [Fact]
    public void SaveButtonSavesAllAndSecondStartLoadsIt()
    {
        // The first run builds the full state to save: the candle picked up, both keys used, the
        // locker's doll taken, the window flag set, and a set position, footstep key and
        // brightness.
        Things();
        Touch(candle);
        player.bag.AddItem(gateKey);
        player.bag.AddItem(lockerKey);
        Touch(gate);
        Touch(locker);
        closeUp.windowIsOpen = true;
        player.transform.position = new Vector3(3, 4, 0);
        player.audioKeyFoot = AudioKey.Foot_Grass;
        player.IsBright = false;
        // One save shows the save line, records an analytics event under its label and counts one
        // interstitial view on the tracker.
        saveMgr.SaveButtonClick();
        Assert.True(Shows(Text("저장할 때")));
        Assert.Contains(GAManager.Instance.analytics.events, e => e.label == "저장");
        Assert.Equal(1, saveMgr.GetComponent<Percent.Event.PercentTracker>().seeAdsInterstitialCount);

        // Restart stands in for a second launch. Things rebuilds fresh objects, and every check
        // below must be met by loading the save.
        EngineHost.Restart();
        Things();
        Assert.False(candle.gameObject.activeSelf);
        // The bag keeps pickup order: candle first, then doll. The keys are gone because they were
        // used, yet UsedItem still reports them.
        Assert.Equal(new[] { candleItem, doll }, player.bag.Belongings);
        Assert.True(player.bag.UsedItem(gateKey) && player.bag.UsedItem(lockerKey));
        Assert.False(gate.isLock);
        Assert.False(locker.isLock || locker.gettable);
        Assert.True(closeUp.windowIsOpen);
        Assert.Equal(new Vector3(3, 4, 0), player.transform.position);
        Assert.Equal(AudioKey.Foot_Grass, player.audioKeyFoot);
        Assert.False(player.IsBright);
    }

    [Fact]
    public void SaveWithNoAdsAsksNoAd()
    {
        // With the NoAds purchase set, a save still shows its line but sends no event and leaves
        // no interstitial loaded.
        ObscuredPrefs.SetBool("NoAds", true);
        Map();
        saveMgr.SaveButtonClick();
        Assert.True(Shows(Text("저장할 때")));
        Assert.Empty(GAManager.Instance.analytics.events);
        Assert.False(MopubCommunicator.Instance.hasInsterstital());
    }

    [Fact]
    public void SecondStartBeforeAnySaveKeepsTheScene()
    {
        // The first run saves nothing, so the second build must come up exactly as built.
        Things();
        EngineHost.Restart();
        Things();
        Assert.True(candle.gameObject.activeSelf && gate.isLock && locker.isLock && locker.gettable);
        Assert.Equal(new Vector3(-50, -50, 0), player.transform.position);
        Assert.Empty(player.bag.Belongings);
        // With no saved key the locker only repeats its locked line and hands out nothing.
        Touch(locker);
        Assert.True(Shows("locker locked"));
        Assert.Empty(player.bag.Belongings);
    }

    [Fact]
    public void InitKeepsPurchasesAndSettingsTestInitWipesAll()
    {
        Map();
        // These are the purchase and setting prefs that Init must keep.
        foreach (string k in new[] { "NoAds", "Talisman", "Potion", "Mute" }) ObscuredPrefs.SetBool(k, true);
        MultiLanguageSupporter.Instance.ChangeCountry(Country.English);
        // Init removes FirstTime, which marks progress, but keeps purchases, Mute and the chosen
        // language, so the intro line stays English. TestInit removes all of these, Country
        // included, so the same id reads in Korean again.
        saveMgr.Init();
        Assert.False(ObscuredPrefs.HasKey("FirstTime"));
        Assert.True(new[] { "NoAds", "Talisman", "Potion", "Mute" }.All(k => ObscuredPrefs.GetBool(k)));
        Assert.Equal("Ugh... where am I?", Text("인트로,눈 뜨면서"));
        saveMgr.TestInit();
        Assert.DoesNotContain(new[] { "NoAds", "Talisman", "Potion", "Mute", "Country" }, ObscuredPrefs.HasKey);
        Assert.Equal("으... 여기가 어디지?", Text("인트로,눈 뜨면서"));
    }

    [Fact]
    public void TouchPicksUpItems()
    {
        GettableObj paper = null, coin = null;
        GameObj paperItem = null;
        Things();
        // Build adds objects to the scene that is already running, after Things.
        EngineHost.Build(() =>
        {
            coin = At<GettableObj>("Coin", 20);
            coin.gettableGameObj = Item("CoinItem");
            coin.disappear = true;
            paperItem = Item("PaperItem");
            paper = At<GettableObj>("Paper", 15);
            paper.gettableGameObj = paperItem;
            paper.dialogues = new[] { Line("line zero"), Line("line one") };
            paper.changeImage = true;
            paper.spriteRenderer = paper.gameObject.AddComponent<SpriteRenderer>();
            paper.image = new Sprite("torn");
        });
        Touch(candle);
        Assert.Contains(candleItem, player.bag.Belongings);
        Assert.False(candle.gameObject.activeSelf);
        Assert.True(Shows("CandleItem"));
        Touch(coin);
        Assert.True(Shows("CoinItem"));

        // The paper swaps its sprite and shows one dialogue per touch, in order. Its sound plays
        // on each touch, but its item enters the bag only once.
        Touch(paper);
        Assert.Equal("torn", paper.spriteRenderer.sprite.name);
        Assert.True(Shows("line zero"));
        Touch(paper);
        Assert.True(Shows("line one"));
        Assert.Equal(2, paper.audioSource.playCount);
        Assert.Single(player.bag.Belongings, paperItem);
    }

    [Fact]
    public void DoorOpensWithItsKeyAndMovesThePlayer()
    {
        Door door = null;
        GameObj key = null;
        Map(() =>
        {
            key = Item("DoorKey");
            door = Box("Door", 20, 0).AddComponent<Door>();
            door.requiredKeys = new() { key };
            // The door carries the arrival point (40, 15) and limit points spanning x 10 to 30 and
            // y 10 to 20.
            door.mapInfo = new MapInfo { playerPoint = Obj("Point").transform, limitPoints = new[] { Obj("Min").transform, Obj("Max").transform } };
            door.mapInfo.playerPoint.position = new Vector3(40, 15, 0);
            door.mapInfo.limitPoints[0].position = new Vector3(10, 10, 0);
            door.mapInfo.limitPoints[1].position = new Vector3(30, 20, 0);
        });
        // Without the key the door shows its locked line and stays locked.
        Touch(door);
        Assert.True(Shows(Text("문 잠겼을 때")));
        Assert.True(door.isLock);
        player.bag.AddItem(key);
        Touch(door);
        Assert.True(player.bag.UsedItem(key));
        Assert.True(ui.topPanelAnimator.GetBool("FadeInOut"));
        // The move waits for the fade, so the test allows up to one second for the player to reach
        // the arrival point.
        Assert.True(EngineHost.RunUntil(() => player.transform.position == new Vector3(40, 15, 0), 1));
        EngineHost.Frame();
        // The camera follows the player at (40, 15) but is held inside the limits: x is capped at
        // 30 and y 15 is already inside, giving (30, 15).
        Assert.Equal(new Vector2(30, 15), (Vector2)cam.transform.position);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LocksNeedAllTheirKeysAndLockerGivesOnce()
    {
        Things();
        GameObj other = Item("Other");
        // The gate now needs two keys, and holding only one must fail.
        gate.requiredKeys.Add(other);
        player.bag.AddItem(gateKey);
        Touch(gate);
        Assert.True(Shows("locked"));
        // The failed attempt plays the lock clip and keeps gateKey in the bag. The later success
        // plays the open clip and uses both keys, leaving the bag empty.
        Assert.Equal("lock", gate.audioSource.clip.name);
        Assert.True(gate.isLock && InBag(gateKey));
        player.bag.AddItem(other);
        Touch(gate);
        Assert.False(gate.isLock);
        Assert.Equal("open", gate.audioSource.clip.name);
        Assert.Empty(player.bag.Belongings);

        Touch(locker);
        Assert.True(locker.isLock);
        player.bag.AddItem(lockerKey);
        // Two touches after getting the key still give exactly one doll. The locker animator's
        // LockerOpen ends true, and its sound plays twice.
        Touch(locker);
        Touch(locker);
        Assert.Equal(new[] { doll }, player.bag.Belongings);
        Assert.True(locker.GetComponent<Animator>().GetBool("LockerOpen"));
        Assert.Equal(2, locker.lockerAudioSource.playCount);
    }

    [Fact]
    public void MixButtonMixesOnlyWithAllIngredients()
    {
        MixObjectMgr mixer = null;
        GameObj a = null, b = null, result = null;
        Map(() =>
        {
            a = Item("A"); b = Item("B"); result = Item("AB");
            mixer = Add<MixObjectMgr>("Mixer");
            mixer.mixItemList = new() { new Mix { mixItems = new[] { a, b }, resultItem = result } };
        });
        player.bag.AddItem(a);
        // With only A in the bag the recipe does not fire, and A stays.
        ui.MixButtonClick();
        Assert.Equal(new[] { a }, player.bag.Belongings);
        player.bag.AddItem(b);
        ui.MixButtonClick();
        // With both ingredients, A and B are used up, AB takes their place, its name is shown and
        // the recipe is removed from the list, so it cannot fire again.
        Assert.Equal(new[] { result }, player.bag.Belongings);
        Assert.True(player.bag.UsedItem(a) && player.bag.UsedItem(b));
        Assert.Empty(mixer.mixItemList);
        Assert.True(Shows("AB"));
    }

    [Fact]
    public void InventorySlotsFollowTheBagAndUseReachesTheCloseUp()
    {
        BaldDoll baldDoll = null;
        GameObj hair = null, pen = null;
        Map(() =>
        {
            hair = Item("Hair", MapName.ClassRoom_1_3, GameObjectName.Hair);
            pen = Item("Pen");
            baldDoll = Add<BaldDoll>("BaldDoll");
            baldDoll.cam = cam;
            baldDoll.dialogueMgr = dialogue;
            baldDoll.hair = Obj("Hair1");
            baldDoll.hair2 = Obj("Hair2");
            baldDoll.hair.SetActive(false);
        });
        player.bag.AddItem(hair);
        player.bag.AddItem(pen);
        // Four slots: one is shown per bag item, in order, and each shows its item's sprite.
        Assert.Equal(new[] { true, true, false, false }, slots.Select(s => s.gameObject.activeSelf));
        Assert.Equal("Pen", slots[1].GetComponent<Image>().sprite.name);
        // Using the hair on the close-up turns on the doll's hair. The slots then close up, so Pen
        // moves to slot 0 and slot 1 is hidden.
        Use(hair);
        Assert.True(baldDoll.hair.activeSelf);
        Assert.Equal(pen, slots[0].gameObj);
        Assert.Equal("Pen", slots[0].GetComponent<Image>().sprite.name);
        Assert.False(slots[1].gameObject.activeSelf);
    }

    [Fact]
    public void DialogueBoxTypesClosesCutsAndQueues()
    {
        Map();
        DialogueTrigger trigger = Add<DialogueTrigger>("Trigger");
        trigger.dialogue = new Dialogue("Me", "abcdef");
        trigger.TriggerDialogue();
        Assert.True(Open);
        Assert.Equal("Me", dialogue.nameText.text);
        // The box types the line out, so a partial "abc" appears before the full text.
        Assert.True(EngineHost.RunUntil(() => dialogue.DialogueText.text == "abc"));
        Assert.True(Shows("abcdef"));
        // A full line stays open for at least 0.9 s and closes within 0.2 s after that, clearing
        // the text.
        EngineHost.Run(0.9f);
        Assert.True(Open);
        Assert.True(EngineHost.RunUntil(() => !Open, 0.2f));
        Assert.Equal("", dialogue.DialogueText.text);

        ui.OpenDialogue(Line("first"));
        EngineHost.Run(0.3f);
        ui.OpenDialogue(Line("second"));
        bool first = false;
        Assert.True(EngineHost.RunUntil(() => (first |= dialogue.DialogueText.text == "first") || dialogue.DialogueText.text == "second"));
        Assert.False(first);

        // With time paused the line still runs and closes within 2 s. The second call during it is
        // dropped and never shows.
        Time.timeScale = 0;
        ui.OpenDialogue(Line("close"));
        ui.OpenDialogue(Line("other"));
        Assert.True(Shows("close"));
        Assert.True(EngineHost.RunUntil(() => !Open, 2));
        Assert.False(Shows("other", 1));

        Time.timeScale = 1;
        dialogue.StartDialogueArray(new[] { Line("one"), Line("two") });
        // A second array started while one is playing is dropped: "one" and "two" play, and
        // "three" never appears.
        dialogue.StartDialogueArray(new[] { Line("three") });
        Assert.True(Shows("one"));
        Assert.True(Shows("two"));
        Assert.False(Shows("three", 2));
    }

    [Fact]
    public void CloseUpLineShowsAfterOneWasCut()
    {
        Map();
        // The second argument marks a close-up line. A normal line still replaces it, and a later
        // close-up line shows once the box is free.
        dialogue.StartDialogue(Line("close"), true);
        dialogue.StartDialogue(Line("normal"));
        Assert.True(Shows("normal"));
        dialogue.StartDialogue(Line("cut"), true);
        Assert.True(Shows("cut"));
        Assert.True(EngineHost.RunUntil(() => !Open, 2));
        dialogue.StartDialogue(Line("again"), true);
        Assert.True(Shows("again"));

        dialogue.StartDialogueArray(new[] { Line("one"), Line("two") });
        // A single line cuts the playing array. After that, a new array must still be accepted.
        dialogue.StartDialogue(Line("shake"));
        Assert.True(EngineHost.RunUntil(() => !Open, 2));
        dialogue.StartDialogueArray(new[] { Line("three") });
        Assert.True(Shows("three"));
        Assert.True(EngineHost.RunUntil(() => !Open, 2));
        dialogue.StartDialogueArray(new[] { Line("a long line of the array") });
        // A close-up line cutting an array must also leave later arrays accepted.
        dialogue.StartDialogue(Line("close"), true);
        Assert.True(EngineHost.RunUntil(() => !Open, 2));
        dialogue.StartDialogueArray(new[] { Line("four") });
        Assert.True(Shows("four"));
    }

    [Fact]
    public void CountryButtonChangesLaterTexts()
    {
        ChangeText before = null, after = null;
        ChangeCountryButton english = null;
        Map(() =>
        {
            before = Add<ChangeText>("Before");
            before.text = before.gameObject.AddComponent<Text>();
            before.id = "인트로,눈 뜨면서";
            english = Add<ChangeCountryButton>("English");
            english.country = Country.English;
        });
        // ChangeText reads its id when built, so this text keeps Korean after the button press
        // while text built afterwards reads English.
        Assert.Equal("으... 여기가 어디지?", before.text.text);
        EngineHost.Press(english.gameObject);
        EngineHost.Build(() =>
        {
            after = Add<ChangeText>("After");
            after.text = after.gameObject.AddComponent<Text>();
            after.id = "인트로,눈 뜨면서";
        });
        Assert.Equal("Ugh... where am I?", after.text.text);
        Assert.Equal("으... 여기가 어디지?", before.text.text);
    }

    [Fact]
    public void PlayAudioPlaysByKeyAndIgnoresUnknown()
    {
        Map();
        audioMgr.PlayAudio(AudioName.Object, AudioKey.Next);
        // Index 1 is the source this test expects for AudioName.Object.
        AudioSource source = audioMgr.audiosArray[1].audioSource;
        Assert.Equal("Next", Playing(AudioName.Object));
        Assert.True(source.isPlaying);
        // Playing the same key again replays it and raises the count to 2.
        audioMgr.PlayAudio(AudioName.Object, AudioKey.Next);
        Assert.Equal(2, source.playCount);
        // The new table has no Next for Object and no entry for Effect. Both calls below must then
        // do nothing, leaving the clip and the count unchanged.
        audioMgr.audiosArray = new[] { new Audios { audioName = AudioName.Object, audioSource = source, audio = new[] { new Audio { key = AudioKey.Select, audioClip = Clip("Select") } } } };
        audioMgr.PlayAudio(AudioName.Object, AudioKey.Next);
        audioMgr.PlayAudio(AudioName.Effect, AudioKey.Select);
        Assert.Equal("Next", source.clip.name);
        Assert.Equal(2, source.playCount);
    }

    Hint hint;
    void BuildHint(string stage)
    {
        // The loaded scene's name is the stage the Hint acts on. The prefs below are checked by
        // the same name.
        SceneManager.LoadScene(stage, LoadSceneMode.Additive);
        EngineHost.Build(() =>
        {
            hint = Add<Hint>("Hint");
            hint.hintSprites = new[] { new Sprite("p1"), new Sprite("p2"), new Sprite("p3") };
            hint.hintImage = Add<Image>("HintImage");
            hint.hintAnimator = Add<Animator>("HintAnim");
            hint.showAdPannelAnimator = Add<Animator>("AdPanel");
            hint.pageText = Add<Text>("Page");
        });
    }

    [Fact]
    public void HintPagesAndRewardedVideoOpenIt()
    {
        BuildHint("Window");
        // Pages count from 1 of 3. Left on the first page stays put, right stops at the last page,
        // and the sprite follows the page.
        Assert.Equal("1/3", hint.pageText.text);
        hint.LeftButtonClick();
        Assert.Equal("1/3", hint.pageText.text);
        for (int i = 0; i < 3; i++) hint.RightButtonClick();
        Assert.Equal("3/3", hint.pageText.text);
        hint.LeftButtonClick();
        Assert.Equal("2/3", hint.pageText.text);
        Assert.Equal("p2", hint.hintImage.sprite.name);

        // The first hint press asks for a video through the ad panel, and the hint does not open
        // yet.
        hint.HintButtonClick();
        Assert.True(hint.showAdPannelAnimator.GetBool("OpenClose"));
        Assert.Empty(hint.hintAnimator.triggers);
        // Watching the video closes the panel, opens the hint and leaves the volume at 1. The next
        // hint press closes the hint.
        hint.ShowAdButtonClick();
        Assert.False(hint.showAdPannelAnimator.GetBool("OpenClose"));
        Assert.Equal(new[] { "Open" }, hint.hintAnimator.triggers);
        Assert.Equal(1, AudioListener.volume);
        hint.HintButtonClick();
        Assert.Equal(new[] { "Open", "Close" }, hint.hintAnimator.triggers);
        Object.Destroy(hint.gameObject);
        EngineHost.Frame();
        // After a rebuild in the same stage the hint opens at once, so the unlock outlives the
        // Hint object.
        BuildHint("Window");
        hint.HintButtonClick();
        Assert.Equal(new[] { "Open" }, hint.hintAnimator.triggers);
    }

    [Fact]
    public void HintWithoutVideoOpensAdPanelOnlyUntilNoAds()
    {
        // Setting the Window pref does not unlock the Sink stage.
        ObscuredPrefs.SetBool("Window", true);
        BuildHint("Sink");
        hint.HintButtonClick();
        Assert.True(hint.showAdPannelAnimator.GetBool("OpenClose"));
        // Denying the ad only closes the panel.
        hint.adDenyButtonClick();
        Assert.False(hint.showAdPannelAnimator.GetBool("OpenClose"));
        Assert.Empty(hint.hintAnimator.triggers);
        ObscuredPrefs.SetBool("Mute", true);
        // With Mute set, showing the ad leaves the listener volume at 0.
        hint.ShowAdButtonClick();
        Assert.Equal(0, AudioListener.volume);
        // With NoAds bought, a new stage's hint opens directly without the panel.
        ObscuredPrefs.SetBool("NoAds", true);
        BuildHint("Toilet");
        hint.HintButtonClick();
        Assert.Equal(new[] { "Open" }, hint.hintAnimator.triggers);
    }

    [Fact]
    public void LevelLoaderLoadsAsyncAndLogsProgress()
    {
        LevelLoader loader = Add<LevelLoader>("Loader");
        // Nothing loads during the call itself. The load finishes within a second and logs
        // progress 0, 1/3 and 2/3 on the way.
        loader.LoadLevel(3);
        Assert.Empty(EngineHost.sceneLog);
        Assert.True(EngineHost.RunUntil(() => EngineHost.sceneLog.Count > 0, 1));
        // This is the name of build scene 3, or "Scene3" when the build list is shorter.
        Assert.Equal(3 < EngineHost.buildScenes.Count ? EngineHost.buildScenes[3] : "Scene3", EngineHost.sceneLog.Single());
        Assert.Equal(new[] { 0f, 1 / 3f, 2 / 3f }.Select(p => p.ToString()), Debug.lines);
    }

    [Fact]
    public void GhostScenesAreNamedAndReturnToMain()
    {
        var gen = Add<GhostSceneNameGenerator>("Gen");
        // With 4, 200 draws give only Ghost1 to Ghost3.
        gen.ghostSceneNum = 4;
        var names = Enumerable.Range(0, 200).Select(_ => gen.GetGhostSceneName()).Distinct().OrderBy(n => n);
        Assert.Equal(new[] { "Ghost1", "Ghost2", "Ghost3" }, names);
        ObscuredPrefs.SetBool("Talisman", true);
        // Owning the Talisman always yields NoneGhost.
        Assert.Equal("NoneGhost", gen.GetGhostSceneName());

        MopubCommunicator.Instance.loadInterstitial();
        Time.timeScale = 0;
        GhostScene ghost = Add<GhostScene>("Ghost");
        ghost.animationClip = new AnimationClip { length = 2 };
        // The return waits the clip's length, 2 s, even with time paused, so at 1.9 s nothing has
        // loaded yet.
        EngineHost.Run(1.9f);
        Assert.Empty(EngineHost.sceneLog);
        Assert.True(EngineHost.RunUntil(() => EngineHost.sceneLog.Contains("Main"), 0.2f));
        // Returning to Main restores time, shows the loaded interstitial and sends the death
        // event.
        Assert.Equal(1, Time.timeScale);
        Assert.False(MopubCommunicator.Instance.hasInsterstital());
        Assert.Contains(GAManager.Instance.analytics.events, e => e.label == "죽음");
    }

    [Fact]
    public void GhostSceneWithNoAdsShowsNoAd()
    {
        ObscuredPrefs.SetBool("NoAds", true);
        MopubCommunicator.Instance.loadInterstitial();
        Add<GhostScene>("Ghost").animationClip = new AnimationClip { length = 1 };
        // With NoAds the scene still returns to Main, but the loaded interstitial is left unshown.
        Assert.True(EngineHost.RunUntil(() => EngineHost.sceneLog.Contains("Main"), 2));
        Assert.True(MopubCommunicator.Instance.hasInsterstital());
    }

    [Fact]
    public void LocaleTextShowsTheMachineLocale()
    {
        CultureInfo old = CultureInfo.CurrentCulture;
        // The culture is replaced only for this test and restored in finally, so other tests see
        // the original one.
        CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
        try
        {
            Text text = Obj("Locale", typeof(Text)).AddComponent<PreciseLocaleText>().GetComponent<Text>();
            EngineHost.Frame();
            // The text is built from the current culture: its name, language, region, and the
            // region's currency code and symbol.
            Assert.Equal("LANGUAGE ID: ko_KR \nLANGUAGE: ko \n REGION: KR \n CURRENCY CODE: KRW \n CURRENCY SYMBOL: ₩", text.text);
        }
        finally { CultureInfo.CurrentCulture = old; }
    }
}
