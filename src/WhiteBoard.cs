/*
 * Runs the laboratory whiteboard close-up. Using the marker item enables and focuses an input
 * field. stringQuiz then raises UnlockEvent, and Unlock removes the marker from the bag, sets
 * whiteBoardUnlock and shows breakArea, where the lens can be picked up. Awake restores breakArea
 * and hides a lens already in the bag.
 */
using UnityEngine;
using UnityEngine.UI;

public class WhiteBoard : MonoBehaviour
{
    public GameObject breakArea;
    public GameObject lens;
    public Camera cam;
    public DialogueMgr dialogueMgr;
    private Dialogue dialogue;
    public InputField inputField;
    public StringQuiz stringQuiz;

    void Awake()
    {
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("실험실,화이트보드"));
        stringQuiz.UnlockEvent += Unlock;

        Singleton<CloseupInventory>.Instance.ButtonClickEvent += UseItem;

        // Typing stays off until the marker is used.
        inputField.interactable = false;

        if (Singleton<CloseUpSceneMgr>.Instance.whiteBoardUnlock)
        {
            breakArea.SetActive(true);

            if (Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.microscopeLens))
            {
                lens.SetActive(false);
            }
        }
    }

    public void UseItem(GameObj gObj)
    {
        if(gObj.mapName == MapName.Laboratory && gObj.objectName == GameObjectName.Marker)
        {
            inputField.interactable = true;
            inputField.ActivateInputField();
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Every mouse press turns typing off again, so the marker has to be used again before
            // the next input.
            inputField.interactable = false;

            GameObject clickObject = RayHelper.StartRay(cam);

            if (clickObject == null)
            {
                return;
            }

            // The hint only shows while the board is locked and the click is not on UI.
            if (clickObject.transform.name == "WhiteBoard" && !Singleton<CloseUpSceneMgr>.Instance.whiteBoardUnlock)
            {
                if (Singleton<UIMgr>.Instance.UIisClick())
                {
                    return;
                }
                dialogueMgr.StartDialogue(dialogue, true);
            }

            else if (clickObject.name == "Lens")
            {
                lens.SetActive(false);
                Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.microscopeLens);
            }
        }
    }

    void Unlock()
    {
        // Unlock acts only once. Repeated events neither delete the marker again nor change any
        // other state.
        if(!Singleton<CloseUpSceneMgr>.Instance.whiteBoardUnlock)
        {
            Singleton<Player>.Instance.bag.DeleteItem(Singleton<CloseUpSceneMgr>.Instance.marker);
            Singleton<CloseUpSceneMgr>.Instance.whiteBoardUnlock = true;
            breakArea.SetActive(true);
        }
    }

    private void OnDestroy()
    {
        Singleton<CloseupInventory>.Instance.ButtonClickEvent -= UseItem;
        stringQuiz.UnlockEvent -= Unlock;
    }
}
