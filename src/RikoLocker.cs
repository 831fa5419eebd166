/*
 * Controls a locker closeup that opens in two stages. Solving the StringQuiz opens the locker and
 * fades out the quiz, and solving the NumDial opens the box inside. Both results are stored in
 * CloseUpSceneMgr flags, which Start reads to replay the open animations and hide an item that was
 * already taken. Clicks are handled only once the locker is open: the doll or box switches the
 * animator to a closeup, the item is picked up, and a click on empty space returns to the long
 * shot.
 */
using UnityEngine;
using UnityEngine.UI;

public class RikoLocker : MonoBehaviour
{
    public StringQuiz stringQuiz;

    public Camera cam;
    public NumDial numDial;
    public Animator rikoLockerAnimator;
    public Animator quizAnimator;
    public string answer;
    public string inputString;
    public InputField inputField;
    public GameObject quiz;
    public Animator boxAnimator;
    public GameObject item;

    private void Awake()
    {
        stringQuiz.UnlockEvent += StringUnlock;
        numDial.UnLockEvent += UnLock;
    }

    private void OnDestroy()
    {
        stringQuiz.UnlockEvent -= StringUnlock;
        numDial.UnLockEvent -= UnLock;
    }

    public void UnLock()
    {
        Singleton<CloseUpSceneMgr>.Instance.rikoBoxIsOpen = true;
        boxAnimator.SetTrigger("IsOpen");
    }

    private void Start()
    {
        if (Singleton<CloseUpSceneMgr>.Instance.rikoLockerIsOpen)
        {
            quiz.SetActive(false);
            rikoLockerAnimator.SetTrigger("IsOpen");
            quizAnimator.SetTrigger("QuizFadeOut");
        }

        if (Singleton<CloseUpSceneMgr>.Instance.rikoBoxIsOpen)
        {
            boxAnimator.SetTrigger("IsOpen");

            // The up-button item sits in the box, so it is hidden only when the box is open and
            // the item is already in the bag.
            if (Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.rikoUpButton))
            {
                item.SetActive(false);
            }
        }
    }

    private void Update()
    {
        // Before the locker is open, clicks are ignored here.
        if (Singleton<CloseUpSceneMgr>.Instance.rikoLockerIsOpen == true && Input.GetMouseButtonDown(0))
        {
            GameObject clickedObject = RayHelper.StartRay(cam);

            if (clickedObject != null)
            {
                if (clickedObject.transform.name == "Doll")
                {
                    // The bool is set only when it is not already true. The early return keeps the
                    // click from reaching the other branches.
                    if (!rikoLockerAnimator.GetBool("DollCloseUp"))
                    {
                        rikoLockerAnimator.SetBool("DollCloseUp", true);
                    }
                    return;
                }

                if (clickedObject.transform.name == "Box")
                {
                    if (!rikoLockerAnimator.GetBool("DollCloseUp"))
                    {
                        rikoLockerAnimator.SetBool("BoxCloseUp", true);
                    }
                    return;
                }

                if (clickedObject.transform.name == "Item")
                {
                    item.SetActive(false);
                    Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.rikoUpButton, true);
                }
            }
            else
            {
                // A click that hits no object leaves a closeup only if one is active and the click
                // was not on UI. Both closeup bools are cleared before LongShot is triggered.
                if (rikoLockerAnimator.GetBool("BoxCloseUp") || rikoLockerAnimator.GetBool("DollCloseUp"))
                {
                    if (Singleton<UIMgr>.Instance.UIisClick()) return;

                    rikoLockerAnimator.SetBool("DollCloseUp", false);
                    rikoLockerAnimator.SetBool("BoxCloseUp", false);
                    rikoLockerAnimator.SetTrigger("LongShot");
                }
            }
        }
    }

    public void StringUnlock()
    {
        // The guard makes the open animations run once, even if the quiz raises its event again.
        if (!Singleton<CloseUpSceneMgr>.Instance.rikoLockerIsOpen)
        {
            Singleton<CloseUpSceneMgr>.Instance.rikoLockerIsOpen = true;
            rikoLockerAnimator.SetTrigger("IsOpen");
            quizAnimator.SetTrigger("QuizFadeOut");
        }
    }
}
