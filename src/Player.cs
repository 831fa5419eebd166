using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player on the main map: moves by the input axes, plays its footsteps, hands its contacts
/// to the GameObj it touches, and saves its position, footstep key, light and bag.
/// </summary>
public class Player : Singleton<Player>, ISaveAndLoad
{
    public float speed;
    // 발소리 간격(초)
    public float footInterval = 0.4f;
    public AudioKey audioKeyFoot = AudioKey.Foot_Ground;
    // 촛불이 켜져 있는지
    public bool IsBright = true;
    public Bag bag = new Bag();

    private float footTime;

    private void Awake()
    {
        Singleton<SaveMgr>.Instance.Save += Save;
        Singleton<SaveMgr>.Instance.Load += Load;

        // Call turns this listener back on, so the player's object must have one.
        if (GetComponent<AudioListener>() == null)
        {
            gameObject.AddComponent<AudioListener>();
        }
    }

    private void Update()
    {
        if (PlayerIsStop())
        {
            footTime = 0;
            return;
        }

        Vector3 dir = new Vector3(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"), 0);
        transform.position += dir.normalized * speed * Time.deltaTime;

        // 걷는 동안 footInterval마다 발소리 재생 (시간이 멈추면 발소리도 멈춤)
        footTime -= Time.deltaTime;
        if (footTime <= 0)
        {
            Singleton<AudioMgr>.Instance.PlayAudio(AudioName.Effect, audioKeyFoot);
            footTime = footInterval;
        }
    }

    public bool PlayerIsStop()
    {
        return Input.GetAxisRaw("Horizontal") == 0 && Input.GetAxisRaw("Vertical") == 0;
    }

    // 닿은 물체가 GameObj이면 그 물체에 알려줌
    private void OnCollisionEnter2D(Collision2D collision)
    {
        GameObj gameObj = collision.transform.GetComponent<GameObj>();
        if (gameObj != null) gameObj.CollisionEnter();
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        GameObj gameObj = collision.transform.GetComponent<GameObj>();
        if (gameObj != null) gameObj.CollisionExit();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        GameObj gameObj = collision.GetComponent<GameObj>();
        if (gameObj != null) gameObj.CollisionEnter();
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        GameObj gameObj = collision.GetComponent<GameObj>();
        if (gameObj != null) gameObj.CollisionExit();
    }

    public void Save()
    {
        PlayerPrefsExtension.SetVector3("PlayerPosition", transform.position);
        PlayerPrefsExtension.SetAudioKey("PlayerAudioKeyFoot", audioKeyFoot);
        ObscuredPrefs.SetBool("PlayerIsBright", IsBright);
        bag.Save("Player");
    }

    public void Load()
    {
        // SaveMgr loads on every start after the first, even when nothing was saved yet, and
        // GetAudioKey throws on a key never set: the scene's values stay then.
        if (PlayerPrefs.HasKey("PlayerAudioKeyFoot"))
        {
            transform.position = PlayerPrefsExtension.GetVector3("PlayerPosition");
            audioKeyFoot = PlayerPrefsExtension.GetAudioKey("PlayerAudioKeyFoot");
        }
        IsBright = ObscuredPrefs.GetBool("PlayerIsBright", IsBright);
        bag.Load("Player");
    }
}

/// <summary>
/// The player's items. Items taken out by DeleteItem are remembered as used.
/// </summary>
[System.Serializable]
public class Bag
{
    public List<GameObj> Belongings = new List<GameObj>();
    private List<GameObj> usedItems = new List<GameObj>();

    // 가방이 바뀔 때마다 (UIMgr가 근접 화면 인벤토리를 다시 채움)
    public event System.Action ChangeEvent;

    public void AddItem(GameObj item, bool showName = false)
    {
        Belongings.Add(item);
        if (showName)
        {
            Singleton<UIMgr>.Instance.OpenDialogue(new Dialogue(string.Empty, item.objName));
        }
        Changed();
    }

    public void DeleteItem(GameObj item)
    {
        if (Belongings.Remove(item))
        {
            usedItems.Add(item);
        }
        Changed();
    }

    // 가져간 적이 있는지 (가방에 있거나 이미 사용됨)
    public bool ExistItem(GameObj item)
    {
        return Belongings.Contains(item) || usedItems.Contains(item);
    }

    // 가방에 있다가 사용되었는지
    public bool UsedItem(GameObj item)
    {
        return usedItems.Contains(item);
    }

    private void Changed()
    {
        if (ChangeEvent != null)
        {
            ChangeEvent();
        }
    }

    // Items are saved by their GameObj key and found again among the GameObj objects that woke.
    public void Save(string key)
    {
        ObscuredPrefs.SetString(key + "Belongings", ToKeys(Belongings));
        ObscuredPrefs.SetString(key + "UsedItems", ToKeys(usedItems));
    }

    public void Load(string key)
    {
        Belongings.Clear();
        Belongings.AddRange(FromKeys(ObscuredPrefs.GetString(key + "Belongings", string.Empty)));
        usedItems.Clear();
        usedItems.AddRange(FromKeys(ObscuredPrefs.GetString(key + "UsedItems", string.Empty)));
        Changed();
    }

    private static string ToKeys(List<GameObj> items)
    {
        List<string> keys = new List<string>();
        foreach (var item in items)
        {
            keys.Add(item.key);
        }
        return string.Join("|", keys);
    }

    private static List<GameObj> FromKeys(string keys)
    {
        List<GameObj> items = new List<GameObj>();
        foreach (var key in keys.Split(new[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            GameObj item;
            if (GameObj.keyObjects.TryGetValue(key, out item) && item != null)
            {
                items.Add(item);
            }
        }
        return items;
    }
}
