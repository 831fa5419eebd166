/*
 * Runs the classroom blackboard puzzle. Using the chalk item opens the input field for a
 * StringQuiz answer. When StringQuiz raises UnlockEvent, the chalk is used up, the board is marked
 * solved and a stick falls. The stick can then be picked up into the bag. The flags boardIsSolved
 * and boardIsGetStick on CloseUpSceneMgr keep this progress across reloads. Awake restores it from
 * them, and Update branches on them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Board : MonoBehaviour
{
    public Camera cam;
    public GameObject stick;
    public DialogueMgr dialogueMgr;
    private Dialogue dialogue;
    private Dialogue stickDialogue;
    public Animator stickAnimator;
    public InputField inputField;
    public string hintString;
    private string inputString;
    public StringQuiz stringQuiz;

    private void Awake()
    {
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("교실,칠판"));
        stickDialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("교실,칠판 막대기"));
        stringQuiz.UnlockEvent += Unlock;
        Singleton<CloseupInventory>.Instance.ButtonClickEvent += UseItem;

        // Typing stays off until the chalk item is used.
        inputField.interactable = false;

        if (Singleton<CloseUpSceneMgr>.Instance.boardIsGetStick)
        {
            stick.SetActive(false);
        }

        // On reload after solving, this replays the fall animation and shows hintString in the
        // field instead of the player's earlier input.
        if (Singleton<CloseUpSceneMgr>.Instance.boardIsSolved)
        {
            stickAnimator.SetTrigger("FallStick");
            inputField.text = hintString;
        }
    }

    /// <summary>
    /// Using the chalk makes the field editable and focuses it. Each later mouse click in Update
    /// turns editing off again.
    /// </summary>
    public void UseItem(GameObj gObj)
    {
        if (gObj.mapName == MapName.ClassRoom_1_3 && gObj.objectName == GameObjectName.Chalk)
        {
            inputField.interactable = true;
            inputField.ActivateInputField();
        }
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Editing is turned off before the raycast, so any click, even one that hits nothing,
            // makes the field read-only.
            inputField.interactable = false;
            GameObject gObj = RayHelper.StartRay(cam);
            if (gObj == null)
            {
                return;
            }
            // Before the board is solved, clicks on the board or the stick only show their
            // dialogue and then return, so the stick cannot be taken yet. After solving, the
            // UIisClick check is skipped.
            if (!Singleton<CloseUpSceneMgr>.Instance.boardIsSolved)
            {
                if (Singleton<UIMgr>.Instance.UIisClick())
                {
                    return;
                }
                if (gObj.transform.name == "BoardCollider")
                {
                    dialogueMgr.StartDialogue(dialogue, true);
                    return;
                }
                else if (gObj.transform.name == "StickCollider")
                {
                    dialogueMgr.StartDialogue(stickDialogue, true);
                    return;
                }
            }

            // Reached only once the board is solved. Clicking the stick hides it, records the
            // pickup and adds CloseUpSceneMgr.stick to the bag.
            if(gObj.transform.name == "StickCollider")
            {
                stick.SetActive(false);
                Singleton<CloseUpSceneMgr>.Instance.boardIsGetStick = true;
                Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.stick);
            }
        }
    } 

    private void Unlock()
    {
        // The guard makes repeated UnlockEvent calls delete the chalk and trigger FallStick only
        // once.
        if (!Singleton<CloseUpSceneMgr>.Instance.boardIsSolved)
        {
            Singleton<Player>.Instance.bag.DeleteItem(Singleton<CloseUpSceneMgr>.Instance.chalk);
            Singleton<CloseUpSceneMgr>.Instance.boardIsSolved = true;
            stickAnimator.SetTrigger("FallStick");
        }
    }

    private void OnDestroy()
    {
        stringQuiz.UnlockEvent -= Unlock;
        Singleton<CloseupInventory>.Instance.ButtonClickEvent -= UseItem;
    }
}
