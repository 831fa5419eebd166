/*
 * Runs the ladder-board close-up: the player places a board piece from the inventory and solves a
 * button puzzle, and a door then opens to reveal a floor tile to pick up. Progress is kept in two
 * flags on the CloseUpSceneMgr singleton, inputPieceOfLadderBoard and ladderGameUnlock, so Awake
 * and Start rebuild the scene from them on every load. UseItem sets the first flag and enables
 * pressButtonMgr. The button manager's UnlockEvent then calls Unlock, which sets the second flag.
 * Update handles clicks on the board and on the tile.
 */
using System.Collections;
using UnityEngine;

public class LadderGame : MonoBehaviour
{
    public GameObject eyes;
    public Camera cam;
    public DialogueMgr dialogueMgr;
    private Dialogue dialogue;
    public PressButtonMgr pressButtonMgr;
    public Animator inputPieceAnimator;
    public Animator openDoorAnimator;
    public Animator fadeOutLadderGameAnimator;
    public GameObject tile;

    private void Awake()
    {
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("화장실,사다리 게임"));
        pressButtonMgr.UnlockEvent += Unlock;

        Singleton<CloseupInventory>.Instance.ButtonClickEvent += UseItem;

        // The button puzzle stays disabled until a piece has been placed, whether through UseItem
        // in this visit or in an earlier one.
        pressButtonMgr.available = Singleton<CloseUpSceneMgr>.Instance.inputPieceOfLadderBoard;
    }

    void Start()
    {
        // A tile already in the bag stays hidden. Otherwise, an unlocked board makes the tile
        // clickable again, because the door is already open.
        if(Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.pieceOfToiletTile))
        {
            tile.SetActive(false);
        }

        else if(Singleton<CloseUpSceneMgr>.Instance.ladderGameUnlock)
        {
            tile.GetComponent<BoxCollider2D>().enabled = true;
        }

        // If the piece was placed but the puzzle not yet solved, the piece is faded back in. Once
        // the puzzle is solved, DoorOpenAnim fades the piece out instead.
        if(Singleton<CloseUpSceneMgr>.Instance.inputPieceOfLadderBoard && !Singleton<CloseUpSceneMgr>.Instance.ladderGameUnlock)
        {
            inputPieceAnimator.SetTrigger("FadeIn");
        }

        if(Singleton<CloseUpSceneMgr>.Instance.ladderGameUnlock)
        {
            DoorOpenAnim();
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            GameObject clickObject = RayHelper.StartRay(cam);

            if (clickObject == null)
            {
                return;
            }

            else if (!Singleton<CloseUpSceneMgr>.Instance.inputPieceOfLadderBoard && clickObject.transform.name == "LadderGameBoard")
            {
                // Clicking the board before a piece is placed only shows the hint dialogue.
                dialogueMgr.StartDialogue(dialogue, true);
            }

            else if(clickObject.name == "Tile")
            {
                clickObject.gameObject.SetActive(false);
                Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.pieceOfToiletTile);
            }
        }
    }

    private void OnDestroy()
    {
        pressButtonMgr.UnlockEvent -= Unlock;
        Singleton<CloseupInventory>.Instance.ButtonClickEvent -= UseItem;
    }

    public void Unlock()
    {
        // Unlock events that arrive before a piece is placed change nothing.
        if(Singleton<CloseUpSceneMgr>.Instance.inputPieceOfLadderBoard)
        {
            Singleton<CloseUpSceneMgr>.Instance.ladderGameUnlock = true;
            DoorOpenAnim();
            tile.GetComponent<BoxCollider2D>().enabled = true;
            StartCoroutine(EyesAnim());
        }
        
    }

    IEnumerator EyesAnim()
    {
        eyes.SetActive(true);
        // WaitForSecondsRealtime counts unscaled time, so the eyes hide after 0.7 s even while
        // Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(.7f);
        eyes.SetActive(false);
    }

    void DoorOpenAnim()
    {
        openDoorAnimator.SetTrigger("IsOpen");
        fadeOutLadderGameAnimator.SetTrigger("FadeOut");
        inputPieceAnimator.SetTrigger("FadeOut");
    }

    public void UseItem(GameObj item)
    {
        // Only the ladder-game piece from the rest room is accepted. It leaves the bag, and the
        // flag is set so that a reload keeps the piece on the board.
        if(item.mapName == MapName.RestRoom && item.objectName == GameObjectName.pieceOfLadderGame)
        {
            pressButtonMgr.available = true;
            Singleton<Player>.Instance.bag.DeleteItem(item);
            inputPieceAnimator.SetTrigger("FadeIn");
            Singleton<CloseUpSceneMgr>.Instance.inputPieceOfLadderBoard = true;           
        }
    }
}
