/*
 * Handles the art-room buckets. Until the brush has been used, clicks show a dialogue. Using the
 * brush from the inventory puts it in the first bucket, and after that, clicking Bucket1 to
 * Bucket5 moves the one visible brush to that bucket.
 */
using UnityEngine;

public class ArtBucket : MonoBehaviour
{
    public AudioSource waterClickAudioSource;
    public DialogueMgr dialogueMgr;
    private Dialogue dialogue;
    public Camera cam;
    public GameObject[] brushes;

    void Awake()
    {
        dialogue = new Dialogue(string.Empty, MultiLanguageSupporter.Instance.GetText("미술실,양동이"));
        CloseupInventory.Instance.ButtonClickEvent += UseItem;

        // 이미 클리어한 상태일때 리와인드
        if (Player.Instance.bag.UsedItem(CloseUpSceneMgr.Instance.brush))
        {
            brushes[0].SetActive(true);
        }
    }

    private void OnDestroy()
    {
        CloseupInventory.Instance.ButtonClickEvent -= UseItem;
    }

    void UseItem(GameObj item)
    {
        if (item.mapName == MapName.Art
            && item.objectName == GameObjectName.Brush)
        {
            waterClickAudioSource.Play();
            Player.Instance.bag.DeleteItem(item);
            brushes[0].SetActive(true);
        }
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && (!Player.Instance.bag.UsedItem(CloseUpSceneMgr.Instance.brush)))
        {
            if (UIMgr.Instance.UIisClick()) return;

            dialogueMgr.StartDialogue(dialogue, true);
            return;
        }
        else if (Input.GetMouseButtonDown(0) && Player.Instance.bag.UsedItem(CloseUpSceneMgr.Instance.brush))
        {
            GameObject gameObject = RayHelper.StartRay(cam);
            if (gameObject == null) return;

            // The water sound plays for any object hit, even one that is not a bucket.
            waterClickAudioSource.Play();
            switch (gameObject.name)
            {
                // Bucket names map to brush indexes 0 to 4, so brushes needs at least five
                // entries.
                case "Bucket1":
                    SelectBucket(0);
                    break;
                case "Bucket2":
                    SelectBucket(1);
                    break;
                case "Bucket3":
                    SelectBucket(2);
                    break;
                case "Bucket4":
                    SelectBucket(3);
                    break;
                case "Bucket5":
                    SelectBucket(4);
                    break;
            }
        }
    }

    void SelectBucket(int num)
    {
        // All brushes are hidden first so only one stays visible; clicking Bucket3 leaves only
        // brushes[2] shown.
        foreach (GameObject brush in brushes)
        {
            brush.SetActive(false);
        }
        brushes[num].SetActive(true);
    }

}
