/*
 * Runs the laboratory notebook close-up. rotLock's UnlockEvent opens the drawer and sets
 * whoAmIUnlock. Using HeadDollPaper shows the paper, and using Spoide wets the book and plays the
 * blood-cleaning animation. Clicking the item in the scene adds LaboratoryBoxPart to the bag.
 * Start rebuilds all of this from the bag and the flag on every load.
 */
using UnityEngine;

public class WhoAmI : MonoBehaviour
{
    public Animator bloodAnimator;
    public GameObject blood;
    public Camera cam;
    public DialogueMgr dialogueMgr;
    private Dialogue dialogue;
    public RotationLock rotLock;
    public Animator wetBookAnimator;
    public Animator drawerAnimator;
    public GameObject paper;
    public GameObject item;

    private void Awake()
    {
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("실험실,공책"));
        rotLock.UnlockEvent += Unlock;
        Singleton<CloseupInventory>.Instance.ButtonClickEvent += UseItem;
    }

    private void OnDestroy()
    {
        rotLock.UnlockEvent -= Unlock;
        Singleton<CloseupInventory>.Instance.ButtonClickEvent -= UseItem;
    }

    void Start()
    {
        // UsedItem restores the results of items already used, while ExistItem checks items
        // taken, held or used.
        if(Singleton<Player>.Instance.bag.UsedItem(Singleton<CloseUpSceneMgr>.Instance.headDollPaper))
        {
            paper.SetActive(true);
        }

        if(Singleton<Player>.Instance.bag.UsedItem(Singleton<CloseUpSceneMgr>.Instance.spoide))
        {
            wetBookAnimator.SetTrigger("Wet");
            // On a reload, the blood is simply hidden instead of replaying its Clean animation.
            blood.SetActive(false);
        }

        if(Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.LaboratoryBoxPart))
        {
            item.SetActive(false);
        }

        if(Singleton<CloseUpSceneMgr>.Instance.whoAmIUnlock)
        {
            drawerAnimator.SetTrigger("Open");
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

            else if(clickObject.name == "Item")
            {
                item.SetActive(false);
                Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.LaboratoryBoxPart);
            }

            else if(clickObject.name == "Book" && !Singleton<Player>.Instance.bag.UsedItem(Singleton<CloseUpSceneMgr>.Instance.headDollPaper))
            {
                // The notebook hint appears until the head-doll paper has been used. Clicks over
                // UI are ignored.
                if (Singleton<UIMgr>.Instance.UIisClick())
                {
                    return;
                }
                dialogueMgr.StartDialogue(dialogue, true);
            }
        }
    }

    void Unlock()
    {
        drawerAnimator.SetTrigger("Open");
        Singleton<CloseUpSceneMgr>.Instance.whoAmIUnlock = true;
    }

    void UseItem(GameObj item)
    {
        if(item.mapName == MapName.Laboratory && item.objectName == GameObjectName.HeadDollPaper)
        {
            // Each accepted item is removed from the bag before its effect is shown.
            Singleton<Player>.Instance.bag.DeleteItem(item);
            paper.SetActive(true);
        }

        else if (item.mapName == MapName.Laboratory && item.objectName == GameObjectName.Spoide)
        {
            Singleton<Player>.Instance.bag.DeleteItem(item);
            wetBookAnimator.SetTrigger("Wet");
            bloodAnimator.SetTrigger("Clean");
        }
    }
}
