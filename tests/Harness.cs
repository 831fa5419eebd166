using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a clean engine and builds what its scene would hold; the helpers here make
/// the objects that most scenes share, wired as the inspector would.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest() { EngineHost.Reset(); }
    public void Dispose() { Time.timeScale = 1; }

    /// <summary>A new object with these components (Awake waits while inside EngineHost.Build).</summary>
    protected static GameObject Obj(string name, params Type[] components) => new GameObject(name, components);
    protected static T Add<T>(string name) where T : Component => Obj(name).AddComponent<T>();

    /// <summary>An object with a 1x1 box collider at a point, for clicks and contacts.</summary>
    protected static GameObject Box(string name, float x = 0, float y = 0, bool trigger = false)
    {
        GameObject go = Obj(name, typeof(BoxCollider2D));
        go.transform.position = new Vector3(x, y, 0);
        go.GetComponent<BoxCollider2D>().isTrigger = trigger;
        return go;
    }

    /// <summary>An item as the bag holds it: a GameObj with its map, type, name and image.</summary>
    protected static GameObj Item(string name, MapName map = MapName.ClassRoom_1_3, GameObjectName type = GameObjectName.Stick)
    {
        GameObj item = Add<GameObj>(name);
        item.mapName = map;
        item.objectName = type;
        item.objName = name;
        item.objImage = new Sprite(name);
        return item;
    }

    protected static AudioClip Clip(string name, float length = 0.5f) => new AudioClip(name, length);

    protected DialogueMgr dialogue;
    protected UIMgr ui;
    protected Player player;
    protected SaveMgr saveMgr;
    protected AudioMgr audioMgr;
    protected CloseUpSceneMgr closeUp;
    protected CloseupInventory inventory;
    protected CloseupInventoryItem[] slots;
    protected Camera cam;

    /// <summary>The dialogue box: two texts and the open/close animator.</summary>
    protected static DialogueMgr Dialogue()
    {
        DialogueMgr d = Add<DialogueMgr>("DialogueMgr");
        d.openCloseAnim = d.gameObject.AddComponent<Animator>();
        d.nameText = Add<Text>("Name");
        d.DialogueText = Add<Text>("DialogueText");
        d.textSpeed = 0.01f;
        d.dialogueWaitTime = 1f;
        return d;
    }

    /// <summary>What the main scene and a close-up share: camera, dialogue box, UIMgr with the save
    /// button and four inventory slots, SaveMgr, AudioMgr (every key on both groups), the Player,
    /// CloseUpSceneMgr and the close-up inventory. The scene's own objects are built by extra.</summary>
    protected void Scene(Action extra = null)
    {
        EngineHost.Build(() =>
        {
            cam = Add<Camera>("Main Camera");
            dialogue = Dialogue();
            saveMgr = Add<SaveMgr>("SaveMgr");
            saveMgr.dialogueMgr = dialogue;
            ui = Add<UIMgr>("UIMgr");
            ui.dialogueMgr = dialogue;
            ui.topPanelAnimator = Add<Animator>("TopPanel");
            ui.saveButton = Obj("SaveButton");
            inventory = Add<CloseupInventory>("CloseupInventory");
            slots = Enumerable.Range(0, 4).Select(i =>
            {
                CloseupInventoryItem slot = Obj("Slot" + i, typeof(RectTransform), typeof(Image)).AddComponent<CloseupInventoryItem>();
                slot.closeupInventory = inventory;
                return slot;
            }).ToArray();
            ui.closeupInventoryItems = slots;
            audioMgr = Add<AudioMgr>("AudioMgr");
            audioMgr.audiosArray = new[] { AudioName.Effect, AudioName.Object }.Select(n => new Audios
            {
                audioName = n,
                audioSource = Add<AudioSource>(n + "Source"),
                audio = Enum.GetValues<AudioKey>().Select(k => new Audio { key = k, audioClip = Clip(k.ToString()) }).ToArray(),
            }).ToArray();
            player = Box("Player").AddComponent<Player>();
            player.tag = "Player";
            player.transform.position = new Vector3(-50, -50, 0);
            player.speed = 2;
            closeUp = Add<CloseUpSceneMgr>("CloseUpSceneMgr");
            extra?.Invoke();
        });
        EngineHost.Frame();
    }

    /// <summary>Scene, entered as the game enters a close-up: DoorCloseUp has hidden the save button
    /// and holds time at 0 until SceneMgr.AdditiveSceneInit(true).</summary>
    protected void CloseUpScene(Action extra = null) => Scene(() => { ui.saveButton.SetActive(false); Time.timeScale = 0; extra?.Invoke(); });

    /// <summary>The clip last played on an AudioMgr group.</summary>
    protected string Playing(AudioName group) => audioMgr.audiosArray.First(a => a.audioName == group).audioSource.clip?.name;

    /// <summary>Runs frames until the dialogue box has typed this whole line; false if it never did.</summary>
    protected bool Shows(string line, float seconds = 5) => EngineHost.RunUntil(() => dialogue.DialogueText.text == line, seconds);

    /// <summary>The item is in the bag now (ExistItem also counts one already used).</summary>
    protected bool InBag(GameObj item) => player.bag.Belongings.Contains(item);

    /// <summary>Uses an item from the close-up inventory: a pointer click on the slot that holds it.</summary>
    protected void Use(GameObj item)
    {
        if (!InBag(item)) player.bag.AddItem(item);
        EngineHost.Press(slots.First(s => s.gameObj == item && s.gameObject.activeSelf).gameObject);
    }

    protected static string Text(string id) => MultiLanguageSupporter.Instance.GetText(id);
}
