/*
 * Runs a breakable angel statue. While the hammer counts as used, a left click hits the head, the
 * body or a dropped picture piece; any other click shows the statue's dialogue. Head hits swing
 * the arms in ArmOpen until the third hit breaks the head. Body hits step a crack sprite forward
 * in Crash until the bugs appear. Progress is kept in CloseUpSceneMgr flags and breakCnt, which
 * Awake reads to rebuild the statue's look on later loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Angel : MonoBehaviour
{
    public DialogueMgr dialogueMgr;
    /// <summary>
    /// Built once in Awake from localized text and shown on any click that is not a hammer hit.
    /// </summary>
    private Dialogue dialogue;

    // 상호작용하는 Object
    public GameObject headHammer;
    public GameObject bodyHammer;
    public AudioSource breakHeadAudioSource;
    public AudioSource angelAudioSource;
    public SpriteRenderer crashSpriteRenderer;
    public Sprite[] crashSprites;



    public Camera cam;
    public Animator angelAnimator;

    public GameObject bugs;
    public GameObject dropHead;
    public GameObject head;
    public GameObject blood;
    public GameObject pieceOfDifferencePicture;

    public Transform leftArm;
    public Transform rightArm;

    /// <summary>
    /// Counts head hits on this instance only, so after a reload only isAngelExplosion tells
    /// whether the head was broken.
    /// </summary>
    int headHitCnt = 0;

    /// <summary>
    /// isArmOpening guards ArmOpen and isCrashing guards Crash, so repeated clicks don't start a
    /// second swing while one is running.
    /// </summary>
    bool isArmOpening = false;
    bool isCrashing = false;
    bool isMoveArm = true;

    private void Awake()
    {
        dialogue = new Dialogue(string.Empty, MultiLanguageSupporter.Instance.GetText("미술실,석상"));

        // The handler is removed in OnDestroy so the inventory singleton stops calling a destroyed
        // statue.
        CloseupInventory.Instance.ButtonClickEvent += UseItem;

        // An exploded statue skips the swings and sets both arms straight to fixed rotations.
        if(CloseUpSceneMgr.Instance.isAngelExplosion)
        {
            head.SetActive(false);
            blood.SetActive(true);
            pieceOfDifferencePicture.SetActive(true);
            leftArm.rotation = Quaternion.Euler(new Vector3(0f, 0f, 21.124f));
            rightArm.rotation = Quaternion.Euler(new Vector3(0f, 0f, -22.007f));

            if (!CloseUpSceneMgr.Instance.isAngelGetKey) { pieceOfDifferencePicture.SetActive(true); }

        }

        if(CloseUpSceneMgr.Instance.breakCnt != 0)
        {
            // breakCnt counts from 1, so a count of 2 shows crashSprites[1]; zero leaves the
            // sprite as placed in the scene.
            crashSpriteRenderer.sprite = crashSprites[CloseUpSceneMgr.Instance.breakCnt - 1];
        }
        // Once every crack sprite has been used, the bugs are already out.
        if (CloseUpSceneMgr.Instance.breakCnt == crashSprites.Length) { bugs.SetActive(true); }

        if (CloseUpSceneMgr.Instance.isAngelGetKey) { pieceOfDifferencePicture.SetActive(false); }

    }

    private void OnDestroy()
    {
        CloseupInventory.Instance.ButtonClickEvent -= UseItem;

    }

    void UseItem(GameObj item)
    {
        if (item.mapName == MapName.Art
            && item.objectName == GameObjectName.Hammer)
        {
            // Using the hammer from the inventory removes it from the bag; Update's hit logic is
            // gated separately on bag.UsedItem for the scene manager's hammer.
            Player.Instance.bag.DeleteItem(item);
        }

    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && Player.Instance.bag.UsedItem(CloseUpSceneMgr.Instance.hammer))
        {
            if (UIMgr.Instance.UIisClick()) return;


            // A zero-direction ray from the cursor's world point picks the 2D collider lying under
            // it.
            Vector2 worldPoint = cam.ScreenToWorldPoint(Input.mousePosition);
            Ray2D ray = new Ray2D(worldPoint, Vector2.zero);
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
            if (hit.collider == null) return;

            // Targets are matched by GameObject name, so renaming these objects in the scene
            // breaks the branches.
            if (hit.transform.name == "pieceOfDifferencePicture")
            {
                // Awake reads isAngelGetKey to hide the piece on later loads.
                CloseUpSceneMgr.Instance.isAngelGetKey = true;
                dropHead.SetActive(true);
                pieceOfDifferencePicture.SetActive(false);
                Player.Instance.bag.AddItem(CloseUpSceneMgr.Instance.pieceOfDifferencePicture, true);
            }

            // 석상을 깰수 있는 상황
            else if (hit.transform.name == "Head")
            {
                StartCoroutine(ArmOpen());
            }

            // 몸체 : 파편
            else if (hit.transform.name == "Body")
            {
                
                StartCoroutine(Crash());
            }
        }

        // 기본 보여주는 대사
        else if (Input.GetMouseButtonDown(0))
        {
            if (UIMgr.Instance.UIisClick()) return;
            dialogueMgr.StartDialogue(dialogue, true);
        }
    }

    IEnumerator ArmOpen()
    {
        if (!isArmOpening)
        {
            isArmOpening = true;

            if (!CloseUpSceneMgr.Instance.isAngelExplosion)
            {
                angelAudioSource.Play();

                // Each hit turns the left arm +8 degrees and the right arm −8 in one-degree steps
                // 0.01 real seconds apart, so three hits leave them ±24 from the start.
                if (isMoveArm && headHitCnt < 3)
                {
                    headHammer.SetActive(true);
                    headHitCnt++;
                    isMoveArm = false;

                    for (int i = 0; i < 8; i++)
                    {
                        yield return new WaitForSecondsRealtime(0.01f);
                        leftArm.Rotate(new Vector3(0, 0, 1));
                        rightArm.Rotate(new Vector3(0, 0, -1));
                    }

                    isMoveArm = true;

                    // The third hit (headHitCnt going from 2 to 3) breaks the head and records
                    // isAngelExplosion for Awake.
                    if (headHitCnt >= 3)
                    {
                        CloseUpSceneMgr.Instance.isAngelExplosion = true;
                        head.SetActive(false);
                        blood.SetActive(true);
                        pieceOfDifferencePicture.SetActive(true);
                        breakHeadAudioSource.Play();
                    }
                    yield return new WaitForSecondsRealtime(0.45f);
                    headHammer.SetActive(false);
                }
            }

            isArmOpening = false;
        }
    }

    IEnumerator Crash()
    {
        if (!isCrashing)
        {
            angelAudioSource.Play();
            isCrashing = true;
            bodyHammer.SetActive(true);

            // With four crack sprites, counts 0–2 take this branch and reach 1–3; count 3 takes
            // the next branch, reaches 4 and releases the bugs; at 4 the hammer still swings but
            // nothing else changes.
            if (CloseUpSceneMgr.Instance.breakCnt < crashSprites.Length - 1)
            {
                CloseUpSceneMgr.Instance.breakCnt++;
                crashSpriteRenderer.sprite = crashSprites[CloseUpSceneMgr.Instance.breakCnt - 1];
            }
            else if (CloseUpSceneMgr.Instance.breakCnt < crashSprites.Length)
            {
                CloseUpSceneMgr.Instance.breakCnt++;
                crashSpriteRenderer.sprite = crashSprites[CloseUpSceneMgr.Instance.breakCnt - 1];
                bugs.SetActive(true);
            }

            // isCrashing is cleared only after this 0.5 second real-time wait, so body clicks
            // during that time are ignored.
            yield return new WaitForSecondsRealtime(0.5f);
            bodyHammer.SetActive(false);
            isCrashing = false;
        }
    }

}
