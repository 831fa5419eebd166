/*
 * Shows the laboratory projector close-up. When rotLock reports the right combination, Unlock
 * switches the image to the running sprite, turns on the particles and sets ProjectorUnlock. Start
 * reads that flag to restore the same look on later visits, and Shelf reads it to show its x_ray
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Projector : MonoBehaviour
{
    public GameObject particle;
    public RotationLock rotLock;
    public DialogueMgr dialogueMgr;
    private Dialogue dialogue;
    public Image projectorImage;
    public Sprite projectorOperationImage;

    private void Awake()
    {
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("실험실,프로젝터"));
        rotLock.UnlockEvent += Unlock;
    }

    private void OnDestroy()
    {
        rotLock.UnlockEvent -= Unlock;
    }

    // Use this for initialization
    void Start()
    {
        if(Singleton<CloseUpSceneMgr>.Instance.ProjectorUnlock)
        {
            projectorImage.sprite = projectorOperationImage;
            Singleton<CloseUpSceneMgr>.Instance.ProjectorUnlock = true;
            particle.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Clicks that land on UI are ignored. Before the unlock, other clicks do nothing;
            // after it, any click opens the projector dialogue.
            if(Singleton<UIMgr>.Instance.UIisClick())
            {
                return;
            }

            if (Singleton<CloseUpSceneMgr>.Instance.ProjectorUnlock)
            {
                dialogueMgr.StartDialogue(dialogue, true);
            }
        }
    }

    void Unlock()
    {
        projectorImage.sprite = projectorOperationImage;
        Singleton<CloseUpSceneMgr>.Instance.ProjectorUnlock = true;
        particle.SetActive(true);
    }
}
