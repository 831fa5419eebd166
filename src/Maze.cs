/*
 * Runs the memory maze closeup. Three arrow buttons must first be collected as items and used from
 * the closeup inventory, and only then do all four direction buttons become interactable. It
 * listens to MazeOfMemory: each crash is counted against a limited number of attempts, and
 * reaching the goal opens a drawer, which makes the dial clickable for pickup. Progress lives in
 * CloseUpSceneMgr flags, so Start can restore the button colours, interactability, the open drawer
 * and the dial's state when the scene loads again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Maze : MonoBehaviour
{
    public AudioSource drawerAudioSource;

    public DialogueMgr dialogueMgr;
    Dialogue dialogue;

    public Button downButton;
    public Button upButton;
    public Button leftButton;
    public Button rightButton;

    public Camera cam;
    public Animator drawerAnimator;
    public Animator hitAnimator;
    public MazeOfMemory mazeOfMemory;
    public GameObject dial;

    private void Awake()
    {
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("교실,기억의 미로"));

        Singleton<CloseupInventory>.Instance.ButtonClickEvent += UseItem;
        // Both handlers are removed again in OnDestroy, so the maze never calls into this object
        // after it is destroyed.
        mazeOfMemory.UnlockEvent += Unlock;
        mazeOfMemory.crashEvent += Hit;
    }

    private void OnDestroy()
    {
        Singleton<CloseupInventory>.Instance.ButtonClickEvent -= UseItem;
        mazeOfMemory.UnlockEvent -= Unlock;
        mazeOfMemory.crashEvent -= Hit;
    }

    public void Hit()
    {
        StartCoroutine(HitAnim());
    }

    public AudioSource childAudioSource;
    /// <summary>
    /// Remaining crashes allowed. Each Hit costs one, and at zero or below the scene named by
    /// GhostSceneNameGenerator is loaded. For example, with 3 the third crash triggers the load.
    /// </summary>
    public int opportunity;
    public IEnumerator HitAnim()
    {
        opportunity--;
        if (opportunity <= 0) SceneManager.LoadScene(Singleton<GhostSceneNameGenerator>.Instance.GetGhostSceneName()); //game over

        // The crash sound is not restarted while it is still playing, so quick repeated crashes
        // don't cut it off.
        if(!childAudioSource.isPlaying) childAudioSource.Play();

        // If Hit is still true from an earlier crash, it is cleared for one frame and then set
        // again. This gives the animator a fresh change, so the hit can play again. The first
        // crash just sets it.
        if (hitAnimator.GetBool("Hit"))
        {
            hitAnimator.SetBool("Hit", false);
            yield return null;
            hitAnimator.SetBool("Hit", true);
        }
        else
        {
            hitAnimator.SetBool("Hit", true);
        }
    }

    public void UseItem(GameObj item)
    {
        // Each of the three matching ClassRoom_1_3 items turns its button white, records it in
        // CloseUpSceneMgr and is removed from the bag. The down button has no item.
        if (item.mapName == MapName.ClassRoom_1_3 && item.objectName == GameObjectName.UpButton)
        {
            upButton.GetComponent<Image>().color = Color.white;
            Singleton<CloseUpSceneMgr>.Instance.mazeInputUpButton = true;
            Singleton<Player>.Instance.bag.DeleteItem(item);
        }

        if (item.mapName == MapName.ClassRoom_1_3 && item.objectName == GameObjectName.LeftButton)
        {
            leftButton.GetComponent<Image>().color = Color.white;
            Singleton<CloseUpSceneMgr>.Instance.mazeInputLeftButton = true;
            Singleton<Player>.Instance.bag.DeleteItem(item);
        }

        if (item.mapName == MapName.ClassRoom_1_3 && item.objectName == GameObjectName.RightButton)
        {
            rightButton.GetComponent<Image>().color = Color.white;
            Singleton<CloseUpSceneMgr>.Instance.mazeInputRightButton = true;
            Singleton<Player>.Instance.bag.DeleteItem(item);
        }

        // This check runs after every inventory click. Once all three flags are set, any later
        // item click saves and enables the buttons again. The down button becomes usable only
        // here.
        if (Singleton<CloseUpSceneMgr>.Instance.mazeInputUpButton && Singleton<CloseUpSceneMgr>.Instance.mazeInputLeftButton && Singleton<CloseUpSceneMgr>.Instance.mazeInputRightButton)
        {
            Singleton<SaveMgr>.Instance.Saving();

            upButton.interactable = true;
            downButton.interactable = true;
            leftButton.interactable = true;
            rightButton.interactable = true;
        }
    }

    public void Unlock()
    {
        // The guard makes the drawer animation, sound and collider change happen once. The flag it
        // sets also makes MazeOfMemory ignore further moves.
        if (!Singleton<CloseUpSceneMgr>.Instance.mazeOfMemoryIsOpen)
        {
            drawerAnimator.SetTrigger("IsOpen");
            drawerAudioSource.Play();
            // The dial's collider stays off until the drawer opens, so the raycast in Update can't
            // hit it before then.
            dial.GetComponent<BoxCollider2D>().enabled = true;
            Singleton<CloseUpSceneMgr>.Instance.mazeOfMemoryIsOpen = true;
        }
    }

    private void Start()
    {
        if (Singleton<CloseUpSceneMgr>.Instance.mazeInputUpButton)
        {
            upButton.GetComponent<Image>().color = Color.white;
        }

        if (Singleton<CloseUpSceneMgr>.Instance.mazeInputLeftButton)
        {
            leftButton.GetComponent<Image>().color = Color.white;
        }

        if (Singleton<CloseUpSceneMgr>.Instance.mazeInputRightButton)
        {
            rightButton.GetComponent<Image>().color = Color.white;
        }

        if (Singleton<CloseUpSceneMgr>.Instance.mazeInputUpButton && Singleton<CloseUpSceneMgr>.Instance.mazeInputLeftButton && Singleton<CloseUpSceneMgr>.Instance.mazeInputRightButton)
        {
            upButton.interactable = true;
            downButton.interactable = true;
            leftButton.interactable = true;
            rightButton.interactable = true;
        }

        if (Singleton<CloseUpSceneMgr>.Instance.mazeOfMemoryIsOpen)
        {
            drawerAnimator.SetTrigger("IsOpen");
            drawerAudioSource.Play();
            // With the drawer open, the dial is either made clickable or, if it is already in the
            // bag, hidden.
            if (!Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.dial))
            {
                dial.GetComponent<BoxCollider2D>().enabled = true;
            }
            else
            {
                dial.SetActive(false);
            }
        }
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            //기억의 미로 대사
            if (!Singleton<CloseUpSceneMgr>.Instance.mazeInputUpButton || !Singleton<CloseUpSceneMgr>.Instance.mazeInputLeftButton || !Singleton<CloseUpSceneMgr>.Instance.mazeInputRightButton)
            {
                // While any of the three buttons is still missing, every left click not on UI
                // shows the maze line, even if the same click also hits the dial.
                if (!Singleton<UIMgr>.Instance.UIisClick())
                {
                    dialogueMgr.StartDialogue(dialogue, true);
                }
            }

            //실린더
            GameObject clickedObject = RayHelper.StartRay(cam);

            if (clickedObject == null)
                return;

            if (clickedObject.transform.name == "Dial")
            {
                // Checking the bag first keeps the dial from being added twice.
                if (!Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.dial))
                {
                    dial.SetActive(false);
                    Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.dial, true);
                }
            }
        }
    }
}
