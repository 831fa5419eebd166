/*
 * Drives the beaker close-up. A rotation lock opens a drawer that holds a dropper. Using the pill
 * from the close-up inventory plays the beaker's pill-drop animation. Progress is kept on
 * CloseUpSceneMgr and in the player's bag, so Awake and Start rebuild the drawer, dropper and
 * beaker state from them each time the close-up loads. Handlers are attached in Awake and detached
 * in OnDestroy.
 */
using UnityEngine;

public class Beaker : MonoBehaviour
{
    public DialogueMgr dialogueMgr;

    private Dialogue dialogue;
    public Camera cam;
    public RotationLock rotLock;
    public Animator drawerAnimator;
    public GameObject spoide;
    public Animator beakerAnimator;

    private void Awake()
    {
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("실험실,비커"));
        // Unlock runs when the rotation lock reports success. OnDestroy removes the handler again,
        // so the singleton-side events do not keep calling a destroyed beaker.
        rotLock.UnlockEvent += Unlock;

        // Like the pill, it is hidden once it has been taken.
        if (Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.spoide))
        {
            spoide.SetActive(false);
        }

        // Replays the drawer opening for a lock solved on an earlier visit, because the flag lives
        // on the CloseUpSceneMgr singleton.
        if(Singleton<CloseUpSceneMgr>.Instance.beakerUnlock == true)
        {
            drawerAnimator.SetTrigger("Open");
        }
        Singleton<CloseupInventory>.Instance.ButtonClickEvent += UseItem;

    }

    private void Start()
    {
        // Restores the dropped-pill state when the pill was used on an earlier visit.
        if(Singleton<Player>.Instance.bag.UsedItem(Singleton<CloseUpSceneMgr>.Instance.pill))
        {
            beakerAnimator.SetTrigger("DropPill");
        }
    }

    private void OnDestroy()
    {
        // 이벤트 제거
        rotLock.UnlockEvent -= Unlock;
        Singleton<CloseupInventory>.Instance.ButtonClickEvent -= UseItem;
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Until the pill is used, a click shows the beaker dialogue. A click on UI leaves here
            // and also skips the ray check below.
            if (Singleton<Player>.Instance.bag.UsedItem(Singleton<CloseUpSceneMgr>.Instance.pill) == false)
            {
                if (Singleton<UIMgr>.Instance.UIisClick()) { return; }
                dialogueMgr.StartDialogue(dialogue, true);
            }

            GameObject rayObj = RayHelper.StartRay(cam);
            if (rayObj == null)
            {
                return;
            }
            // Only an object named Item counts. It puts the dropper into the bag and hides it in
            // the scene.
            if (rayObj.name == "Item")
            {
                Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.spoide, true);
                spoide.SetActive(false);
            }
        }

    }
    private void UseItem(GameObj item)
    {
        // Reacts only to the laboratory pill and ignores any other inventory item. The pill is
        // deleted from the bag after its animation is triggered.
        if (item.mapName == MapName.Laboratory && item.objectName == GameObjectName.Pill)
        {
            beakerAnimator.SetTrigger("DropPill");
            Singleton<Player>.Instance.bag.DeleteItem(item);
        }
    }

    /// <summary>
    /// Called by the rotation lock. The flag keeps the drawer open on later loads.
    /// </summary>
    private void Unlock()
    {
        drawerAnimator.SetTrigger("Open");
        Singleton<CloseUpSceneMgr>.Instance.beakerUnlock = true;
    }
}
