/*
 * Runs the stained-tile close-up. Using the mop from the inventory sets washTile and plays the
 * cleaning animation, and Start plays the cleaned state again on later visits. Until the tile is
 * washed, clicking the blood opens a hint dialogue.
 */
using UnityEngine;

public class ToiletMopTile : MonoBehaviour
{
    public Camera cam;
    public DialogueMgr dialogueMgr;
    private Dialogue dialogue;
    public Animator bugAnimator;
    public Animator mopAnimator;

    void Awake()
    {
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("화장실,얼룩진 타일"));
        Singleton<CloseupInventory>.Instance.ButtonClickEvent += UseItem;
    }

    private void OnDestroy()
    {
        Singleton<CloseupInventory>.Instance.ButtonClickEvent -= UseItem;
    }

    private void Start()
    {
        if(Singleton<CloseUpSceneMgr>.Instance.washTile)
        {
            mopAnimator.SetTrigger("Clean");
        }

        // The bug animation is triggered on every load, whether or not the tile is washed.
        bugAnimator.SetTrigger("Bug");
    }

    void UseItem(GameObj item)
    {
        if(item.mapName == MapName.RestRoom && item.objectName == GameObjectName.Mop)
        {
            Singleton<CloseUpSceneMgr>.Instance.washTile = true;
            Singleton<Player>.Instance.bag.DeleteItem(item);
            mopAnimator.SetTrigger("Mop");
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            GameObject clickObject = RayHelper.StartRay(cam);

            if (clickObject == null)
            {
                return;
            }

            if(clickObject.name == "Blood" && !Singleton<CloseUpSceneMgr>.Instance.washTile)
            {
                // The UI check only runs once the blood has been hit.
                if (Singleton<UIMgr>.Instance.UIisClick())
                {
                    return;
                }
                dialogueMgr.StartDialogue(dialogue, true);
            }
        }
    }
}
