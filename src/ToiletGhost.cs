/*
 * Runs the toilet ghost close-up. Until ToiletIsFallKey is set, a click on any collider runs
 * DelayTouch, and the third accepted click powers the ghost down and drops a key. After that, a
 * click on the key adds the ladder-board piece to the bag, and six clicks on the ghost load the
 * Ghost4 scene. Only ToiletIsFallKey survives a reload; both click counters are instance fields
 * and start over with the component.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ToiletGhost : MonoBehaviour
{
    public AudioSource ghostAudioSource;
    public Animator childGhost;
    public Animator keyAnimator;
    public Animator ghostAnimator;
    public GameObject ghost;
    public Camera cam;
    public GameObject key;
    private bool isClick;
    private bool start;
    private int touchCnt = 6;
    private int fallTouchCnt = 3;

    void Awake()
    {
        if (Singleton<CloseUpSceneMgr>.Instance.ToiletIsFallKey)
        {
            ghostAnimator.SetTrigger("PowerDownDefault");
        }

        // A dropped key that has not been taken is shown in its dropped state. A key already taken
        // is hidden.
        if(!Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.pieceOfLadderBoard) && Singleton<CloseUpSceneMgr>.Instance.ToiletIsFallKey)
        {
            keyAnimator.SetTrigger("Default");
        }

        if(Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.pieceOfLadderBoard))
        {
            key.SetActive(false);
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 origin = cam.ScreenToWorldPoint(Input.mousePosition);
            Ray2D ray = new Ray2D(origin, Vector2.zero);
            RaycastHit2D hit;
            hit = Physics2D.Raycast(ray.origin, ray.direction);

            if (hit.collider == null)
            {
                return;
            }

            if(!Singleton<CloseUpSceneMgr>.Instance.ToiletIsFallKey)
            {
                StartCoroutine(DelayTouch());
            }

            else if (hit.transform.name == "Ghost")
            {
                if (Singleton<CloseUpSceneMgr>.Instance.ToiletIsFallKey)
                {
                    touchCnt--;
                }

                if (touchCnt <= 0)
                {
                    // touchCnt starts at 6, so the sixth ghost click after the key drops brings it
                    // to 0 and changes the scene.
                    SceneManager.LoadScene("Ghost4");
                }
                isClick = true;
                // Each ghost click resets the ghost's rotation.
                ghost.transform.rotation = Quaternion.identity;
            }

            if (hit.transform.name == "Key")
            {
                childGhost.SetTrigger("Ghost");
                hit.transform.gameObject.SetActive(false);
                Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.pieceOfLadderBoard);
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            isClick = false;
        }
    }

    IEnumerator DelayTouch()
    {
        // start blocks further clicks for 0.5 s of unscaled time after an accepted one, so a burst
        // of rapid clicks counts once.
        if(!start)
        {
            start = true;
            fallTouchCnt--;

            // fallTouchCnt starts at 3. The first two accepted clicks play WeakDown, and the third
            // drops the key.
            if (fallTouchCnt <= 0)
            {
                ghostAudioSource.Play();
                ghostAnimator.SetTrigger("PowerDown");
                keyAnimator.SetTrigger("DropEye");
                Singleton<CloseUpSceneMgr>.Instance.ToiletIsFallKey = true;
            }
            else
            {
                ghostAnimator.SetTrigger("WeakDown");
            }
            yield return new WaitForSecondsRealtime(0.5f);
            start = false;
        }
    }
}
