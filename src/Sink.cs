/*
 * Runs the rest-room sink close-up, with a tap turned by dragging, a mirror and a bucket. Until
 * the spray has been used here, any click only opens a dialogue. After that, holding the mouse
 * turns the tap through RotateWaterTap, which keeps rot between 0 and twice limitRot. Turning the
 * tap fully one way opens the flow (isOpen), so the empty bucket can be filled; turning it fully
 * the other way breaks the mirror once and sets leftUnLock. Filling the bucket sets rightUnLock,
 * and Awake restores the mirror and bucket from these flags.
 */
using UnityEngine;

public class Sink : MonoBehaviour
{
    public DialogueMgr dialogueMgr;
    private Dialogue dialogue;
    public GameObject spray;
    public AudioSource valveAudioSource;
    public Camera cam;
    public Transform axis;
    public Animator breakMirrorAnimator;
    public GameObject bucket;
    public Transform waterTap;
    public GameObject fallBlood;
    public float limitRot; // 회전에 대한 리미트 값
    private float rot; // 물꼭지 각도
    public bool isOpen;

    public Vector3 distance = Vector3.zero;
    private float previous;
    private float current;

    void Awake()
    {
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("화장실,세면대"));
        Singleton<CloseupInventory>.Instance.ButtonClickEvent += UseItem;

        if (Singleton<CloseUpSceneMgr>.Instance.leftUnLock)
        {
            breakMirrorAnimator.SetTrigger("Default");
        }

        // A bucket filled on an earlier visit but not yet picked up is shown full again.
        if (!Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.FillBucket) &&
            Singleton<CloseUpSceneMgr>.Instance.rightUnLock)
        {
            bucket.SetActive(true);
            bucket.GetComponent<Animator>().SetTrigger("Fill");
        }

        // The tap starts in the middle, limitRot away from either end.
        rot = limitRot;
    }

    private void OnDestroy()
    {
        Singleton<CloseupInventory>.Instance.ButtonClickEvent -= UseItem;
    }

    void UseItem(GameObj item)
    {
        if (item.mapName == MapName.RestRoom && item.objectName == GameObjectName.Spray)
        {
            Singleton<CloseUpSceneMgr>.Instance.useSpray = true;
            spray.SetActive(true);
            Singleton<Player>.Instance.bag.DeleteItem(item);
        }

        else if (item.mapName == MapName.RestRoom && item.objectName == GameObjectName.EmptyBucket && isOpen)
        {
            // The empty bucket is only accepted while the tap is open, that is while isOpen is
            // true.
            Singleton<Player>.Instance.bag.DeleteItem(item);
            Singleton<CloseUpSceneMgr>.Instance.rightUnLock = true;
            bucket.SetActive(true);
            bucket.GetComponent<Animator>().SetTrigger("Fill");
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Before the spray is used, any non-UI press shows the dialogue and returns, so the
            // tap cannot be turned on that frame.
            if (!Singleton<CloseUpSceneMgr>.Instance.useSpray)
            {
                if (Singleton<UIMgr>.Instance.UIisClick())
                {
                    return;
                }
                dialogueMgr.StartDialogue(dialogue, true);
                return;
            }

            GameObject clickObject = RayHelper.StartRay(cam);

            if (clickObject == null)
            {
                return;
            }

            // Picking up the filled bucket hides it and adds the full bucket to the bag.
            if (clickObject.name == "Bucket")
            {
                clickObject.gameObject.SetActive(false);
                Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.FillBucket);
            }
        }
        //꾹 누르는거
        if (Input.GetMouseButton(0))
        {
            // Held frames over UI do not turn the tap.
            if (Singleton<UIMgr>.Instance.UIisClick())
            {
                return;
            }
            RotateWaterTap();
        }
    }

    void RotateWaterTap()
    {
        if (Singleton<CloseUpSceneMgr>.Instance.useSpray)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Zeroing previous on press makes the first drag frame only take a reading, so the
                // tap does not jump.
                previous = 0;
                current = 0;
            }

            if (Input.GetMouseButton(0))
            {
                previous = current;
                // This is the angle from the tap's axis to the pointer in world space. Its change
                // since the last frame is the turn to apply.
                current = axis.position.GetAngle(cam.ScreenToWorldPoint(Input.mousePosition));

                if (previous != 0)
                {
                    float rotValue = current - previous;

                    // A change above 150 in a single frame is discarded without moving the tap.
                    if (Mathf.Abs(rotValue) > 150)
                    {
                        return;
                    }

                    // Worked example with limitRot 90: rot starts at 90. Dragging by a total of
                    // -90 reaches 0 and opens the flow, while +90 reaches 180 and breaks the
                    // mirror.
                    rot += rotValue;

                    // At either end, rot is clamped and the method returns before waterTap.Rotate,
                    // so the visible tap stops moving.
                    if (rot <= 0)
                    {
                        rot = 0;
                        fallBlood.SetActive(true);
                        isOpen = true;
                        return;
                    }

                    else if (rot >= limitRot * 2)
                    {
                        rot = limitRot * 2;

                        // The break animation and the flag fire only the first time the upper end
                        // is reached.
                        if(!Singleton<CloseUpSceneMgr>.Instance.leftUnLock)
                        {
                            Singleton<CloseUpSceneMgr>.Instance.leftUnLock = true;
                            breakMirrorAnimator.SetTrigger("Break");
                        }
                        return;
                    }

                    // Any turn that stays inside the range closes the flow again.
                    fallBlood.SetActive(false);
                    isOpen = false;

                    // The valve sound starts only for turns larger than 2 in a frame and is not
                    // restarted while it is playing.
                    if(!valveAudioSource.isPlaying && Mathf.Abs(rotValue) > 2)
                    {
                        valveAudioSource.Play();
                    }
                    waterTap.Rotate(0, 0, rotValue);
                }
            }
        }
    }
}
