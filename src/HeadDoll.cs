/*
 * Close-up of a doll missing an eye. Before the eye item is used, clicks show a dialogue. Using
 * the eye from the close-up inventory puts it in place, opens the mouth and flashes a ghost for
 * one second. With the eye in place, clicking the paper in the mouth adds it to the bag once.
 * Awake rebuilds the eye, mouth and paper state from the bag on each load.
 */
using System.Collections;
using UnityEngine;

public class HeadDoll : MonoBehaviour
{
    public GameObject eyesGhost;
    public GameObject paper;
    public Animator headDollAnimator;
    public Camera cam;
    public DialogueMgr dialogueMgr;

    private Dialogue dialogue;

    public GameObject eye;

    private IEnumerator AppearEyes()
    {
        yield return null;

        eyesGhost.SetActive(true);
        // A real-time wait, so the ghost disappears after one second even while time is paused.
        yield return new WaitForSecondsRealtime(1f);
        eyesGhost.SetActive(false);
    }

    private void Awake()
    {
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("실험실,눈알이 빠진 인형"));
        Singleton<CloseupInventory>.Instance.ButtonClickEvent += UseItem;
        if (Singleton<Player>.Instance.bag.UsedItem(Singleton<CloseUpSceneMgr>.Instance.eye) == true)
        {
            eye.SetActive(true);
            // If the paper was already taken, the mouth is not opened and the paper stays hidden.
            // Otherwise the mouth opens with the paper showing.
            if (Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.headDollPaper) == true)
            {
                paper.SetActive(false);
            }
            else
            {
                // 입 펼쳐진 상태
                headDollAnimator.SetTrigger("MouthOpen");
                paper.SetActive(true);
            }
        }
    }
    private void OnDestroy()
    {
        Singleton<CloseupInventory>.Instance.ButtonClickEvent -= UseItem;
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (Singleton<Player>.Instance.bag.UsedItem(Singleton<CloseUpSceneMgr>.Instance.eye) == false)
            {
                if (Singleton<UIMgr>.Instance.UIisClick()) { return; }
                dialogueMgr.StartDialogue(dialogue, true);
            }
            else
            {
                GameObject rayObj = RayHelper.StartRay(cam);
                if(rayObj == null)
                {
                    return;
                }
                if(rayObj.name == "Item")
                {
                    paper.SetActive(false);
                    // The bag check keeps a second click from adding the paper twice.
                    if (Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.headDollPaper) == false)
                    {
                        Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.headDollPaper, true);
                    }
                }
            }
        }

    }
    private void UseItem(GameObj item)
    {
        // Only the laboratory eye item counts; other items are ignored.
        if(item.mapName == MapName.Laboratory && item.objectName == GameObjectName.Eye)
        {
            Singleton<Player>.Instance.bag.DeleteItem(item);
            eye.SetActive(true);
            // 눈알 재생
            headDollAnimator.SetTrigger("MouthOpen");
            StartCoroutine(AppearEyes());
        }
    }
}
