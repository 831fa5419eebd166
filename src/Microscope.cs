/*
 * Close-up of a microscope. Using the lens from the close-up inventory shows a ghost, zooms in and
 * makes the number dial usable. Solving the dial sets microscopeUnlock and reveals a button, which
 * a click puts into the bag. Before the lens is used, clicks show a dialogue. Start restores the
 * zoom, dial availability and button visibility from the bag and the flag.
 */
using UnityEngine;

public class Microscope : MonoBehaviour
{
    public GameObject ghost;
    public NumDial numDial;
    public DialogueMgr dialogueMgr;

    private Dialogue dialogue;
    public Camera cam;
    public GameObject button;
    public Animator zoomInAnimator;
    private void Awake()
    {
        // 상호작용 대사 초기화
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("실험실,현미경"));

        // 이벤트 등록
        Singleton<CloseupInventory>.Instance.ButtonClickEvent += UseItem;
        numDial.UnLockEvent += UnLock;

    }

    private void Start()
    {
        if (Singleton<Player>.Instance.bag.UsedItem(Singleton<CloseUpSceneMgr>.Instance.microscopeLens) == true)
        {
            zoomInAnimator.SetTrigger("ZoomIn");
            numDial.Available = true;
        }
        if(Singleton<CloseUpSceneMgr>.Instance.microscopeUnlock == true)
        {
            // The button is shown again only while the player does not hold it.
            if (Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.microscopeButton) == true)
            {
                button.SetActive(false);
            }
            else
            {
                button.SetActive(true);
            }
        }
    }

    private void OnDestroy()
    {
        // 이벤트 제거
        Singleton<CloseupInventory>.Instance.ButtonClickEvent -= UseItem;
        numDial.UnLockEvent -= UnLock;
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A click on UI is ignored entirely, before both the dialogue and the ray check.
            if (Singleton<UIMgr>.Instance.UIisClick()) { return; }

            if(Singleton<Player>.Instance.bag.UsedItem(Singleton<CloseUpSceneMgr>.Instance.microscopeLens) == false)
            {
                dialogueMgr.StartDialogue(dialogue, true);
            }

            // The ray check runs whether or not the lens is used, but the button is only visible
            // after the dial is solved.
            GameObject rayObj = RayHelper.StartRay(cam);
            if(rayObj == null)
            {
                return;
            }
            if(rayObj.name == "Button")
            {
                button.SetActive(false);
                // 보기 위한 버튼 습득
                Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.microscopeButton, true);
            }
        }
    }

    private void UseItem(GameObj item)
    {
        if(item.mapName == MapName.Laboratory && item.objectName == GameObjectName.Lens)
        {
            // 귀신 생성
            ghost.SetActive(true);
            Singleton<Player>.Instance.bag.DeleteItem(item);

            zoomInAnimator.SetTrigger("ZoomIn");
            // 숫자 다이얼 사용 가능 상태
            numDial.Available = true;
        }
    }

    private void UnLock()
    {
        Singleton<CloseUpSceneMgr>.Instance.microscopeUnlock = true;

        // Shows the button only if it is not already in the bag.
        if (Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.microscopeButton) == false)
        {
            button.SetActive(true);
        }
    }
}
