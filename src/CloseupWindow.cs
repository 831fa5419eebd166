/*
 * Drives the window closeup scene. Using the stick item from the closeup inventory raises the
 * blind, and after that the box part can be clicked to drop it into the player's bag. Whether the
 * window is open is kept in the shared CloseUpSceneMgr flag, so Start can replay the blind
 * animation and hide a box part that was already collected when the scene loads again. Clicking
 * the blind shows a localized line, and the back button calls the additive scene setup before
 * unloading this scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CloseupWindow : MonoBehaviour
{
    public DialogueMgr dialogueMgr;
    Dialogue dialogue;

    public GameObject stick;
    public AudioSource blindAudioSource;

    public Camera cam;
    public GameObject boxPart;
    public Animator blinderAnimator;
    public Animator windowAnimator;

    private void Awake()
    {
        // Built once with an empty speaker name and text looked up by key, then reused on every
        // blind click.
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("교실,창문"));
        // Paired with the unsubscribe in OnDestroy so a destroyed window gets no more inventory
        // clicks.
        Singleton<CloseupInventory>.Instance.ButtonClickEvent += UseItem;
    }

    private void OnDestroy()
    {
        Singleton<CloseupInventory>.Instance.ButtonClickEvent -= UseItem;
    }

    public void UseItem(GameObj item)
    {
        // Only the stick belonging to ClassRoom_1_3 opens the blind; any other item clicked here
        // is ignored.
        if (item.mapName == MapName.ClassRoom_1_3 && item.objectName == GameObjectName.Stick)
        {
            // The flag is set first so that Start on a later load and the BoxPart click in Update
            // both treat the window as open.
            Singleton<CloseUpSceneMgr>.Instance.windowIsOpen = true;
            blinderAnimator.SetTrigger("Open");
            blindAudioSource.Play();
            Singleton<Player>.Instance.bag.DeleteItem(item);
        }
    }

    private void Start()
    {
        if (Singleton<CloseUpSceneMgr>.Instance.windowIsOpen)
        {
            blinderAnimator.SetTrigger("Open");
            blindAudioSource.Play();
            // The box part is hidden only when the window is open and the part is already in the
            // bag.
            if (Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.windowBoxPart))
            {
                boxPart.SetActive(false);
            }
        }
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            GameObject clickedObject = RayHelper.StartRay(cam);

            if (clickedObject == null)
                return;

            if (clickedObject.transform.name == "Blind")
            {
                // A click that landed on UI does not also start the blind dialogue.
                if (Singleton<UIMgr>.Instance.UIisClick()) return;
                
                dialogueMgr.StartDialogue(dialogue, true);
            }

            if (clickedObject.transform.name == "BoxPart")
            {
                // While the blind is down the box part can't be taken; the click does nothing.
                if (Singleton<CloseUpSceneMgr>.Instance.windowIsOpen)
                {
                    windowAnimator.SetTrigger("Fall");
                    clickedObject.transform.gameObject.SetActive(false);
                    Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.windowBoxPart, true);
                }
            }
        }
    }

    public void BackButtonClick()
    {
        Singleton<SceneMgr>.Instance.AdditiveSceneInit(true);
        SceneManager.UnloadSceneAsync("Window");
    }
}
