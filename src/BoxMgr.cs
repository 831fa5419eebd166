/*
 * Runs a close-up view of a locked box. Clicks are raycast to pick up a candle or show a dialogue,
 * an inventory item installs the number input part, and digit entries are checked against an
 * answer to open the box. Both flags live on CloseUpSceneMgr.Instance, and Start restores the open
 * state from them.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BoxMgr : MonoBehaviour
{
    public AudioSource boxOpenAudioSource;

    public DialogueMgr dialogueMgr;
    private Dialogue dialogue;

    public Camera cam;

    public GameObject candle;
    public GameObject emptyButton;

    public Image boxImage;
    public Sprite boxOpenSprite;

    public int[] answer;
    public int[] inputNum;

    private void Awake()
    {
        dialogue = new Dialogue(string.Empty, MultiLanguageSupporter.Instance.GetText("교실,상자"));

        if (CloseUpSceneMgr.Instance.inputBoxPart)
            emptyButton.SetActive(false);
        // Subscribed in Awake and removed in OnDestroy so the shared inventory never calls into a
        // destroyed instance.
        CloseupInventory.Instance.ButtonClickEvent += UseItem;
    }

    private void OnDestroy()
    {
        CloseupInventory.Instance.ButtonClickEvent -= UseItem;
    }

    public void UseItem(GameObj item)
    {
        if (item.mapName == MapName.ClassRoom_1_3 && item.objectName == GameObjectName.BoxButton)
        {
            CloseUpSceneMgr.Instance.inputBoxPart = true;
            emptyButton.SetActive(false);

            Player.Instance.bag.DeleteItem(item);
        }
    }

    void Start()
    {
        if (CloseUpSceneMgr.Instance.boxIsOpen)
        {
            boxImage.sprite = boxOpenSprite;
            boxOpenAudioSource.Play();

            // Shows the candle only if the player has not already taken it.
            if (Player.Instance.bag.ExistItem(CloseUpSceneMgr.Instance.candle))
                candle.SetActive(false);
            else
                candle.SetActive(true);
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            //Ray를 이용하여 해당 오브젝트 선택
            GameObject selectedObj = RayHelper.StartRay(cam);
            if (selectedObj == null)
                return;

            if (selectedObj.transform.name == "Candle")
            {
                Player.Instance.bag.AddItem(CloseUpSceneMgr.Instance.candle, true);
                candle.SetActive(false);
            }
            // The box dialogue appears only before the input part is installed.
            if (selectedObj.transform.name == "Box" && CloseUpSceneMgr.Instance.inputBoxPart == false)
            {
                dialogueMgr.StartDialogue(dialogue, true);
            }
        }
    }

    public void InputNum(int buttonNum, int currentNum)
    {
        if (!CloseUpSceneMgr.Instance.boxIsOpen && CloseUpSceneMgr.Instance.inputBoxPart)
        {
            // buttonNum must be below inputNum.Length, and the loop reads inputNum up to
            // answer.Length.
            inputNum[buttonNum] = currentNum;

            for (int i = 0; i < answer.Length; i++)
            {
                // Any mismatch exits early. For example, answer {1,2,3} with inputs {1,2,0} stays
                // closed until slot 2 becomes 3.
                if (inputNum[i] != answer[i]) return;
            }

            boxImage.sprite = boxOpenSprite;
            boxOpenAudioSource.Play();

            candle.SetActive(true);

            // Once this flag is set, later InputNum calls do nothing.
            CloseUpSceneMgr.Instance.boxIsOpen = true;
        }
    }
}
