/*
 * Runs the toilet close-up, where an empty bucket is taken, brought back full and poured to reveal
 * a key. Progress is kept in four CloseUpSceneMgr flags: isGetBucket, rightUnLock (bucket filled
 * at the sink), isFill (poured) and isGetKey. Awake rebuilds the bucket's sprite and visibility
 * and the toilet animation from these flags. Update raycasts each click at the pointer to handle
 * the bucket and the key.
 */
using UnityEngine;
using UnityEngine.UI;

public class Toilet : MonoBehaviour
{
    public AudioSource toiletAudioSource;
    public Camera cam;
    public GameObject bucketGameObject;
    public GameObject key;
    public SpriteRenderer bucket;
    public Sprite bucketFillSprite;
    public Sprite bucketEmptySprite;
    public Animator toiletAnimator;
    public Image background;

    private void Awake()
    {
        // A bucket taken from here comes back once the sink has filled it, until it is poured.
        if(Singleton<CloseUpSceneMgr>.Instance.isGetBucket && !Singleton<CloseUpSceneMgr>.Instance.rightUnLock ||
            Singleton<CloseUpSceneMgr>.Instance.isFill)
        {
            bucketGameObject.SetActive(false);
        }

        // Once the sink has filled the bucket, it is drawn full.
        if(Singleton<CloseUpSceneMgr>.Instance.rightUnLock)
        {
            bucket.sprite = bucketFillSprite;
        }

        // If the water was poured and the key not taken, the key is shown. If it was poured and
        // the key taken, the toilet is set to its plain state.
        if(!Singleton<CloseUpSceneMgr>.Instance.isGetKey &&
            Singleton<CloseUpSceneMgr>.Instance.isFill &&
            Singleton<CloseUpSceneMgr>.Instance.rightUnLock)
        {
            toiletAnimator.SetTrigger("Key");
        }

        if(Singleton<CloseUpSceneMgr>.Instance.isFill && Singleton<CloseUpSceneMgr>.Instance.isGetKey)
        {
            toiletAnimator.SetTrigger("Default");
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 origin = cam.ScreenToWorldPoint(Input.mousePosition);
            // A ray with zero direction reports the collider under the pointer.
            Ray2D ray = new Ray2D(origin, Vector2.zero);
            RaycastHit2D hit;
            hit = Physics2D.Raycast(ray.origin, ray.direction);

            if (hit.collider == null)
            {
                return;
            }

            // After pouring, the bucket no longer reacts to clicks.
            if (hit.transform.name == "Bucket" && !Singleton<CloseUpSceneMgr>.Instance.isFill)
            {
                // Before filling, a click takes the empty bucket. After filling, a click pours the
                // water, removes the bucket item and sets isFill.
                if (!Singleton<CloseUpSceneMgr>.Instance.rightUnLock)
                {
                    Singleton<CloseUpSceneMgr>.Instance.ToiletAddBucket();
                    hit.transform.gameObject.SetActive(false);
                }
                else
                {
                    toiletAudioSource.Play();
                    toiletAnimator.SetTrigger("Fill");
                    Singleton<CloseUpSceneMgr>.Instance.ToiletDeleteItem();
                    Singleton<CloseUpSceneMgr>.Instance.isFill = true;
                    hit.transform.gameObject.SetActive(false);
                }

                // Set in both branches, so the bucket is not handed out again.
                Singleton<CloseUpSceneMgr>.Instance.isGetBucket = true;
            }

            // Taking the key hides it and records isGetKey, so Awake will not show it again.
            if (hit.transform.name == "Key")
            {
                key.SetActive(false);
                Singleton<CloseUpSceneMgr>.Instance.ToiletAddKey();
                Singleton<CloseUpSceneMgr>.Instance.isGetKey = true;
                hit.transform.gameObject.SetActive(false);
            }
        }
    }
}
