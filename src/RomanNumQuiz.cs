/*
 * Runs the rest-room panel close-up, with a numeric dial, a screwed-on board and three pickups.
 * numDial's UnLockEvent calls Unlock, which sets romanIsUnlock and opens the door. Only after that
 * does Update react to clicks, letting the player zoom into the panel and take the bucket, mop and
 * spray. Using the screwdriver afterwards sets romanBoardIsOpen and opens the board, which makes
 * the spray clickable. Awake and Start rebuild this state from the bag and the CloseUpSceneMgr
 * flags on every load.
 */
using UnityEngine;

public class RomanNumQuiz : MonoBehaviour
{
    public DialogueMgr dialogueMgr;
    private Dialogue dialogue;
    public GameObject bucket;
    public GameObject mop;
    public GameObject spray;
    public GameObject board;
    public Camera cam;
    public Animator doorAnimator;
    public Animator romanAnimator;
    public Animator boardAnimator;
    public Animator closeUpAnimator;
    public NumDial numDial;

    void Awake()
    {
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("화장실,닫힌 철판"));
        Singleton<CloseupInventory>.Instance.ButtonClickEvent += UseItem;
        numDial.UnLockEvent += Unlock;

        // Pickups already in the bag stay hidden when the scene loads.
        if (Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.mop))
        {
            mop.SetActive(false);
        }

        if (Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.spray))
        {
            spray.SetActive(false);
        }

        if (Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.emptyBucket))
        {
            bucket.SetActive(false);
        }

    }

    private void OnDestroy()
    {
        Singleton<CloseupInventory>.Instance.ButtonClickEvent -= UseItem;
        numDial.UnLockEvent -= Unlock;
    }

    void Start()
    {
        if (Singleton<CloseUpSceneMgr>.Instance.romanIsUnlock)
        {
            romanAnimator.SetTrigger("FadeOut");
            doorAnimator.SetTrigger("IsOpen");
        }

        // Restoring an open board also re-enables the spray collider, which UseItem would
        // otherwise enable.
        if(Singleton<CloseUpSceneMgr>.Instance.romanBoardIsOpen)
        {
            boardAnimator.SetTrigger("IsOpen");
            spray.GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    void Update()
    {
        // Before the dial is solved, every click is ignored, zoom included.
        if (!Singleton<CloseUpSceneMgr>.Instance.romanIsUnlock)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (Singleton<UIMgr>.Instance.UIisClick())
            {
                return;
            }

            GameObject clickObject = RayHelper.StartRay(cam);

            // A click that hits nothing zooms back out.
            if(clickObject == null)
            {
                closeUpAnimator.SetBool("CloseUp", false);
                return;
            }

            switch (clickObject.name)
            {
                case "Bucket":
                    bucket.SetActive(false);
                    Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.emptyBucket);
                    break;

                case "Mop":
                    mop.SetActive(false);
                    Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.mop);
                    break;

                case "Spray":
                    spray.SetActive(false);
                    Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.spray);
                    break;

                case "CloseUpArea":
                    // The hint only appears while the board is still screwed shut. The zoom-in
                    // happens either way.
                    if (!Singleton<CloseUpSceneMgr>.Instance.romanBoardIsOpen)
                    {
                        dialogueMgr.StartDialogue(dialogue, true);
                    }
                    closeUpAnimator.SetBool("CloseUp", true);
                    break;

                default:

                    break;
            }
        }
    }

    void UseItem(GameObj item)
    {       
        // The screwdriver does nothing before the dial is solved. Once it is used, it is removed
        // from the bag.
        if(Singleton<CloseUpSceneMgr>.Instance.romanIsUnlock && item.mapName == MapName.RestRoom && item.objectName == GameObjectName.ScrewDriver)
        {
            Singleton<CloseUpSceneMgr>.Instance.romanBoardIsOpen = true;
            boardAnimator.SetTrigger("IsOpen");

            Singleton<Player>.Instance.bag.DeleteItem(item);
            spray.GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    void Unlock()
    {
        // This guard keeps a repeated unlock event from retriggering the animations.
        if(!Singleton<CloseUpSceneMgr>.Instance.romanIsUnlock)
        {
            Singleton<CloseUpSceneMgr>.Instance.romanIsUnlock = true;
            romanAnimator.SetTrigger("FadeOut");
            doorAnimator.SetTrigger("IsOpen");
        }
    }
}
