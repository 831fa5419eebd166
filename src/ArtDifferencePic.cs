/*
 * Runs a spot-the-difference frame that works only after the picture piece has been placed from
 * the inventory. A click on one of four hidden spots marks it with an O. A click elsewhere on the
 * frame marks an X and goes to hitBg. IsUnlock opens the frame once all four spots are found and
 * stores the unlock in CloseUpSceneMgr, after which the Button inside can be taken as an item.
 * Awake replays the placed piece and the opened frame on reload.
 */
using UnityEngine;

public class ArtDifferencePic : MonoBehaviour
{
    public AudioSource unlockPictureAudioSource;
    public AudioSource pencilAudioSource;
    public Animator frameAnimator;
    public GameObject button;
    public DialogueMgr dialogueMgr;
    private Dialogue dialogue;
    public Camera cam;
    public GameObject prefab_O;
    public GameObject prefab_X;
    public Transform parent;
    public RectTransform parentRt;
    public HitBackground hitBg;
    public Animator pieceAnimator;

    /// <summary>
    /// Passed by reference to hitBg.Hit on every miss, so that method can change this field
    /// directly.
    /// </summary>
    public int opportunity;

    /// <summary>
    /// Found flags for HideImage1 to HideImage4; they live only on this instance, so the found
    /// marks reset on reload while the saved unlock does not.
    /// </summary>
    bool oneTime1 = false;
    bool oneTime2 = false;
    bool oneTime3 = false;
    bool oneTime4 = false;

    void Awake()
    {
        dialogue = new Dialogue(string.Empty, MultiLanguageSupporter.Instance.GetText("미술실,액자"));
        CloseupInventory.Instance.ButtonClickEvent += UseItem;

        if (Player.Instance.bag.UsedItem(CloseUpSceneMgr.Instance.pieceOfDifferencePicture))
        {
            pieceAnimator.SetTrigger("FadeOut");
        }

        if (CloseUpSceneMgr.Instance.artDifferencePicUnlock)
        {
            frameAnimator.SetTrigger("IsOpen");
            unlockPictureAudioSource.Play();

            if (Player.Instance.bag.ExistItem(CloseUpSceneMgr.Instance.artDifferencePicbutton))
            {
                button.SetActive(false);
            }
        }
    }

    private void OnDestroy()
    {
        CloseupInventory.Instance.ButtonClickEvent -= UseItem;
    }

    void UseItem(GameObj item)
    {
        if (item.mapName == MapName.Art
            && item.objectName == GameObjectName.PieceOfDifferencePicture)
        {
            // The piece removed is the scene manager's pieceOfDifferencePicture, which Awake and
            // Update also test with UsedItem.
            Player.Instance.bag.DeleteItem(CloseUpSceneMgr.Instance.pieceOfDifferencePicture);
            pieceAnimator.SetTrigger("FadeOut");

            // 액자 사라질때 강제저장 하도록
            SaveMgr.Instance.Saving();
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && Player.Instance.bag.UsedItem(CloseUpSceneMgr.Instance.pieceOfDifferencePicture))
        {
            GameObject gameObject = RayHelper.StartRay(cam);
            if (gameObject == null) return;

            // 액자 잠금 버튼 해제
            if (gameObject.name == "Button"
                && CloseUpSceneMgr.Instance.artDifferencePicUnlock)
            {
                button.SetActive(false);
                Player.Instance.bag.AddItem(CloseUpSceneMgr.Instance.artDifferencePicbutton, true);
            }

            switch (gameObject.name)
            {
                case "HideFrame":
                    pencilAudioSource.Play();
                    // Every miss adds another X, even on repeated clicks.
                    hitBg.Hit(ref opportunity);
                    InstantiateChangePos(false);
                    break;
                case "HideImage1":
                    // Only the first click on a spot plays the sound and adds an O, so clicking
                    // one spot twice cannot count toward the four.
                    if (!oneTime1)
                    {
                        pencilAudioSource.Play();
                        oneTime1 = true;
                        InstantiateChangePos(true);
                    }
                    break;
                case "HideImage2":
                    if (!oneTime2)
                    {
                        pencilAudioSource.Play();
                        oneTime2 = true;
                        InstantiateChangePos(true);
                    }
                    break;
                case "HideImage3":
                    if (!oneTime3)
                    {
                        pencilAudioSource.Play();
                        oneTime3 = true;
                        InstantiateChangePos(true);
                    }
                    break;
                case "HideImage4":
                    if (!oneTime4)
                    {
                        pencilAudioSource.Play();
                        oneTime4 = true;
                        InstantiateChangePos(true);
                    }
                    break;
            }
            // Runs after every click here; it opens the frame once, when all four are found.
            IsUnlock();
        }
        else if (Input.GetMouseButtonDown(0))
        {
            if (UIMgr.Instance.UIisClick()) return;
            dialogueMgr.StartDialogue(dialogue, true);
        }
    }

    void IsUnlock()
    {
        // Returns unless every flag is set, and also once unlocked, so the open animation and
        // sound fire a single time.
        if (CloseUpSceneMgr.Instance.artDifferencePicUnlock) return;
        if (!oneTime1) return;
        if (!oneTime2) return;
        if (!oneTime3) return;
        if (!oneTime4) return;

        frameAnimator.SetTrigger("IsOpen");
        unlockPictureAudioSource.Play();
        CloseUpSceneMgr.Instance.artDifferencePicUnlock = true;
    }

    void InstantiateChangePos(bool correct)
    {
        Vector2 pos = new Vector2();

        // The cursor is converted into parentRt's local space; when it misses that rectangle's
        // plane, no marker is made.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle
            (parentRt, Input.mousePosition, cam, out pos))
        {
            GameObject hide;

            if (correct)
                hide = Instantiate(prefab_O);
            else
                hide = Instantiate(prefab_X);

            RectTransform rt = hide.GetComponent<RectTransform>();

            // Resetting the scale after SetParent keeps the marker at prefab size, since parenting
            // keeps its world scale; the marker lands under the cursor only if parent and parentRt
            // share one space.
            rt.SetParent(parent);
            rt.localScale = new Vector3(1f, 1f, 1f);
            rt.localPosition = pos;
        }
    }
}
