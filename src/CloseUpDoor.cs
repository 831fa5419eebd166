/*
 * Runs the classroom door close-up. Using the dial item fits the dial, the dial UI appears on
 * click, and CloseUpDialMgr.UnlockEvent unlocks the door, saves and plays the door-open animation.
 * Clicking the open door unloads this additive scene. The CloseUpSceneMgr flags
 * closeUpDoorInputDial, closeUpDoorUnlock and closeUpDoorOneTimeGhost hold the progress. Awake and
 * Start replay that progress on reload.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CloseUpDoor : MonoBehaviour
{
    public CloseUpDialMgr closeUpDialMgr;
    public Camera cam;
    public DialogueMgr dialogueMgr;
    private Dialogue dialogue;

    public Animator dialAnimator;
    public Animator doorAnimator;

    public Image inputDialImage;
    public Color inputDialColor;

    public GameObject dial;

    public string currentScene;

    void Awake()
    {
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("교실,문"));
        // The Ghost bool stays true until OpenDoorAnim sets closeUpDoorOneTimeGhost, so it is on
        // only for visits before the door first opens.
        doorAnimator.SetBool("Ghost", !Singleton<CloseUpSceneMgr>.Instance.closeUpDoorOneTimeGhost);
        Singleton<CloseupInventory>.Instance.ButtonClickEvent += UseItem;
        closeUpDialMgr.UnlockEvent += DialUnlock;

        if (Singleton<CloseUpSceneMgr>.Instance.closeUpDoorInputDial)
        {
            inputDialImage.color = inputDialColor;
        }
    }

    private void Start()
    {
        if (Singleton<CloseUpSceneMgr>.Instance.closeUpDoorUnlock)
        {
            OpenDoorAnim();
        }
    }

    private void OnDestroy()
    {
        Singleton<CloseupInventory>.Instance.ButtonClickEvent -= UseItem;
        closeUpDialMgr.UnlockEvent -= DialUnlock;
    }

    public void UseItem(GameObj item)
    {
        // The dial can be fitted only once. The bag entry removed is CloseUpSceneMgr.dial, not the
        // item argument.
        if (item.mapName == MapName.ClassRoom_1_3 && item.objectName == GameObjectName.Dial && !Singleton<CloseUpSceneMgr>.Instance.closeUpDoorInputDial)
        {
            inputDialImage.color = inputDialColor;
            Singleton<Player>.Instance.bag.DeleteItem(Singleton<CloseUpSceneMgr>.Instance.dial);
            Singleton<CloseUpSceneMgr>.Instance.closeUpDoorInputDial = true;
        }
    }

    public void DialUnlock()
    {
        // The guard keeps the save and the animations to the first match only.
        if (!Singleton<CloseUpSceneMgr>.Instance.closeUpDoorUnlock)
        {
            Singleton<CloseUpSceneMgr>.Instance.closeUpDoorUnlock = true;
            // islock is derived from the flag set on the line above, so it becomes false.
            Singleton<CloseUpSceneMgr>.Instance.doorCloseUp.islock = !Singleton<CloseUpSceneMgr>.Instance.closeUpDoorUnlock;
            dialAnimator.SetTrigger("FadeOut");
            OpenDoorAnim();
            // save
            Singleton<SaveMgr>.Instance.Saving();
        }
    }

    private void OpenDoorAnim()
    {
        dial.SetActive(false);
        doorAnimator.SetTrigger("IsOpen");
        Singleton<CloseUpSceneMgr>.Instance.closeUpDoorOneTimeGhost = true;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            GameObject gObj = RayHelper.StartRay(cam);
            if (gObj == null)
            {
                return;
            }

            // Before unlocking, clicking the dial shows dialogue until the dial is fitted, and
            // after that it fades in the dial UI.
            if (gObj.transform.name == "Dial" && !Singleton<CloseUpSceneMgr>.Instance.closeUpDoorUnlock)
            {
                if (!Singleton<CloseUpSceneMgr>.Instance.closeUpDoorInputDial)
                {
                    dialogueMgr.StartDialogue(dialogue, true);
                }
                else
                {
                    dialAnimator.SetTrigger("FadeIn");
                }
            }

            if (Singleton<CloseUpSceneMgr>.Instance.closeUpDoorUnlock && gObj.transform.name == "DoorImage")
            {
                BackScene();
            }
        }
    }

    /// <summary>
    /// Calls SceneMgr.AdditiveSceneInit first, then starts unloading the scene named by
    /// currentScene asynchronously.
    /// </summary>
    public void BackScene()
    {
        Singleton<SceneMgr>.Instance.AdditiveSceneInit();
        SceneManager.UnloadSceneAsync(currentScene);
    }
}
