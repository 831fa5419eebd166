/*
 * Close-up of a box opened by a string quiz. The box part item must be placed in its slot before
 * the quiz input field accepts input. Clicks before that show a dialogue. Clicks after it enable
 * the field and let the player take the art room key from the box. Unlocking sets
 * laboratoryBoxUnlock, opens the box and saves. Awake and Start restore the key, part and box
 * state on reload.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaboratoryBox : MonoBehaviour
{
    public Camera cam;
    public StringQuiz stringQuiz;
    public Animator boxAnimator;
    public GameObject item;
    public GameObject part;
    public DialogueMgr dialogueMgr;

    private Dialogue dialogue;

    public InputField inputField;

    private void Awake()
    {
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("실험실,상자"));
        // The field starts locked. Update enables it on the first click after the part is placed,
        // which also holds after a reload.
        inputField.interactable = false;
        stringQuiz.UnlockEvent += Unlock;
        // Hides the key once it has been taken, held or used.
        if (Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.artRoomKey) == true)
        {
            item.SetActive(false);
        }
        if(Singleton<Player>.Instance.bag.UsedItem(Singleton<CloseUpSceneMgr>.Instance.LaboratoryBoxPart))
        {
            part.GetComponent<Image>().color = Color.white;
        }
        Singleton<CloseupInventory>.Instance.ButtonClickEvent += UseItem;
    }

    private void Start()
    {
        if (Singleton<CloseUpSceneMgr>.Instance.laboratoryBoxUnlock == true)
        {
            boxAnimator.SetTrigger("IsOpen");
        }
    }

    private void OnDestroy()
    {
        stringQuiz.UnlockEvent -= Unlock;
        Singleton<CloseupInventory>.Instance.ButtonClickEvent -= UseItem;
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (Singleton<Player>.Instance.bag.UsedItem(Singleton<CloseUpSceneMgr>.Instance.LaboratoryBoxPart) == false)
            {
                inputField.interactable = false;
                if (Singleton<UIMgr>.Instance.UIisClick()) { return; }
                dialogueMgr.StartDialogue(dialogue, true);
            }
            else
            {
                inputField.interactable = true;
                GameObject rayObj = RayHelper.StartRay(cam);
                if(rayObj == null)
                {
                    return;
                }
                if(rayObj.name == "Item")
                {
                    // Hides the clicked object itself, then adds the key to the bag.
                    rayObj.SetActive(false);
                    Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.artRoomKey, true);
                }
            }
        }
    }

    private void UseItem(GameObj item)
    {
        if(item.mapName == MapName.Laboratory && item.objectName == GameObjectName.BoxPart)
        {
            // The whitened part image is the visible sign that the part was placed.
            part.GetComponent<Image>().color = Color.white;
            Singleton<Player>.Instance.bag.DeleteItem(item);
        }
    }

    private void Unlock()
    {
        // The flag keeps a repeated unlock event from opening and saving a second time.
        if(Singleton<CloseUpSceneMgr>.Instance.laboratoryBoxUnlock == false)
        {
            Singleton<CloseUpSceneMgr>.Instance.laboratoryBoxUnlock = true;
            boxAnimator.SetTrigger("IsOpen");
            Singleton<SaveMgr>.Instance.Saving();
        }
    }

}
