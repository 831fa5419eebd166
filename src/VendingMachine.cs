/*
 * Restroom vending machine close-up: using the coin item starts the machine, which lights up and
 * enables vendingMachineMgr's number buttons. Its key event drops the stair key for the player to
 * click into the bag, and its ghost event loads a generated ghost scene. State is rebuilt from
 * CloseUpSceneMgr flags and the bag on each visit, with events hooked in Awake and unhooked in
 * OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class VendingMachine : MonoBehaviour
{
    public Camera cam;

    public Animator keyAnimator;
    public Animator lightAnimator;
    public Animator coinAnimator;
    public AnimationClip coinAnimationClip;
    public VendingMachineMgr vendingMachineMgr;

    public GameObject key;
    public GameObject keyInMachine;

    public DialogueMgr dialogueMgr;
    Dialogue dialogue;

    private void Awake() {
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("화장실,자판기"));
        Singleton<CloseupInventory>.Instance.ButtonClickEvent += UseItem;

        //Init
        vendingMachineMgr.available = Singleton<CloseUpSceneMgr>.Instance.vendingMachineOperation;
        vendingMachineMgr.KeyEvent += DropKey;
        vendingMachineMgr.GhostEvent += GhostScene;
        // A dropped key that was already taken stays hidden; otherwise the drop animation replays
        // so it lies visible again.
        if (Singleton<CloseUpSceneMgr>.Instance.vendingMachineDropKey) {
            keyInMachine.SetActive(false);
            if(Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.stairKey)) {
                key.SetActive(false);
            }
            else {
                keyAnimator.SetTrigger("DropKey");
            }
        }
    }

    void Start() {
        if (Singleton<CloseUpSceneMgr>.Instance.vendingMachineOperation) {
            lightAnimator.SetTrigger("Light");
        }
    }
    private void OnDestroy() {
        Singleton<CloseupInventory>.Instance.ButtonClickEvent -= UseItem;
        vendingMachineMgr.KeyEvent -= DropKey;
        vendingMachineMgr.GhostEvent -= GhostScene;
    }

    void DropKey() {
        keyAnimator.SetTrigger("DropKey");
        Singleton<CloseUpSceneMgr>.Instance.vendingMachineDropKey = true;
        // Saving right after the drop keeps the key dropped across reloads.
        Singleton<SaveMgr>.Instance.Saving();
    }
    void GhostScene() {
        SceneManager.LoadScene(Singleton<GhostSceneNameGenerator>.Instance.GetGhostSceneName());
    }

    void UseItem(GameObj item) {
        if (item.mapName == MapName.RestRoom && item.objectName == GameObjectName.Coin) {
            StartCoroutine(OperateVendingMachine());
            // The flag is set at once, while the light only comes on after the coin animation
            // ends.
            Singleton<CloseUpSceneMgr>.Instance.vendingMachineOperation = true;
            vendingMachineMgr.available = true;
            Singleton<Player>.Instance.bag.DeleteItem(item);
            Singleton<SaveMgr>.Instance.Saving();
        }
    }

    private void Update() {
        if (Input.GetMouseButtonDown(0)) {
            if (Singleton<UIMgr>.Instance.UIisClick()) {
                return;
            }
            // Before the coin is inserted, every click outside the UI shows the hint line, then
            // the ray still runs.
            if (!Singleton<CloseUpSceneMgr>.Instance.vendingMachineOperation) {
                if (Singleton<UIMgr>.Instance.UIisClick()) {
                    return;
                }
                dialogueMgr.StartDialogue(dialogue, true);
            }

            GameObject obj = RayHelper.StartRay(cam);
            if (obj == null) {
                return;
            }
            if (obj.name == "Key") {
                key.SetActive(false);
                Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.stairKey, true);
            }
        }
    }
    IEnumerator OperateVendingMachine() {
        coinAnimator.SetTrigger("InputCoin");
        // Waits the coin clip's length in real time so the light follows the coin animation.
        yield return new WaitForSecondsRealtime(coinAnimationClip.length);
        lightAnimator.SetTrigger("Light");
    }
}
