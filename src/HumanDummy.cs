/*
 * Close-up of an anatomy model whose dial lock stays dim and unusable until the microscope button
 * item is used on it. Using the button flashes a shadow ghost, whitens the label and the button,
 * and makes the BtnDialLock available. Solving that lock makes the head speak, swaps in the
 * dropped-eye sprite and shows the eye, which a click puts into the bag. Awake rebuilds all of
 * this from the bag and humanDummyUnlock.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HumanDummy : MonoBehaviour
{
    public GameObject shadowGhost;
    public GameObject speakText;
    public Animator headAnimator;
    public DialogueMgr dialogueMgr;

    private Dialogue dialogue;
    public Camera cam;

    public GameObject eye;

    public Sprite dropEyeHead;
    public Image head;

    public GameObject button;

    public Text text;

    public BtnDialLock btnDialLock;

    private void Awake()
    {
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("실험실,인체모형"));
        Singleton<CloseupInventory>.Instance.ButtonClickEvent += UseItem;
        btnDialLock.UnlockEvent += Unlock;

        // The button was used on an earlier visit, so the lock gets back its usable look and
        // state.
        if(Singleton<Player>.Instance.bag.UsedItem(Singleton<CloseUpSceneMgr>.Instance.microscopeButton))
        {
            text.color = Color.white;
            btnDialLock.available = true;
            button.GetComponent<Image>().color = Color.white;

            if (Singleton<CloseUpSceneMgr>.Instance.humanDummyUnlock == true)
            {
                speakText.SetActive(true);
                headAnimator.SetTrigger("Speak");
                head.sprite = dropEyeHead;

                // Shown only until taken; an eye already used on the doll does not show again.
                if (Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.eye) == false)
                {
                    eye.SetActive(true);
                }
                else
                {
                    eye.SetActive(false);
                }
            }
        }
    }
    
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Before the button is used, a click shows the dialogue. A click on UI leaves here
            // without the ray check.
            if (Singleton<Player>.Instance.bag.UsedItem(Singleton<CloseUpSceneMgr>.Instance.microscopeButton) == false)
            {
                if(Singleton<UIMgr>.Instance.UIisClick())
                {
                    return;
                }
                dialogueMgr.StartDialogue(dialogue, true);
            }

            GameObject rayObj = RayHelper.StartRay(cam);
            if(rayObj == null)
            {
                return;
            }

            if(rayObj.name == "Eye")
            {
                // Adds the eye only if it is not already held, then hides it.
                if (Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.eye) == false)
                {
                    Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.eye, true);
                    eye.SetActive(false);
                }
            }
        }
    }

    private IEnumerator AppearShadowGhost()
    {
        shadowGhost.SetActive(true);
        // Shows the ghost for one real-time second.
        yield return new WaitForSecondsRealtime(1f);
        shadowGhost.SetActive(false);
    }

    private void OnDestroy()
    {
        Singleton<CloseupInventory>.Instance.ButtonClickEvent -= UseItem;
        btnDialLock.UnlockEvent -= Unlock;
    }

    private void UseItem(GameObj item)
    {
        if (item.mapName == MapName.Laboratory && item.objectName == GameObjectName.MicroscopeButton)
        {
            StartCoroutine(AppearShadowGhost());

            text.color = Color.white;
            Singleton<Player>.Instance.bag.DeleteItem(item);
            btnDialLock.available = true;
            button.GetComponent<Image>().color = Color.white;
        }
    }

    private void Unlock()
    {
        speakText.SetActive(true);
        headAnimator.SetTrigger("Speak");
        // The eye appears only if it has not been taken yet.
        if (Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.eye) == false)
        {
            eye.SetActive(true);
        }
        head.sprite = dropEyeHead;

        // Stored on CloseUpSceneMgr so Awake can restore the solved head on later loads.
        Singleton<CloseUpSceneMgr>.Instance.humanDummyUnlock = true;
    }
}
