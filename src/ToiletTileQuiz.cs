/*
 * Close-up puzzle behind a press-button lock: a right answer opens the door, enables the tile
 * pickup and plays a bug animation, and a wrong one costs an opportunity and clears the pressed
 * buttons. Once open, using the fill bucket makes a coin flow out, and clicks on the coin or tile
 * move them into the bag. CloseUpSceneMgr flags and bag contents rebuild this state on each visit,
 * and events are unhooked in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToiletTileQuiz : MonoBehaviour {
    public HitBackground hitBackground;
    public PressButtonMgr pressButtonMgr;
    public PressButton[] pressButtons;
    public Camera cam;
    public GameObject bucket;
    public GameObject coin;
    public GameObject tile;
    public Animator doorAnimator;
    public Animator objectAnimator;
    public Animator coinAnimator;
    public Animator bugAnimator;
    public Animator hitAnimator;
    public int opportunity;

    private void Awake() {
        pressButtonMgr.UnlockEvent += Unlock;
        pressButtonMgr.WrongAnswerEvent+= WrongAnswer;
        Singleton<CloseupInventory>.Instance.ButtonClickEvent += UseItem;

        // A tile already taken is hidden here, before Start might enable its collider.
        if (Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.pieceOfToiletTile2)) {
            tile.SetActive(false);
        }
    }
    void Start() {
        if (Singleton<CloseUpSceneMgr>.Instance.tileQuizIsOpen) {
            // An opened quiz turns the buttons off so it cannot be answered again.
            pressButtonMgr.available = false;
            tile.GetComponent<BoxCollider2D>().enabled = true;
            doorAnimator.SetTrigger("IsOpen");
            objectAnimator.SetTrigger("IsOpen");
        }
        if(Singleton<CloseUpSceneMgr>.Instance.tileQuizFillToilet) {
            bucket.SetActive(false);
            coinAnimator.SetTrigger("Flow");
            // After the flow, the coin stays visible until it is in the bag.
            if(Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.coin)) {
                coin.SetActive(false);
            }
        }
       
    }
    private void OnDestroy() {
        pressButtonMgr.WrongAnswerEvent -= WrongAnswer;
        pressButtonMgr.UnlockEvent -= Unlock;
        Singleton<CloseupInventory>.Instance.ButtonClickEvent -= UseItem;
    }
    private void UseItem(GameObj item) {
        // The bucket is accepted only once the quiz is open; before that the item stays in the
        // bag.
        if(Singleton<CloseUpSceneMgr>.Instance.tileQuizIsOpen) {
            if (item.mapName == MapName.RestRoom && item.objectName == GameObjectName.FillBucket) {
                Singleton<CloseUpSceneMgr>.Instance.tileQuizFillToilet = true;
                Singleton<Player>.Instance.bag.DeleteItem(item);
                coinAnimator.SetTrigger("Flow");
            }
        }
       
    }

    void WrongAnswer() {
        // opportunity is passed by ref so Hit can change the count stored on this component.
        hitBackground.Hit(ref opportunity);
        pressButtonMgr.InitClickedButton();
        for (int i = 0; i < pressButtons.Length; i++) {
            pressButtons[i].isClick = false;
            pressButtons[i].image.color = Color.white;
        }
    }
    void Unlock() {
        Singleton<CloseUpSceneMgr>.Instance.tileQuizIsOpen = true;
        tile.GetComponent<BoxCollider2D>().enabled = true;
        doorAnimator.SetTrigger("IsOpen");
        objectAnimator.SetTrigger("IsOpen");
        bugAnimator.SetTrigger("Bug");
    } // 열림

    void Update() {
        if (Input.GetMouseButtonDown(0)) {
            GameObject obj = RayHelper.StartRay(cam);
            if (obj == null) {
                return;
            }
            // Pickups are matched by the names Coin and Tile of the object the ray hits.
            if (obj.name == "Coin") {
                coin.SetActive(false);
                Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.coin, true);
            }
            if (obj.name == "Tile") {
                tile.SetActive(false);
                Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.pieceOfToiletTile2, true);
            }
        }
    }
}
