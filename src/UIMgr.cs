using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The main scene's UI: dialogue box, top panel fade, save button, close-up inventory slots and
/// the mix button.
/// </summary>
public class UIMgr : Singleton<UIMgr>
{
    public DialogueMgr dialogueMgr;
    public Animator topPanelAnimator;
    public GameObject saveButton;
    // 근접 화면 인벤토리 슬롯
    public CloseupInventoryItem[] closeupInventoryItems;

    private void Start()
    {
        // Subscribed in Start so the Player is awake; the slots are filled once for a bag loaded
        // before this.
        Singleton<Player>.Instance.bag.ChangeEvent += SetCloseupInventory;
        SetCloseupInventory();
    }

    // UI를 클릭했는지
    public bool UIisClick()
    {
        return EventSystem.current.IsPointerOverGameObject();
    }

    public void OpenDialogue(Dialogue dialogue)
    {
        // While the main scene is held (time scale 0) only a close-up line, which waits in real
        // time, can finish.
        dialogueMgr.StartDialogue(dialogue, Time.timeScale == 0);
    }

    public void TopPanelFadeInOut()
    {
        topPanelAnimator.SetTrigger("FadeInOut");
    }

    // 가방의 아이템으로 슬롯을 채우고 남은 슬롯은 숨김
    public void SetCloseupInventory()
    {
        var belongings = Singleton<Player>.Instance.bag.Belongings;
        for (int i = 0; i < closeupInventoryItems.Length; i++)
        {
            if (i < belongings.Count)
            {
                closeupInventoryItems[i].gameObj = belongings[i];
                closeupInventoryItems[i].SetImage();
                closeupInventoryItems[i].gameObject.SetActive(true);
            }
            else
            {
                closeupInventoryItems[i].gameObject.SetActive(false);
            }
        }
    }

    // 조합 버튼
    public void MixButtonClick()
    {
        GameObj result = Singleton<MixObjectMgr>.Instance.MixItem(out Mix mix, out bool isMixed);
        if (isMixed)
        {
            Singleton<Player>.Instance.bag.AddItem(result, true);
        }
    }
}
