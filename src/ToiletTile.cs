/*
 * Toilet-floor close-up: two tile items used from the close-up inventory fill the floor and enable
 * btnDialLock, and unlocking it opens the floor and exposes a driver the player clicks to take.
 * Progress lives in CloseUpSceneMgr flags, so Awake and Start rebuild the scene from them on each
 * visit. Lock and inventory events are hooked in Awake and unhooked in OnDestroy, so handlers
 * never outlive this object.
 */
using UnityEngine;

public class ToiletTile : MonoBehaviour {
    public Camera cam;
    public DialogueMgr dialogueMgr;
    Dialogue dialogue;
    public Animator tileAnimator;
    public BtnDialLock btnDialLock;
    public GameObject tile1;
    public GameObject tile2;
    public GameObject driver;

    private void Awake() {
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("화장실,바닥"));
        btnDialLock.UnlockEvent += Unlock;
        Singleton<CloseupInventory>.Instance.ButtonClickEvent += UseItem;

        // Checked here as well as in UseItem, so on a revisit with both tiles placed the lock is
        // usable at once.
        if(Singleton<CloseUpSceneMgr>.Instance.toiletTileInputTile1 && Singleton<CloseUpSceneMgr>.Instance.toiletTileInputTile2) {
            btnDialLock.available = true;
        }
    }

    void Start() {
        if(Singleton<CloseUpSceneMgr>.Instance.toiletTileInputTile1) {
            tile1.SetActive(true);
        }
        if(Singleton<CloseUpSceneMgr>.Instance.toiletTileInputTile2) {
            tile2.SetActive(true);
        }
        // The driver reappears only if the floor was unlocked and the bag does not already hold
        // it.
        if(Singleton<CloseUpSceneMgr>.Instance.toiletTileInputTile1 && Singleton<CloseUpSceneMgr>.Instance.toiletTileInputTile2 && Singleton<CloseUpSceneMgr>.Instance.toiletTileUnlock) {
            tileAnimator.SetTrigger("IsOpen");
            if (!Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.driver)) {
                driver.SetActive(true);
                driver.GetComponent<BoxCollider2D>().enabled = true;
            }
        }
    }
    private void Update() {
        if(Input.GetMouseButtonDown(0)) {
            // The single | evaluates both flags but gives the same result as ||. While either tile
            // is missing, each click outside the UI shows the hint line and then still raycasts.
            if(!Singleton<CloseUpSceneMgr>.Instance.toiletTileInputTile1 | !Singleton<CloseUpSceneMgr>.Instance.toiletTileInputTile2) {
                if (Singleton<UIMgr>.Instance.UIisClick()) {
                    return;
                }
                dialogueMgr.StartDialogue(dialogue, true);
            }

            GameObject obj = RayHelper.StartRay(cam);
            if (obj == null) {
                return;
            }
            // Taking the driver hides it and adds it to the bag; the hit is matched by the object
            // name Driver.
            if (obj.name == "Driver") {
                driver.SetActive(false);
                Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.driver, true);
            }
        }
    }
    private void OnDestroy() {
        btnDialLock.UnlockEvent -= Unlock;
        Singleton<CloseupInventory>.Instance.ButtonClickEvent -= UseItem;
    }

    public void Unlock() {
        // The flag guard keeps a repeated unlock from replaying the open animation and showing the
        // driver again.
        if(!Singleton<CloseUpSceneMgr>.Instance.toiletTileUnlock) {
            Singleton<CloseUpSceneMgr>.Instance.toiletTileUnlock = true;
            tileAnimator.SetTrigger("IsOpen");
            driver.SetActive(true);
            driver.GetComponent<BoxCollider2D>().enabled = true;
        }
    }
    /// <summary>
    /// Each tile is placed and removed from the bag on its own; any other item changes nothing and
    /// only rechecks whether both tiles are in.
    /// </summary>
    public void UseItem(GameObj item) {
        if(item.mapName == MapName.RestRoom && item.objectName == GameObjectName.ToiletTile1) {
            tile1.SetActive(true);
            Singleton<CloseUpSceneMgr>.Instance.toiletTileInputTile1 = true;
            Singleton<Player>.Instance.bag.DeleteItem(item);
        }
        if(item.mapName == MapName.RestRoom && item.objectName == GameObjectName.ToiletTile2) {
            tile2.SetActive(true);
            Singleton<CloseUpSceneMgr>.Instance.toiletTileInputTile2 = true;
            Singleton<Player>.Instance.bag.DeleteItem(item);
        }
        if (Singleton<CloseUpSceneMgr>.Instance.toiletTileInputTile1 && Singleton<CloseUpSceneMgr>.Instance.toiletTileInputTile2) {
            btnDialLock.available = true;
        }
    }
}
