/*
 * A breakable fence: touching it as the Player shows a localized line, while a Ghost-tagged
 * trigger contact breaks it, showing the bag, save button and inventory UI, playing a sound,
 * swapping to destroyImage and disabling its collider. Its broken state is saved per object under
 * key plus IsDestroy through SaveMgr's Save and Load events.
 */
using UnityEngine;

public class Fence : MonoBehaviour, ISaveAndLoad
{
    public GameObject inventory;
    public GameObject bag;
    public GameObject saveButton;
    public DialogueMgr dialogueMgr;
    Dialogue dialogue;
    Dialogue openDialogue;
    public AudioSource boxAudioSource;
    [HideInInspector]public string key;
    SpriteRenderer boxSpriteRenderer;

    public bool isDestroy;
    public Sprite destroyImage;
    public Sprite originImage;

    void Awake() {
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("울타리 닿았을 때"));
        openDialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("울타리 부숴질 때"));
        Singleton<SaveMgr>.Instance.Save += Save;
        Singleton<SaveMgr>.Instance.Load += Load;
        // key is the object's name, so two fences with the same name share one saved flag.
        key = transform.name;
        boxSpriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void OnTriggerEnter2D(Collider2D collision) {
        if(collision.tag == "Ghost") {
            FenceCollision();
        }
    }
    public void FenceCollision() {
        // These UI objects are turned on here only; Load does not touch them.
        bag.SetActive(true);
        saveButton.SetActive(true);
        inventory.SetActive(true);
        dialogueMgr.StartDialogue(openDialogue, false);
        boxAudioSource.Play();
        GetComponent<BoxCollider2D>().enabled = false;
        isDestroy = true;
        boxSpriteRenderer.sprite = destroyImage;
        
        // Sorting order 1 draws the broken fence above sprites with a lower order in the same
        // sorting layer.
        GetComponent<SpriteRenderer>().sortingOrder = 1;
    }
    private void OnCollisionEnter2D(Collision2D collision) {
        if(collision.transform.tag == "Player") {
            dialogueMgr.StartDialogue(dialogue, false);
        }
    }
    public void Save() {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(key + "IsDestroy", isDestroy);
    }

    public void Load() {
        isDestroy = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool(key + "IsDestroy");
        if (isDestroy) {
            boxSpriteRenderer.sprite = destroyImage;
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<SpriteRenderer>().sortingOrder = 1;
        }
        else {
            // An unbroken saved state restores originImage and re-enables the collider, so loading
            // reverts a break made after the last save.
            boxSpriteRenderer.sprite = originImage;
            GetComponent<BoxCollider2D>().enabled = true;
        }
    }
}
