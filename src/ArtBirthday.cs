/*
 * Opens a dial-locked box when btnDialLock raises UnlockEvent and records this in
 * artBirthdayUnlock. After that, the player can click the finger inside to take the redFinger
 * item. Start replays the open state on later loads.
 */
using UnityEngine;

public class ArtBirthday : MonoBehaviour
{
    public Camera cam;
    public AudioSource unlockBoxAudioSource;
    public Animator boxAnimator;
    public BtnDialLock btnDialLock;
    public GameObject finger;

    private void Awake()
    {
        btnDialLock.UnlockEvent += Unlock;
    }

    private void Start()
    {
        // 상자가 클리어한 상태일때
        if (CloseUpSceneMgr.Instance.artBirthdayUnlock)
        {
            boxAnimator.SetTrigger("IsOpen");
            unlockBoxAudioSource.Play();

            // 손가락이 있는 상태에서 클리어함.
            if (Player.Instance.bag.ExistItem(CloseUpSceneMgr.Instance.redFinger))
            {
                finger.SetActive(false);
            }
        }


    }

    private void OnDestroy()
    {
        btnDialLock.UnlockEvent -= Unlock;
    }

    void Unlock()
    {
        CloseUpSceneMgr.Instance.artBirthdayUnlock = true;
        boxAnimator.SetTrigger("IsOpen");
        unlockBoxAudioSource.Play();
    }

    private void Update()
    {
        // Clicks are ignored once redFinger is in the bag, and the finger can only be taken after
        // the box is unlocked.
        if (Input.GetMouseButtonDown(0) && !Player.Instance.bag.ExistItem(CloseUpSceneMgr.Instance.redFinger))
        {
            GameObject gameObject = RayHelper.StartRay(cam);
            if (gameObject == null) return;

            if (gameObject.name == "Finger"
                    && CloseUpSceneMgr.Instance.artBirthdayUnlock)
            {
                finger.SetActive(false);
                Player.Instance.bag.AddItem(CloseUpSceneMgr.Instance.redFinger, true);
            }
        }
    }
}
