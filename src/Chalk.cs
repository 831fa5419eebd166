/*
 * Handles a locker that opens with the name-card item and holds the chalk.
 * CloseUpSceneMgr.chalkLockerIsOpen and chalkLockerIsGetChalk keep the locker state and the pickup
 * across reloads. UseItem sets the first and Update sets the second.
 */
using UnityEngine;

public class Chalk : MonoBehaviour
{
    public DialogueMgr dialogueMgr;
    public Dialogue dialogue;

    public GameObject chalk;
    public Camera cam;

    public Animator recorderAnimator;

    void Awake()
    {
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("교실,Roy 캐비닛"));
        Singleton<CloseupInventory>.Instance.ButtonClickEvent += UseItem;
        // Hides the chalk if it was already taken.
        if (Singleton<CloseUpSceneMgr>.Instance.chalkLockerIsGetChalk)
        {
            chalk.SetActive(false);
        }
    }

    private void Start()
    {
        // The open animation is replayed in Start instead of Awake.
        if (Singleton<CloseUpSceneMgr>.Instance.chalkLockerIsOpen)
        {
            recorderAnimator.SetTrigger("LockerOpen");
        }
    }

    public void UseItem(GameObj item)
    {
        // The NameCard item of map ClassRoom_1_3 opens the locker and is removed from the bag.
        if (item.mapName == MapName.ClassRoom_1_3 && item.objectName == GameObjectName.NameCard)
        {
            recorderAnimator.SetTrigger("LockerOpen");
            Singleton<Player>.Instance.bag.DeleteItem(item);
            Singleton<CloseUpSceneMgr>.Instance.chalkLockerIsOpen = true;
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // While the locker is closed, each click outside the UI shows the dialogue and nothing
            // else.
            if (!Singleton<CloseUpSceneMgr>.Instance.chalkLockerIsOpen)
            {
                if (Singleton<UIMgr>.Instance.UIisClick())
                {
                    return;
                }
                dialogueMgr.StartDialogue(dialogue, true);
                return;
            }
            // mouse Pos
            Vector2 mousePos = cam.ScreenToWorldPoint(Input.mousePosition);
            Ray2D ray = new Ray2D(mousePos, Vector2.zero);
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);

            if (hit.collider == null)
            {
                return;
            }

            // Picking up the chalk hides it, adds CloseUpSceneMgr.chalk to the bag and stores the
            // flag that Awake checks.
            if (hit.transform.name == "Chalk")
            {
                hit.transform.gameObject.SetActive(false);
                Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.chalk);
                Singleton<CloseUpSceneMgr>.Instance.chalkLockerIsGetChalk = true;
            }
        }
    }

    private void OnDestroy()
    {
        Singleton<CloseupInventory>.Instance.ButtonClickEvent -= UseItem;
    }
}
