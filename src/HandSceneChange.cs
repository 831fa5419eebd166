/*
 * Door trigger that needs a key item. Entering while holding the key consumes it and opens the
 * door for good. An open door loads another scene additively when the player walks in, and a
 * closed door shows a dialogue instead. isOpen is written and read through the SaveMgr Save and
 * Load events with ObscuredPrefs.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HandSceneChange : MonoBehaviour, ISaveAndLoad
{
    public bool isOpen;

    // 열기 위해 필요한 키
    public GameObj key;

    public DialogueMgr dialogueMgr;
    public Dialogue dialogue;
    public string additiveScene;
    [HideInInspector]
    public string currentScene;

    private void Awake()
    {
        // Registers with SaveMgr so isOpen is stored under the same key as Load reads.
        Singleton<SaveMgr>.Instance.Save += Save;
        Singleton<SaveMgr>.Instance.Load += Load;
    }

    public void Load()
    {
        isOpen = ObscuredPrefs.GetBool("HandToiletDoorIsOpen");
    }

    public void Save()
    {
        ObscuredPrefs.SetBool("HandToiletDoorIsOpen", isOpen);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // 키가 있거나 문을 이미 열면
        if (Singleton<Player>.Instance.bag.ExistItem(key))
        {
            Singleton<Player>.Instance.bag.DeleteItem(key);
            isOpen = true;
        }

        // The key check runs for any collider, but only a Player-tagged collider loads the scene.
        if (isOpen == true)
        {
            if (collision.tag == TagName.Player.ToString())
            {
                Singleton<SceneMgr>.Instance.AdditiveSceneInit(false);

                currentScene = SceneManager.GetActiveScene().name;
                SceneManager.LoadScene(additiveScene, LoadSceneMode.Additive);
            }
        }
        else
        {
            dialogueMgr.StartDialogue(dialogue, false);
        }
    }
}
