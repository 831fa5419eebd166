/*
 * Lets the player give the bald doll its hair by using the hair item from the close-up inventory,
 * and shows a line of dialogue when the bare doll is clicked. Awake subscribes UseItem to the
 * inventory's button event, and OnDestroy removes it. CloseUpSceneMgr.baldDollInputHair records
 * whether the hair was added. Awake reads it to show the hair again when the scene reloads, and
 * Update reads it to stop the dialogue once the hair is on.
 */
using UnityEngine;

public class BaldDoll : MonoBehaviour
{
    public Camera cam;
    public DialogueMgr dialogueMgr;
    private Dialogue dialogue;

    public GameObject hair;
    public GameObject hair2;

    private void Awake()
    {
        // The dialogue has an empty first argument and text looked up by key through
        // MultiLanguageSupporter.
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("교실,대머리 인형"));
        Singleton<CloseupInventory>.Instance.ButtonClickEvent += UseItem;

        // Restores the hair when the flag was set during an earlier visit.
        if (Singleton<CloseUpSceneMgr>.Instance.baldDollInputHair)
        {
            hair.SetActive(true);
            hair2.SetActive(true);
        }
    }

    public void UseItem(GameObj item)
    {
        // Only the Hair item of map ClassRoom_1_3 counts. Any other item from the inventory is
        // ignored here.
        if (item.mapName == MapName.ClassRoom_1_3 && item.objectName == GameObjectName.Hair)
        {
            hair.SetActive(true);
            hair2.SetActive(true);
            Singleton<Player>.Instance.bag.DeleteItem(item);
            // The flag is set before BaldDollInputHair is called.
            Singleton<CloseUpSceneMgr>.Instance.baldDollInputHair = true;
            Singleton<CloseUpSceneMgr>.Instance.BaldDollInputHair();
        }
    }

    private void OnDestroy()
    {
        Singleton<CloseupInventory>.Instance.ButtonClickEvent -= UseItem;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Clicks that UIMgr reports as UI clicks are not passed on to the scene.
            if (Singleton<UIMgr>.Instance.UIisClick())
            {
                return;
            }

            GameObject gObj = RayHelper.StartRay(cam);

            if (gObj == null)
            {
                return;
            }

            // Once the hair is on, clicking the doll does nothing.
            if (gObj.transform.name == "Doll" && !Singleton<CloseUpSceneMgr>.Instance.baldDollInputHair)
            {
                dialogueMgr.StartDialogue(dialogue, true);
            }
        }
    }
}
