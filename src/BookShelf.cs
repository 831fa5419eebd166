/*
 * Drives the classroom bookshelf, which has a rotation lock and zoomable doll and album spots.
 * Using the box-button item arms the lock, RotationLock.UnlockEvent opens the shelf, and clicks
 * zoom in on the lock, doll or album through bools on the Animator. Progress comes from two
 * places. One is whether the bag reports windowBoxPart as used, which arms the lock. The other is
 * CloseUpSceneMgr.bookshelfUnlock, which shows the opened shelf. Awake applies both for scenes
 * that are reloaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class BookShelf : MonoBehaviour
{
    public AudioSource unlockAudioSource;

    // UnlockChangeImage
    public Image albumImage;
    public Sprite albumSprite;
    public Image dollImage;
    public GameObject lockgObj;

    public Animator bookshelfAnimator;
    public Camera cam;

    public RotationLock rotLock;

    public Sprite unlockImage;
    public Image bookShelfImage;

    public Image button;
    public Text buttonText;

    public DialogueMgr dialogueMgr;
    private Dialogue dialogue;

    private void Awake()
    {
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("교실,책장"));
        Singleton<CloseupInventory>.Instance.ButtonClickEvent += UseItem;
        rotLock.UnlockEvent += Unlock;

        // If the box part was already used, the lock button is drawn white and rotLock accepts
        // input.
        if (Singleton<Player>.Instance.bag.UsedItem(Singleton<CloseUpSceneMgr>.Instance.windowBoxPart))
        {
            button.color = Color.white;
            buttonText.color = Color.white;
            rotLock.available = true;
        }

        // Applies the same visuals as Unlock, without the sound, when the shelf was opened before.
        if (Singleton<CloseUpSceneMgr>.Instance.bookshelfUnlock)
        {
            bookShelfImage.sprite = unlockImage;
            albumImage.sprite = albumSprite;
            dollImage.color = Color.white;
            lockgObj.SetActive(false);
        }
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (Singleton<UIMgr>.Instance.UIisClick())
            {
                return;
            }
            GameObject gObj = RayHelper.StartRay(cam);

            // Clicking where the ray hits nothing clears all three zoom bools, which acts as
            // leaving any zoomed view.
            if(gObj == null)
            {
                bookshelfAnimator.SetBool("LockZoomIn", false);
                bookshelfAnimator.SetBool("DollZoomIn", false);
                bookshelfAnimator.SetBool("AlbumZoomIn", false);
                return;
            }

            if (gObj.transform.name == "Lock")
            {
                // Before the box part is used, the lock only shows dialogue. After that, clicking
                // it zooms in.
                if (!Singleton<Player>.Instance.bag.UsedItem(Singleton<CloseUpSceneMgr>.Instance.windowBoxPart))
                {
                    dialogueMgr.StartDialogue(dialogue, true);
                }
                else
                {
                    bookshelfAnimator.SetBool("LockZoomIn", true);
                }
            }

            // The doll and album can only be zoomed into after the shelf is unlocked.
            if (Singleton<CloseUpSceneMgr>.Instance.bookshelfUnlock)
            {
                if (gObj.transform.name == "Doll")
                {
                    bookshelfAnimator.SetBool("DollZoomIn", true);
                }

                if (gObj.transform.name == "Album")
                {
                    bookshelfAnimator.SetBool("AlbumZoomIn", true);
                }
            }
        }
    }

    /// <summary>
    /// The handlers added in Awake are removed in OnDisable.
    /// </summary>
    private void OnDisable()
    {
        rotLock.UnlockEvent -= Unlock;
        Singleton<CloseupInventory>.Instance.ButtonClickEvent -= UseItem;
    }

    public void UseItem(GameObj item)
    {
        // The BoxButton item of map ClassRoom_1_3 is removed from the bag and arms the lock with
        // the same visuals Awake uses.
        if (item.mapName == MapName.ClassRoom_1_3 && item.objectName == GameObjectName.BoxButton)
        {
            Singleton<Player>.Instance.bag.DeleteItem(item);
            button.color = Color.white;
            buttonText.color = Color.white;
            rotLock.available = true;
        }
    }

    /// <summary>
    /// Called by rotLock.UnlockEvent. It plays the unlock sound every time it is called, stores the
    /// flag and switches to the opened-shelf visuals.
    /// </summary>
    public void Unlock()
    {
        unlockAudioSource.Play();
        Singleton<CloseUpSceneMgr>.Instance.bookshelfUnlock = true;
        bookShelfImage.sprite = unlockImage;
        albumImage.sprite = albumSprite;
        dollImage.color = Color.white;
        lockgObj.SetActive(false);
    }
}
