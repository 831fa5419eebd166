/*
 * Drives the main map through one shared layout. Map() places doors, floor tiles, ghosts,
 * breakable props, a drum and a dark room at separate spots. Each test then moves the player onto
 * an object with Touch, advances EngineHost by a frame or by seconds, and asserts on time scale,
 * the scene log, audio play counts, animator parameters and ObscuredPrefs. Away() parks the player
 * at (-50, -50), off every placed object, so the next Touch starts a new contact. Several tests
 * save through saveMgr, call EngineHost.Restart and run Map() again to show that state survives a
 * reload. Ending, FollowGhostPace, ShakingHands and PhoneCall each build their own small scene
 * instead of using Map().
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests : GameTest
{
    /// <summary>
    /// Handles to objects that Map() creates, kept so tests can inspect their side effects after
    /// touching them.
    /// </summary>
    DoorCloseUp locked, open;
    HandSceneChange hand;
    IsOut outside, inside;
    DieTile footTile, dieTile;
    DontMoveState dontMove;
    SpriteRenderer sortParent;
    CollisionSceneChange ghostSolid, ghostTrigger;
    MoveGhost moveGhost;
    EndingScene ending;
    global::Box box;
    Fence fence;
    Drum drum;
    Door darkDoor;
    GameObject bagButton, invPanel;

    /// <summary>
    /// Creates a named box object at (x, y) through the shared Box helper and attaches T to it;
    /// trigger is passed to Box unchanged.
    /// </summary>
    static T At<T>(string name, float x, float y = 0, bool trigger = false) where T : Component => Box(name, x, y, trigger).AddComponent<T>();
    /// <summary>
    /// Gives each source its own clip named after the object plus "Clip", so every object's
    /// playCount can be read separately.
    /// </summary>
    static AudioSource Sound(Component c) { var s = c.gameObject.AddComponent<AudioSource>(); s.clip = Clip(c.name + "Clip"); return s; }
    static SpriteRenderer Sprite(Component c) => c.gameObject.AddComponent<SpriteRenderer>();
    /// <summary>
    /// Every call makes a new bare object named P; it serves as a MapInfo player point or limit
    /// point.
    /// </summary>
    static Transform Point(float x, float y) { var t = Obj("P").transform; t.position = new Vector3(x, y, 0); return t; }

    /// <summary>
    /// Every door loads the additive scene Window on entry. After passing through, it puts the
    /// player at (100, 100) with camera limits from (95, 95) to (105, 105). CloseUpDoors depends on
    /// these numbers when it expects the camera to clamp at (105, 95).
    /// </summary>
    DoorCloseUp MakeDoor(string name, float x, bool isLock)
    {
        var d = At<DoorCloseUp>(name, x, 0, true);
        d.gameObject.AddComponent<BoxCollider2D>();
        d.islock = isLock;
        d.saveButton = ui.saveButton;
        d.additiveSceneName = "Window";
        d.doorEnterAudioSource = Sound(d);
        d.mapInfo = new MapInfo { playerPoint = Point(100, 100), limitPoints = new[] { Point(95, 95), Point(105, 105) } };
        return d;
    }

    /// <summary>
    /// Objects sit at different x positions on y = 0, from the DontMove object at -70 up to the
    /// dark door at 97; the dark room itself is placed at (120, 120).
    /// </summary>
    void Map() => Scene(() =>
    {
        cam.gameObject.AddComponent<CameraMove>();
        // The locked door is also assigned to closeUp.doorCloseUp, so the close-up manager and the
        // tests share that instance.
        closeUp.doorCloseUp = locked = MakeDoor("Locked", 40, true);
        closeUp.baldDollHair = Obj("Hair");
        open = MakeDoor("Open", 50, false);
        hand = At<HandSceneChange>("ToiletDoor", 60, 0, true);
        hand.key = Item("ToiletKey");
        hand.dialogueMgr = dialogue;
        hand.dialogue = new Dialogue("", "locked toilet");
        hand.additiveScene = "Hand";
        outside = At<IsOut>("Out", 10);
        outside.isOut = true;
        inside = At<IsOut>("In", 13);
        // Both IsOut objects drive one shared light animator, which lets FootstepTiles watch its
        // IsOut bool change as the player crosses between them.
        outside.lightAnimator = inside.lightAnimator = Add<Animator>("Light");
        footTile = At<DieTile>("FootTile", 16, 0, true);
        footTile.audioKey = AudioKey.Select;
        dontMove = At<DontMoveState>("DontMove", -70);
        sortParent = Add<SpriteRenderer>("Sorted");
        // The sorter is a child of the Sorted renderer with order 5; FootstepTiles expects
        // touching the child to set the parent's sortingOrder to 5.
        var sorter = At<ChangeSortLayer>("Sorter", 19, 0, true);
        sorter.transform.SetParent(sortParent.transform);
        sorter.order = 5;
        ghostSolid = At<CollisionSceneChange>("GhostSolid", 70);
        ghostSolid.sceneName = "Ghost1";
        ghostTrigger = At<CollisionSceneChange>("GhostTrigger", 73, 0, true);
        ghostTrigger.sceneName = "Ghost2";
        moveGhost = At<MoveGhost>("MoveGhost", 77);
        // MoveGhost gets a second, trigger collider. Index [1] on the next line picks that new
        // one, since index 0 is the collider from Box, and widens it to 3 by 3.
        moveGhost.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        moveGhost.GetComponents<BoxCollider2D>()[1].size = new Vector2(3, 3);
        moveGhost.sceneName = "Ghost3";
        moveGhost.dialogueMgr = dialogue;
        ending = At<EndingScene>("EndingDoor", 81, 0, true);
        ending.sceneName = "Ending";
        dieTile = At<DieTile>("DieTile", 84);
        dieTile.sceneName = "Ghost4";
        box = At<global::Box>("Crate", 88);
        box.boxAudioSource = Sound(box);
        Sprite(box).sprite = box.originImage = new Sprite("crate");
        box.destroyImage = new Sprite("broken crate");
        fence = At<Fence>("Fence", 91);
        fence.boxAudioSource = Sound(fence);
        Sprite(fence).sprite = fence.originImage = new Sprite("fence");
        fence.destroyImage = new Sprite("broken fence");
        fence.dialogueMgr = dialogue;
        fence.saveButton = ui.saveButton;
        fence.bag = bagButton = Obj("BagButton");
        fence.inventory = invPanel = Obj("Inventory");
        drum = At<Drum>("Drum", 94);
        drum.drumAudioSource = Sound(drum);
        drum.drumAnimator = drum.gameObject.AddComponent<Animator>();
        drum.dialogue = new Dialogue("", "drum cut");
        drum.knife = Item("Knife");
        drum.getItem = Item("DrumKey");
        darkDoor = At<global::Door>("DarkDoor", 97);
        // The dark door needs one key, DarkKey. Its MapInfo puts the player at (120, 120), which
        // is where DarkRoomEnter sits.
        darkDoor.requiredKeys = new() { Item("DarkKey") };
        darkDoor.mapInfo = new MapInfo { playerPoint = Point(120, 120), limitPoints = new[] { Point(120, 120) } };
        var dark = At<DarkRoomEnter>("DarkRoom", 120, 120);
        dark.dialogueMgr = dialogue;
        dark.darkRoomDoor = darkDoor;
    });

    /// <summary>
    /// Teleports the player onto the component and advances one frame, so contact handling has run
    /// before the caller asserts.
    /// </summary>
    void Touch(Component c) { player.transform.position = c.transform.position; EngineHost.Frame(); }
    void Away() { player.transform.position = new Vector3(-50, -50, 0); EngineHost.Frame(); }
    /// <summary>
    /// The player's AudioListener; some scene changes switch it off, and tests check whether it is
    /// back on.
    /// </summary>
    AudioListener Ears => player.GetComponent<AudioListener>();

    [Fact]
    public void Ending()
    {
        // Both prefs are set first so the test can show that Ending clears CloseUpWindowIsOpen but
        // leaves Talisman set.
        ObscuredPrefs.SetBool("Talisman", true);
        ObscuredPrefs.SetBool("CloseUpWindowIsOpen", true);
        Ending end = null;
        EngineHost.Build(() =>
        {
            dialogue = Dialogue();
            end = Add<Ending>("Ending");
            end.letter = Add<Text>("Letter");
            end.dialogueMgr = dialogue;
            end.waitTime = 1;
            end.animationClip = new AnimationClip { length = 4 };
        });
        Assert.Equal(Text("엔딩,편지"), end.letter.text);
        Assert.True(Shows(Text("엔딩,대화")));
        // Runs up to 3.6 s of game time, measured against Time.time so setup time is excluded, and
        // expects no load yet. The load must then arrive within the next 0.5 s, which pins it
        // between 3.6 s and 4.1 s.
        EngineHost.Run(3.6f - Time.time);
        Assert.DoesNotContain("loading", EngineHost.sceneLog);
        Assert.True(EngineHost.RunUntil(() => EngineHost.sceneLog.Contains("loading"), 0.5f));
        Assert.False(ObscuredPrefs.GetBool("CloseUpWindowIsOpen"));
        Assert.True(ObscuredPrefs.GetBool("Talisman"));
    }

    [Fact]
    public void Walk()
    {
        Map();
        // Footstep sounds are counted on the first audio source of audioMgr.
        var effect = audioMgr.audiosArray[0].audioSource;
        EngineHost.Axis("Horizontal", 1);
        EngineHost.Run(1);
        Assert.False(player.PlayerIsStop());
        // One second of full right input must leave the player at x between -48.1 and -47.9. It
        // must also play Foot_Ground two or three times and keep the camera on the player's x.
        Assert.InRange(player.transform.position.x, -48.1f, -47.9f);
        Assert.Equal("Foot_Ground", Playing(AudioName.Effect));
        Assert.InRange(effect.playCount, 2, 3);
        // While the player moves, the DontMove collider is solid; once the player stops it becomes
        // a trigger.
        Assert.False(dontMove.GetComponent<Collider2D>().isTrigger);
        Assert.Equal(player.transform.position.x, cam.transform.position.x);
        EngineHost.Axis("Horizontal", 0);
        EngineHost.Run(1);
        Assert.True(player.PlayerIsStop());
        // The count stays in the same range after stopping, so no footsteps are played while idle.
        Assert.InRange(effect.playCount, 2, 3);
        Assert.InRange(player.transform.position.x, -48.1f, -47.9f);
        Assert.True(dontMove.GetComponent<Collider2D>().isTrigger);
    }

    [Fact]
    public void FootstepTiles()
    {
        Map();
        Touch(outside);
        Assert.Equal(AudioKey.Foot_Grass, player.audioKeyFoot);
        Assert.True(outside.lightAnimator.GetBool("IsOut"));
        Touch(inside);
        Assert.Equal(AudioKey.Foot_Ground, player.audioKeyFoot);
        Assert.False(inside.lightAnimator.GetBool("IsOut"));
        Touch(footTile);
        // A vertical input of 0.01 is enough to count as moving on the tile, and that is what
        // plays its Select sound and sets the foot key.
        EngineHost.Axis("Vertical", 0.01f);
        EngineHost.Frame();
        Assert.Equal("Select", Playing(AudioName.Effect));
        Assert.Equal(AudioKey.Select, player.audioKeyFoot);
        // Leaving the tile puts the footstep key back to Foot_Ground.
        Away();
        Assert.Equal(AudioKey.Foot_Ground, player.audioKeyFoot);
        Touch(sortParent.transform.GetChild(0));
        Assert.Equal(5, sortParent.sortingOrder);
    }

    [Fact]
    public void CloseUpDoors()
    {
        Map();
        // Touching the locked door stops time and hides the save button. It also loads Window
        // additively, plays no entry sound and snaps the player to the door's position.
        Touch(locked);
        Assert.Equal(0, Time.timeScale);
        Assert.False(ui.saveButton.activeSelf);
        Assert.Contains("Window", EngineHost.LoadedScenes);
        Assert.Equal(0, locked.doorEnterAudioSource.playCount);
        Assert.Equal(locked.transform.position, player.transform.position);

        CloseupWindow window = null;
        // The Window scene's CloseupWindow is built by hand here, then its back button is pressed
        // to close it.
        EngineHost.Build(() => { window = Add<CloseupWindow>("Window"); window.cam = cam; window.dialogueMgr = dialogue; });
        window.BackButtonClick();
        EngineHost.Run(0.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.True(ui.saveButton.activeSelf && Ears.enabled);
        Assert.DoesNotContain("Window", EngineHost.LoadedScenes);
        // Scene log entries start with + for an additive load and - for an unload, as these
        // asserts show.
        Assert.Equal("-Window", EngineHost.sceneLog.Last());

        Away();
        Touch(open);
        Assert.Equal(1, open.doorEnterAudioSource.playCount);
        Assert.Contains("FadeInOut", ui.topPanelAnimator.triggers);
        // Only the +Window and -Window entries exist, so passing the open door loads no scene; it
        // only fades and moves the player.
        Assert.Equal(2, EngineHost.sceneLog.Count);
        Assert.True(EngineHost.RunUntil(() => player.transform.position == new Vector3(100, 100, 0), 0.6f));
        Assert.Equal(1, Time.timeScale);
        // Moving the player to (130, 90), beyond both limits, must clamp the camera to max x 105
        // and min y 95.
        player.transform.position = new Vector3(130, 90, 0);
        EngineHost.Frame();
        Assert.Equal(new Vector2(105, 95), (Vector2)cam.transform.position);
        // After save, restart and rebuild, the camera must come back at the same clamped point.
        saveMgr.NonDialogueSave();
        EngineHost.Restart();
        Map();
        Assert.Equal(new Vector2(105, 95), (Vector2)cam.transform.position);
    }

    [Fact]
    public void CloseUpDoorLeads()
    {
        Map();
        // Sends the locked door to the CloseUpDoor scene instead of Window, so its close-up can be
        // built and clicked below.
        locked.additiveSceneName = "CloseUpDoor";
        Touch(locked);
        CloseUpDoor door = null;
        EngineHost.Build(() =>
        {
            door = Add<CloseUpDoor>("CloseUpDoor");
            door.cam = cam;
            door.dialogueMgr = dialogue;
            door.closeUpDialMgr = Add<CloseUpDialMgr>("Dials");
            door.doorAnimator = Add<Animator>("Door");
            door.dialAnimator = Add<Animator>("DialAnim");
            door.inputDialImage = Add<Image>("InputDial");
            door.dial = Obj("Dial");
            door.currentScene = "CloseUpDoor";
            // DoorImage at (0, 200) is the click target for both clicks.
            Box("DoorImage", 0, 200);
        });
        // While closeUp.closeUpDoorUnlock is false, the click leaves time stopped. After it is
        // set, the same click leaves the close-up: time resumes, the save button returns and the
        // log holds exactly one load and one unload.
        EngineHost.Click(new Vector2(0, 200));
        Assert.Equal(0, Time.timeScale);
        closeUp.closeUpDoorUnlock = true;
        EngineHost.Click(new Vector2(0, 200));
        EngineHost.Run(0.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.True(ui.saveButton.activeSelf);
        Assert.Equal(new[] { "+CloseUpDoor", "-CloseUpDoor" }, EngineHost.sceneLog);
    }

    [Fact]
    public void ToiletDoor()
    {
        Map();
        Touch(hand);
        // Without the key the toilet door only shows its dialogue and loads nothing.
        Assert.True(Shows("locked toilet"));
        Assert.Empty(EngineHost.sceneLog);
        Away();
        player.bag.AddItem(hand.key);
        Touch(hand);
        // With the key in the bag, the key is used up, time stops, the listener and save button
        // are switched off, and Hand is loaded once.
        Assert.True(player.bag.UsedItem(hand.key));
        Assert.Equal(0, Time.timeScale);
        Assert.False(Ears.enabled || ui.saveButton.activeSelf);
        Assert.Equal("+Hand", EngineHost.sceneLog.Single());
        Away();
        saveMgr.NonDialogueSave();

        // After the restart the key is no longer in the bag, yet touching the door still loads
        // Hand, so the unlock was saved.
        EngineHost.Restart();
        Map();
        Touch(hand);
        Assert.Equal("+Hand", EngineHost.sceneLog.Single());
    }

    [Fact]
    public void DeadlyContacts()
    {
        Map();
        // Each deadly object loads its own scene, in the order touched; Away between touches makes
        // each one a fresh contact.
        foreach (Component c in new Component[] { ghostSolid, ghostTrigger, moveGhost, ending, dieTile }) { Touch(c); Away(); }
        Assert.Equal(new[] { "Ghost1", "Ghost2", "Ghost3", "Ending", "Ghost4" }, EngineHost.sceneLog);
        Assert.True(Shows(Text("귀신 닿았을 때")));
    }

    [Fact]
    public void TalismanSparesTheGhosts()
    {
        // With Talisman set, all three ghost contacts load NoneGhost instead of their own scenes.
        ObscuredPrefs.SetBool("Talisman", true);
        Map();
        foreach (Component c in new Component[] { ghostSolid, ghostTrigger, moveGhost }) { Touch(c); Away(); }
        Assert.Equal(new[] { "NoneGhost", "NoneGhost", "NoneGhost" }, EngineHost.sceneLog);
    }

    [Fact]
    public void GhostBreaksBoxAndFence()
    {
        Map();
        // The UI is hidden first so the test can see the fence's break turn the save button, bag
        // button and inventory back on.
        ui.saveButton.SetActive(false);
        bagButton.SetActive(false);
        invPanel.SetActive(false);
        // The player touching the crate leaves it whole; touching the fence only shows its
        // dialogue.
        Touch(box);
        Touch(fence);
        Assert.True(Shows(Text("울타리 닿았을 때")));
        Assert.Equal("crate", box.GetComponent<SpriteRenderer>().sprite.name);
        Away();
        // A trigger box tagged Ghost placed at the crate's x breaks it: one sound, a swapped
        // sprite and a disabled collider. The same ghost is moved to the fence next.
        var ghost = Box("Ghost", 88, 0, true);
        ghost.tag = "Ghost";
        EngineHost.Frame();
        Assert.Equal(1, box.boxAudioSource.playCount);
        Assert.Equal("broken crate", box.GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(box.GetComponent<Collider2D>().enabled);
        ghost.transform.position = fence.transform.position;
        EngineHost.Frame();
        Assert.True(ui.saveButton.activeSelf && bagButton.activeSelf && invPanel.activeSelf);
        Assert.Equal(1, fence.boxAudioSource.playCount);
        Assert.False(fence.GetComponent<Collider2D>().enabled);
        Assert.True(Shows(Text("울타리 부숴질 때")));
        saveMgr.NonDialogueSave();

        // After save and restart both props still show broken sprites with disabled colliders.
        EngineHost.Restart();
        Map();
        foreach (Component c in new Component[] { box, fence })
        {
            Assert.StartsWith("broken", c.GetComponent<SpriteRenderer>().sprite.name);
            Assert.False(c.GetComponent<Collider2D>().enabled);
        }
    }

    [Fact]
    public void FollowGhostPace()
    {
        // The ghost starts at x = 10, its target at the origin, with minDis 2, maxDis 5, slow 0.5
        // and fast 3.
        FollowGhost ghost = null;
        EngineHost.Build(() =>
        {
            ghost = Add<FollowGhost>("FollowGhost");
            ghost.transform.position = new Vector3(10, 0, 0);
            ghost.target = Obj("Target").transform;
            ghost.ghostSpriteRenderer = Sprite(ghost);
            ghost.followGhostAnimator = ghost.gameObject.AddComponent<Animator>();
            (ghost.minDis, ghost.maxDis, ghost.slow, ghost.fast) = (2, 5, 0.5f, 3);
        });
        // Animator speed stays 1 through 2.9 s and is 3 by 3.3 s. Moving the target to x = 9 gives
        // 0.5, and moving it to x = 11 gives 2.
        EngineHost.Run(2.9f);
        Assert.Equal(1, ghost.followGhostAnimator.speed);
        EngineHost.Run(0.4f);
        Assert.Equal(3, ghost.followGhostAnimator.speed);
        ghost.target.position = new Vector3(9, 0, 0);
        EngineHost.Run(0.25f);
        Assert.Equal(0.5f, ghost.followGhostAnimator.speed);
        ghost.target.position = new Vector3(11, 0, 0);
        EngineHost.Run(0.25f);
        Assert.Equal(2, ghost.followGhostAnimator.speed);
        // Once the sprite is faded to alpha 0.1, speed stays at 2 even after the target moves to
        // the origin.
        ghost.ghostSpriteRenderer.color = new Color(1, 1, 1, 0.1f);
        EngineHost.Run(0.25f);
        ghost.target.position = Vector3.zero;
        EngineHost.Run(0.5f);
        Assert.Equal(2, ghost.followGhostAnimator.speed);
    }

    [Fact]
    public void DrumNeedsTheKnife()
    {
        Map();
        Touch(drum);
        // Without the knife, touching the drum plays nothing.
        Assert.Equal(0, drum.drumAudioSource.playCount);
        Away();
        player.bag.AddItem(drum.knife);
        Touch(drum);
        Assert.Equal(1, drum.drumAudioSource.playCount);
        Assert.True(drum.drumAnimator.GetBool("CutDrum"));
        Assert.True(Shows("drum cut"));
        // With the knife, the knife is used up and DrumKey is added to the bag.
        Assert.True(player.bag.UsedItem(drum.knife));
        Assert.True(InBag(drum.getItem));
        Away();
        // A second knife does nothing: no new sound, and the knife stays in the bag.
        player.bag.AddItem(drum.knife);
        Touch(drum);
        Assert.Equal(1, drum.drumAudioSource.playCount);
        Assert.True(InBag(drum.knife));
    }

    [Fact]
    public void DarkRoomPutsTheCandleOut()
    {
        Map();
        // Teleporting straight into the dark room for 1.2 s leaves the player bright; only entry
        // through the dark door puts the candle out.
        player.transform.position = new Vector3(120, 120, 0);
        EngineHost.Run(1.2f);
        Assert.True(player.IsBright);
        Away();
        player.bag.AddItem(darkDoor.requiredKeys[0]);
        Touch(darkDoor);
        // After the door moves the player to x = 120, the player is still bright 0.9 s later and
        // dark 0.2 s after that.
        Assert.True(EngineHost.RunUntil(() => player.transform.position.x == 120, 0.6f));
        EngineHost.Run(0.9f);
        Assert.True(player.IsBright);
        EngineHost.Run(0.2f);
        Assert.False(player.IsBright);
        Assert.True(Shows(Text("촛불이 꺼졌을 때")));
        // Passing true as the default makes the assert fail if the pref was never written.
        Assert.False(ObscuredPrefs.GetBool("PlayerIsBright", true));
    }

    [Fact]
    public void ShakingHands()
    {
        EngineHost.Build(() =>
        {
            dialogue = Dialogue();
            var shake = Add<DetectShake>("Shake");
            shake.thresholdValue = 1.5f;
            shake.dialogueMgr = dialogue;
        });
        // Five dialogue ids: the base id with no suffix, then the same id with 2 to 5 appended.
        var lines = Enumerable.Range(1, 5).Select(i => Text("손떨릴 때" + (i > 1 ? i : ""))).ToList();
        // A resting reading of (0, 0, -1) for 1.5 s opens no dialogue. Adding x = 1.5, equal to
        // thresholdValue, opens it within 0.6 s and shows one of the five lines within 1 s.
        EngineHost.Acceleration(new Vector3(0, 0, -1));
        EngineHost.Run(1.5f);
        Assert.False(dialogue.openCloseAnim.GetBool("IsOpen"));
        EngineHost.Acceleration(new Vector3(1.5f, 0, -1));
        EngineHost.Run(0.6f);
        Assert.True(dialogue.openCloseAnim.GetBool("IsOpen"));
        Assert.True(EngineHost.RunUntil(() => lines.Contains(dialogue.DialogueText.text), 1));
    }

    [Fact]
    public void PhoneCall()
    {
        Call call = null;
        CameraLerpMove lerp = null;
        Scene(() =>
        {
            cam.gameObject.AddComponent<CameraMove>();
            closeUp.camMove = lerp = cam.gameObject.AddComponent<CameraLerpMove>();
            // The camera starts at z = -10, and the lerp target is (4, 2) with a 1 s duration.
            cam.transform.position = new Vector3(0, 0, -10);
            lerp.target = Point(4, 2);
            lerp.duration = 1;
            call = Add<Call>("Call");
            call.voice = Clip("voice", 2);
            call.timer = Add<Text>("Timer");
            call.acceptButton = Add<Button>("Accept");
            call.declineButton = Add<Button>("Decline");
            call.breakImage = Obj("Break");
            call.breakImage.SetActive(false);
            call.breakAudioSource = Sound(call.breakImage.transform);
            call.callVoiceAudioSource = Sound(call);
            call.ringtoneAudioSource = Sound(call.timer);
            call.ringtoneAudioSource.loop = true;
            call.ringtoneAudioSource.Play();
            call.currentScene = "Call";
        });
        // The listener is switched off first so the test can show the call turning it back on.
        Ears.enabled = false;
        EngineHost.Run(1.7f);
        // 1.7 s of ringing gives three vibrations.
        Assert.Equal(3, Handheld.vibrations);
        // Declining twice shows the break image and plays its sound only once, then makes the
        // decline button non-interactable.
        call.DeclineBtnClick();
        call.DeclineBtnClick();
        Assert.True(call.breakImage.activeSelf);
        Assert.Equal(1, call.breakAudioSource.playCount);
        Assert.False(call.declineButton.interactable);

        // Accepting hides both buttons, stops the ringtone, starts the voice and sets
        // saveMgr.getCall.
        call.CallBtnClick();
        Assert.False(call.acceptButton.gameObject.activeSelf || call.declineButton.gameObject.activeSelf);
        Assert.False(call.ringtoneAudioSource.isPlaying);
        Assert.True(call.callVoiceAudioSource.isPlaying && saveMgr.getCall);
        EngineHost.Run(1.05f);
        Assert.Equal("00:01", call.timer.text);
        // The vibration count is unchanged once the call is accepted.
        Assert.Equal(3, Handheld.vibrations);
        Assert.False(ObscuredPrefs.HasKey("PlayerIsBright"));
        // Around the end of the 2 s voice clip, PlayerIsBright is written and the listener is
        // switched back on.
        EngineHost.Run(1.1f);
        Assert.True(ObscuredPrefs.HasKey("PlayerIsBright"));
        Assert.True(Ears.enabled);
        EngineHost.Run(0.35f);
        // The camera then moves away, passing x between -40 and -5, and ends at (-50, -50, -10).
        // The Call scene is unloaded and no dialogue is open.
        Assert.InRange(cam.transform.position.x, -40, -5);
        EngineHost.Run(1);
        Assert.Equal(new Vector3(-50, -50, -10), cam.transform.position);
        Assert.Equal("-Call", EngineHost.sceneLog.Single());
        Assert.False(dialogue.openCloseAnim.GetBool("IsOpen"));
    }
}
