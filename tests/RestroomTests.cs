/*
 * Tests each restroom close-up puzzle on its own. Open builds the close-up scene and registers the
 * restroom items on CloseUpSceneMgr (U), then Build runs one puzzle builder under a fresh root
 * object. Each builder fills fields that the tests drive with Press, Click and Use, then the tests
 * check U's flags, animator bools, bag contents and the scene log. Reopen destroys the root and
 * builds the same puzzle again while U and the bag keep their state, which is how the tests check
 * that solved states are restored. Each puzzle has one success test and one test for the waiting,
 * wrong-input and reopen cases.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.EngineHost;
using G = GameObjectName;

public class RestroomTests : GameTest
{
    /// <summary>
    /// Every item below is registered under the RestRoom map.
    /// </summary>
    const MapName R = MapName.RestRoom;
    GameObject root;
    CloseUpSceneMgr U => closeUp;

    /// <summary>
    /// Creates the object, as a box when box is set, at (x, y) and parents it to root so Reopen
    /// removes it. on = false builds it inactive.
    /// </summary>
    GameObject N(string name, float x = 0, float y = 0, bool box = false, bool on = true)
    {
        var go = box ? Box(name, x, y) : Obj(name);
        go.transform.position = new Vector3(x, y, 0);
        go.transform.SetParent(root.transform);
        go.SetActive(on);
        return go;
    }
    T C<T>(string name) where T : Component => N(name).AddComponent<T>();
    Animator A(string name) => C<Animator>(name);
    /// <summary>
    /// Clip is named after the object, so each source can be told apart.
    /// </summary>
    AudioSource S(GameObject go) { var s = go.AddComponent<AudioSource>(); s.clip = Clip(go.name); return s; }
    /// <summary>
    /// Disables the collider that Box added, so the object can't be clicked until the puzzle turns
    /// it on; the tile quiz asserts that it becomes enabled.
    /// </summary>
    static GameObject Off(GameObject go) { go.GetComponent<BoxCollider2D>().enabled = false; return go; }
    bool Has(GameObj item) => InBag(item);
    /// <summary>
    /// Presses the components' objects in the order given, which forms the sequences the button
    /// puzzles check.
    /// </summary>
    static void Press(params Component[] cs) { foreach (Component c in cs) EngineHost.Press(c.gameObject); }
    static bool On(Animator a, string p) => a.GetBool(p);
    bool Said(string id) => Shows(Text(id), 2);

    /// <summary>
    /// Item registration runs in the close-up scene before the puzzle is built, so every builder
    /// can read U's items.
    /// </summary>
    void Open(System.Action puzzle)
    {
        CloseUpScene(() =>
        {
            U.pieceOfLadderBoard = Item("iLadder", R, G.pieceOfLadderGame);
            U.pieceOfToiletTile = Item("iTile1", R, G.ToiletTile1);
            U.pieceOfToiletTile2 = Item("iTile2", R, G.ToiletTile2);
            U.driver = Item("iDriver", R, G.ScrewDriver);
            U.emptyBucket = Item("iEmpty", R, G.EmptyBucket);
            U.FillBucket = Item("iFill", R, G.FillBucket);
            U.spray = Item("iSpray", R, G.Spray);
            U.mop = Item("iMop", R, G.Mop);
            U.coin = Item("iCoin", R, G.Coin);
            // The two keys are registered without a GameObjectName.
            U.stairKey = Item("iStairKey", R);
            U.restroomKey = Item("iRestroomKey", R);
        });
        Build(puzzle);
    }
    /// <summary>
    /// A new root is created on each build, and one frame is run so the new objects get a frame
    /// before assertions.
    /// </summary>
    void Build(System.Action puzzle) { EngineHost.Build(() => { root = Obj("CloseUp"); puzzle(); }); Frame(); }
    /// <summary>
    /// The frame after Destroy lets the old root actually go before the rebuild.
    /// </summary>
    void Reopen(System.Action puzzle) { Object.Destroy(root); Frame(); Build(puzzle); }

    /// <summary>
    /// Makes n buttons at x = -5, y = 0 to n-1, numbered 0 to n-1. Each has an Image whose colour
    /// the tests check after a reset.
    /// </summary>
    PressButton[] Buttons(PressButtonMgr m, int n) => Enumerable.Range(0, n).Select(i =>
    {
        var b = N("Btn" + i, -5, i).AddComponent<PressButton>();
        b.pressButtonMgr = m; b.btnNum = i; b.image = b.gameObject.AddComponent<Image>();
        return b;
    }).ToArray();

    PressButtonMgr pm; PressButton[] pb; LadderGame lg; GameObject board;
    void Ladder()
    {
        // The answer {2, 0, 1} means pressing button 2, then 0, then 1 solves it.
        pm = C<PressButtonMgr>("Mgr"); pm.answer = new[] { 2, 0, 1 }; pb = Buttons(pm, 3);
        lg = C<LadderGame>("Ladder"); lg.cam = cam; lg.dialogueMgr = dialogue; lg.pressButtonMgr = pm;
        lg.eyes = N("Eyes", on: false); lg.inputPieceAnimator = A("Piece"); lg.openDoorAnimator = A("Door");
        // The tile starts with its collider off; LadderGameBoard at (4, 3) is the click target for
        // the hint.
        lg.fadeOutLadderGameAnimator = A("Fade"); lg.tile = Off(N("Tile", 4, 0, true)); board = N("LadderGameBoard", 4, 3, true);
    }

    [Fact] public void LadderPieceAndButtonsOpenDoorAndGiveTile()
    {
        Open(Ladder); Use(U.pieceOfLadderBoard);
        Assert.True(pm.available && U.inputPieceOfLadderBoard && !Has(U.pieceOfLadderBoard));
        Press(pb[2], pb[0], pb[1]);
        Assert.True(U.ladderGameUnlock && On(lg.openDoorAnimator, "IsOpen") && On(lg.inputPieceAnimator, "FadeOut") && lg.eyes.activeSelf);
        // One second passes before clicking the tile, so it is clicked after the door has opened.
        Run(1); Click(lg.tile);
        Assert.True(!lg.eyes.activeSelf && Has(U.pieceOfToiletTile) && !lg.tile.activeSelf);
    }

    [Fact] public void LadderWaitsForPieceRetriesAndReopens()
    {
        // Before the piece is inserted, even the correct order is ignored: nothing unlocks and
        // button 2 is not marked clicked.
        Open(Ladder); Press(pb[2], pb[0], pb[1]);
        Assert.False(U.ladderGameUnlock || pb[2].isClick);
        Click(board);
        Assert.True(Said("화장실,사다리 게임"));
        // A wrong order after the piece resets every button to unclicked and white.
        Use(U.pieceOfLadderBoard); Press(pb[0], pb[1], pb[2]);
        Assert.False(U.ladderGameUnlock);
        Assert.All(pb, b => Assert.True(!b.isClick && b.image.color == Color.white));
        Press(pb[2], pb[0], pb[1]); Reopen(Ladder);
        Assert.True(On(lg.openDoorAnimator, "IsOpen"));
        Click(lg.tile);
        Assert.True(Has(U.pieceOfToiletTile));
        // The second reopen shows the tile stays gone once taken.
        Reopen(Ladder);
        Assert.False(lg.tile.activeSelf);
    }

    ToiletTile tt; BtnDialLock lk; BtnNum[] bn;
    void Floor()
    {
        lk = C<BtnDialLock>("Lock"); lk.btnClickAudioSource = S(lk.gameObject);
        // The answer {3, 1}: each BtnNum raises its digit by one per press, up to max 9.
        lk.answer = new[] { 3, 1 }; lk.inputBtnNum = new int[2]; lk.numText = new[] { C<Text>("T0"), C<Text>("T1") };
        bn = Enumerable.Range(0, 2).Select(i => { var b = C<BtnNum>("BtnNum" + i); b.btnDialLock = lk; b.btnNum = i; b.max = 9; return b; }).ToArray();
        tt = C<ToiletTile>("Floor"); tt.cam = cam; tt.dialogueMgr = dialogue; tt.tileAnimator = A("FloorA"); tt.btnDialLock = lk;
        // The driver starts inactive and with its collider off.
        tt.tile1 = N("Tile1", on: false); tt.tile2 = N("Tile2", on: false); tt.driver = Off(N("Driver", 4, 0, true, false));
    }

    [Fact] public void BothTilesAndCodeOpenFloorAndGiveDriver()
    {
        Open(Floor); Use(U.pieceOfToiletTile); Use(U.pieceOfToiletTile2);
        Assert.True(lk.available && tt.tile1.activeSelf && tt.tile2.activeSelf && !Has(U.pieceOfToiletTile2));
        // Three presses on digit 0 and one on digit 1 give 3, 1.
        Press(bn[0], bn[0], bn[0], bn[1]);
        Assert.True(U.toiletTileUnlock && On(tt.tileAnimator, "IsOpen"));
        Click(tt.driver);
        Assert.True(Has(U.driver) && !tt.driver.activeSelf);
    }

    [Fact] public void FloorLockWaitsForBothTilesAndReopens()
    {
        // With only one tile, pressing leaves digit 0 at 0, the driver can't be taken, and
        // clicking shows the floor hint.
        Open(Floor); Use(U.pieceOfToiletTile); Press(bn[0]); Click(tt.driver);
        Assert.True(lk.inputBtnNum[0] == 0 && !Has(U.driver) && !tt.driver.activeSelf);
        Assert.True(Said("화장실,바닥"));
        // With both tiles, one press each gives 1, 1, so nothing unlocks. Two more presses on
        // digit 0 make 3, 1 and open it.
        Use(U.pieceOfToiletTile2); Press(bn[0], bn[1]);
        Assert.False(U.toiletTileUnlock);
        Press(bn[0], bn[0]); Click(tt.driver); Reopen(Floor);
        Assert.True(lk.available && On(tt.tileAnimator, "IsOpen") && !tt.driver.activeSelf);
    }

    PressButtonMgr qm; PressButton[] qb; ToiletTileQuiz tq; Animator hit;
    void Quiz()
    {
        // The answer {1, 2, 0} with three chances.
        qm = C<PressButtonMgr>("Mgr"); qm.answer = new[] { 1, 2, 0 }; qb = Buttons(qm, 3);
        var h = N("Hit"); hit = h.AddComponent<Animator>(); S(h);
        tq = C<ToiletTileQuiz>("Quiz"); tq.hitBackground = h.AddComponent<HitBackground>();
        // opportunity = 3 is set again on each build, which is why it reads 3 after a reopen.
        tq.pressButtonMgr = qm; tq.pressButtons = qb; tq.cam = cam; tq.opportunity = 3;
        tq.bucket = N("Bucket"); tq.coin = N("Coin", 4, 0, true); tq.tile = Off(N("Tile", 6, 0, true));
        tq.doorAnimator = A("Door"); tq.objectAnimator = A("Obj"); tq.coinAnimator = A("CoinA"); tq.bugAnimator = A("Bug");
    }

    [Fact] public void TileQuizWrongAnswerCostsChanceAndRightOneGivesCoinAndTile()
    {
        Open(Quiz); Press(qb[0], qb[1], qb[2]);
        // A wrong order costs one chance (3 to 2), sets Hit and resets the buttons.
        Assert.True(tq.opportunity == 2 && On(hit, "Hit") && !U.tileQuizIsOpen);
        Assert.All(qb, b => Assert.True(!b.isClick && b.image.color == Color.white));
        Press(qb[1], qb[2], qb[0]);
        Assert.True(U.tileQuizIsOpen && On(tq.doorAnimator, "IsOpen") && tq.tile.GetComponent<BoxCollider2D>().enabled);
        Use(U.FillBucket);
        // The filled bucket is accepted only after the door is open. It sets Flow and leaves the
        // bag.
        Assert.True(U.tileQuizFillToilet && On(tq.coinAnimator, "Flow") && !Has(U.FillBucket));
        Click(tq.coin); Click(tq.tile);
        Assert.True(Has(U.coin) && Has(U.pieceOfToiletTile2));
    }

    [Fact] public void TileQuizBucketWaitsForDoorAndLastChanceDrawsGhost()
    {
        // A bucket used before the door opens stays in the bag.
        Open(Quiz); Use(U.FillBucket);
        Assert.True(Has(U.FillBucket) && !U.tileQuizFillToilet);
        for (int i = 0; i < 2; i++) Press(qb[0], qb[1], qb[2]);
        // Two wrong tries leave one chance and load nothing. The third loads a Ghost scene.
        Assert.True(tq.opportunity == 1 && sceneLog.Count == 0);
        Press(qb[0], qb[1], qb[2]);
        Assert.StartsWith("Ghost", sceneLog.Single());
    }

    [Fact] public void TileQuizReopensSolved()
    {
        Open(Quiz); Press(qb[1], qb[2], qb[0]); Use(U.FillBucket); Click(tq.tile); Reopen(Quiz);
        // The reopened quiz shows the door open, the water flowing, and the bucket and tile gone.
        Assert.True(On(tq.doorAnimator, "IsOpen") && On(tq.coinAnimator, "Flow") && !tq.bucket.activeSelf && !tq.tile.activeSelf);
        // Once solved, a wrong order costs no chance and does not set Hit.
        Press(qb[0], qb[1], qb[2]);
        Assert.True(tq.opportunity == 3 && !On(hit, "Hit"));
        Click(tq.coin); Reopen(Quiz);
        Assert.False(tq.coin.activeSelf);
    }

    NumberButton[] nb; RomanNumQuiz rq; GameObject area;
    void Roman()
    {
        // The answer {2, 4}; the dial is available from the start.
        var nd = C<NumDial>("Dial"); nd.answer = new[] { 2, 4 }; nd.inputNums = new int[2]; nd.Available = true;
        nb = Enumerable.Range(0, 2).Select(i =>
        {
            var b = C<NumberButton>("Num" + i); b.numDial = nd; b.btnNum = i; b.max = 9;
            b.numText = C<Text>("T" + i); b.buttonClickAudioSource = S(b.gameObject); return b;
        }).ToArray();
        rq = C<RomanNumQuiz>("Roman"); rq.dialogueMgr = dialogue; rq.cam = cam; rq.numDial = nd;
        // The spray starts with its collider off; CloseUpArea at (3, 3) is the spot that zooms in.
        rq.bucket = N("Bucket", 3, 0, true); rq.mop = N("Mop", 5, 0, true); rq.spray = Off(N("Spray", 7, 0, true));
        rq.doorAnimator = A("Door"); rq.romanAnimator = A("RomanA"); rq.boardAnimator = A("BoardA"); rq.closeUpAnimator = A("Zoom");
        area = N("CloseUpArea", 3, 3, true);
    }
    /// <summary>
    /// Two up presses on digit 0 and four on digit 1 give 2, 4.
    /// </summary>
    void Dial() { for (int i = 0; i < 2; i++) nb[0].UpButtonClick(); for (int i = 0; i < 4; i++) nb[1].UpButtonClick(); }

    [Fact] public void RomanDialOpensDoorAndScrewDriverOpensBoard()
    {
        Open(Roman); Dial();
        Assert.True(U.romanIsUnlock && On(rq.doorAnimator, "IsOpen") && On(rq.romanAnimator, "FadeOut"));
        Click(rq.bucket); Click(rq.mop);
        Assert.True(Has(U.emptyBucket) && Has(U.mop));
        Click(area);
        Assert.True(On(rq.closeUpAnimator, "CloseUp") && Said("화장실,닫힌 철판"));
        Use(U.driver);
        Assert.True(U.romanBoardIsOpen && On(rq.boardAnimator, "IsOpen") && !Has(U.driver));
        Click(rq.spray);
        Assert.True(Has(U.spray));
    }

    [Fact] public void RomanIgnoresAllBeforeDialAndReopens()
    {
        // Before the dial is solved, clicking the bucket and using the driver are both ignored.
        Open(Roman); Click(rq.bucket); Use(U.driver);
        Assert.True(!Has(U.emptyBucket) && Has(U.driver) && !U.romanBoardIsOpen);
        // With the board already open, clicking the area no longer shows the closed-plate line.
        // After a click elsewhere, CloseUp is off.
        Dial(); Use(U.driver); Click(rq.mop); Click(area);
        Assert.False(Said("화장실,닫힌 철판"));
        Click(new Vector2(3, -5));
        Assert.False(On(rq.closeUpAnimator, "CloseUp"));
        Reopen(Roman);
        // The reopen restores the door and the board. The mop stays taken, and the bucket, clicked
        // before the dial, is still there.
        Assert.True(!rq.mop.activeSelf && rq.bucket.activeSelf && On(rq.doorAnimator, "IsOpen") && On(rq.boardAnimator, "IsOpen"));
        Click(rq.spray);
        Assert.True(Has(U.spray));
    }

    ToiletMopTile mt; GameObject blood;
    /// <summary>
    /// Blood at (4, 0) is the click target for the stained-tile hint.
    /// </summary>
    void MopTile() { mt = C<ToiletMopTile>("MopTile"); mt.cam = cam; mt.dialogueMgr = dialogue; mt.bugAnimator = A("Bug"); mt.mopAnimator = A("MopA"); blood = N("Blood", 4, 0, true); }

    [Fact] public void MopCleansStainedTile()
    {
        Open(MopTile); Click(blood);
        Assert.True(Said("화장실,얼룩진 타일"));
        Use(U.mop);
        Assert.True(U.washTile && On(mt.mopAnimator, "Mop") && !Has(U.mop));
    }

    [Fact] public void StainedTileIgnoresWrongItemAndStaysClean()
    {
        // Using the spray on the tile is ignored and the spray stays in the bag.
        Open(MopTile); Use(U.spray);
        Assert.True(Has(U.spray) && !U.washTile);
        Use(U.mop); Reopen(MopTile);
        // After the mop is used, a reopen shows Clean, and clicking the blood no longer shows the
        // hint.
        Assert.True(On(mt.mopAnimator, "Clean"));
        Click(blood);
        Assert.False(Said("화장실,얼룩진 타일"));
    }

    VendingMachine vm; VendingMachineMgr vmm; VendingMachineButton up, down;
    VendingMachineButton VBtn(int n) { var b = C<VendingMachineButton>("V" + n); b.vendingMachineMgr = vmm; b.buttonNum = n; return b; }
    /// <summary>
    /// Builds one content group from (number, item) pairs.
    /// </summary>
    static Contents Group(params (int n, GameObject g)[] c) => new Contents { contents = c.Select(x => new Content { number = x.n, item = x.g }).ToList() };
    void Vending()
    {
        vmm = C<VendingMachineMgr>("VMgr"); vmm.max = 9; vmm.numText = C<Text>("Num");
        vmm.buttonClickAudioSource = S(vmm.gameObject); vmm.vendingMachineOutAudioSource = S(N("Out"));
        GameObject k = N("KeyInMachine"), g = N("GhostItem");
        k.tag = "Key"; g.tag = "Ghost";
        // Group 0 holds the Key-tagged object at 3. Group 1 holds an empty entry at 2 and the
        // Ghost-tagged object at 2.
        vmm.ContentsGroup = new[] { Group((3, k)), Group((2, null), (2, g)) };
        vmm.nameCardNum = new[] { C<Text>("Card0"), C<Text>("Card1") };
        up = VBtn(1); down = VBtn(-1);
        vm = C<VendingMachine>("VM"); vm.cam = cam; vm.dialogueMgr = dialogue; vm.vendingMachineMgr = vmm; vm.keyInMachine = k;
        vm.keyAnimator = A("KeyA"); vm.lightAnimator = A("Light"); vm.coinAnimator = A("CoinA");
        vm.coinAnimationClip = new AnimationClip { length = 0.5f }; vm.key = N("Key", 4, 0, true);
    }

    [Fact] public void CoinPowersVendingMachineAndNumberDropsKey()
    {
        Open(Vending); Use(U.coin);
        // The coin sets the VendingMachineOperation pref, is used up, starts InputCoin and shows
        // the save line. The light comes on within 2 s.
        Assert.True(ObscuredPrefs.GetBool("VendingMachineOperation") && !Has(U.coin) && On(vm.coinAnimator, "InputCoin") && Said("저장할 때"));
        Assert.True(RunUntil(() => On(vm.lightAnimator, "Light"), 2));
        // Three up presses from 0 select 3, which drops the key, hides the machine's key and sets
        // VendingMachineDropKey.
        Press(up, up, up);
        Assert.True(On(vm.keyAnimator, "DropKey") && !vm.keyInMachine.activeSelf && ObscuredPrefs.GetBool("VendingMachineDropKey"));
        Click(vm.key);
        Assert.True(Has(U.stairKey));
    }

    [Fact] public void VendingNeedsCoinUsesUpFrontEntriesAndDrawsGhost()
    {
        // Before the coin, up does nothing (currentNum stays 0) and the click shows the vending
        // hint.
        Open(Vending); Press(up); Click(new Vector2(4, 5));
        Assert.True(vmm.currentNum == 0 && Said("화장실,자판기"));
        // After the coin, two ups set card 1 to 2 and load nothing.
        Use(U.coin); Press(up, up);
        Assert.True(sceneLog.Count == 0 && vmm.nameCardNum[1].text == "2");
        // Up then down loads a Ghost scene, hides the machine's key and resets card 1 to 0.
        Press(up, down);
        Assert.StartsWith("Ghost", sceneLog.Single());
        Assert.True(!vm.keyInMachine.activeSelf && vmm.nameCardNum[1].text == "0");
        // Three downs leave the number display at 0.
        Press(down, down, down);
        Assert.Equal("0", vmm.numText.text);
        Reopen(Vending);
        // The reopen restores the dropped key, the lit machine and the key still lying out; once
        // taken it stays gone.
        Assert.True(!vm.keyInMachine.activeSelf && On(vm.keyAnimator, "DropKey") && On(vm.lightAnimator, "Light"));
        Click(vm.key); Reopen(Vending);
        Assert.False(vm.key.activeSelf);
    }

    Sink sk;
    void SinkB()
    {
        // The tap's valve pivots on an axis at (10, 0) with limitRot 90. The tap box there is
        // widened to 6 by 6 so drags can land on it.
        sk = C<Sink>("Sink"); sk.dialogueMgr = dialogue; sk.cam = cam; sk.limitRot = 90; sk.valveAudioSource = S(sk.gameObject);
        sk.spray = N("SinkSpray", on: false); sk.axis = N("Axis", 10).transform;
        var tap = N("Tap", 10, 0, true); tap.GetComponent<BoxCollider2D>().size = new Vector2(6, 6); sk.waterTap = tap.transform;
        sk.breakMirrorAnimator = A("Mirror"); sk.fallBlood = N("FallBlood", on: false);
        // The bucket starts inactive with its own Animator for the Fill bool.
        sk.bucket = N("Bucket", 10, -5, true, false); sk.bucket.AddComponent<Animator>();
    }
    /// <summary>
    /// Drags in a circle of radius 2 around (10, 0), 10 degrees per frame. For example, Drag(170,
    /// 60) steps 170, 160, ..., 60 in 11 moves. Endpoints are multiples of 10 apart, so the loop
    /// stops exactly on to.
    /// </summary>
    static void Drag(float from, float to)
    {
        static Vector2 P(float a) => new Vector2(10 + 2 * System.MathF.Cos(a * Mathf.Deg2Rad), 2 * System.MathF.Sin(a * Mathf.Deg2Rad));
        MouseDown(P(from)); Frame();
        for (float a = from; a != to; ) { a += to > from ? 10 : -10; MouseMove(P(a)); Frame(); }
        MouseUp(); Frame();
    }

    [Fact] public void SprayedSinkRunsBloodFillsBucketAndBreaksMirrorOnce()
    {
        Open(SinkB); Use(U.spray);
        Assert.True(U.useSpray && sk.spray.activeSelf && !Has(U.spray));
        // Turning from 170 to 60 after the spray opens the tap: blood falls, isOpen is set and the
        // valve sound plays.
        Drag(170, 60);
        Assert.True(sk.fallBlood.activeSelf && sk.isOpen && sk.valveAudioSource.playCount > 0);
        Use(U.emptyBucket);
        Assert.True(U.rightUnLock && sk.bucket.activeSelf && On(sk.bucket.GetComponent<Animator>(), "Fill"));
        Click(sk.bucket);
        Assert.True(Has(U.FillBucket) && !Has(U.emptyBucket));
        // Turning from 10 to 200 closes the tap and sets leftUnLock.
        Drag(10, 200);
        Assert.True(U.leftUnLock && !sk.fallBlood.activeSelf);
        // More turns after that add no second Break, so the mirror breaks only once.
        Drag(200, 150); Drag(150, 200);
        Assert.Single(sk.breakMirrorAnimator.triggers, "Break");
    }

    [Fact] public void SinkWaitsForSprayAndOpenTapAndReopens()
    {
        // Turning before the spray only shows the sink hint.
        Open(SinkB); Drag(170, 60);
        Assert.True(Said("화장실,세면대") && !sk.fallBlood.activeSelf);
        // With the tap closed, the empty bucket is refused.
        Use(U.spray); Use(U.emptyBucket);
        Assert.True(Has(U.emptyBucket) && !U.rightUnLock);
        Drag(170, 60); Use(U.emptyBucket); Drag(10, 200); Reopen(SinkB);
        // The reopen shows the bucket filled and the mirror at Default.
        Assert.True(sk.bucket.activeSelf && On(sk.bucket.GetComponent<Animator>(), "Fill") && On(sk.breakMirrorAnimator, "Default"));
    }

    Toilet tl;
    void ToiletB()
    {
        tl = C<Toilet>("Toilet"); tl.cam = cam; tl.toiletAudioSource = S(tl.gameObject);
        tl.bucketGameObject = N("Bucket", 4, 0, true); tl.bucket = tl.bucketGameObject.AddComponent<SpriteRenderer>();
        tl.bucketFillSprite = new Sprite("Full");
        tl.key = N("Key", 6, 0, true); tl.toiletAnimator = A("ToiletA");
    }

    [Fact] public void FilledBucketPouredRaisesKey()
    {
        // rightUnLock and a full bucket in the bag are set before the toilet is built, so it shows
        // the Full sprite at once.
        Open(() => { U.rightUnLock = true; player.bag.AddItem(U.FillBucket); ToiletB(); });
        Assert.Equal("Full", tl.bucket.sprite.name);
        Click(tl.bucketGameObject);
        Assert.True(U.isFill && !Has(U.FillBucket) && On(tl.toiletAnimator, "Fill") && tl.toiletAudioSource.playCount == 1);
        Click(tl.key);
        Assert.True(Has(U.stairKey) && U.isGetKey);
    }

    [Fact] public void ToiletGivesEmptyBucketThenKeyOnceFilled()
    {
        // Without rightUnLock, clicking gives the empty bucket and hides it.
        Open(ToiletB); Click(tl.bucketGameObject);
        Assert.True(Has(U.emptyBucket) && U.isGetBucket && !tl.bucketGameObject.activeSelf);
        // These two lines bring the state to the point where a reopen shows the bucket again.
        U.ChangeBucketInventoryItem();
        U.rightUnLock = true;
        Reopen(ToiletB);
        Assert.True(tl.bucketGameObject.activeSelf && !On(tl.toiletAnimator, "Key"));
        Click(tl.bucketGameObject);
        Assert.True(U.isFill && !Has(U.FillBucket) && On(tl.toiletAnimator, "Fill"));
        Reopen(ToiletB);
        Assert.True(!tl.bucketGameObject.activeSelf && On(tl.toiletAnimator, "Key"));
        // Clicking the key again after a reopen adds no second stair key.
        Click(tl.key); Reopen(ToiletB); Click(tl.key);
        Assert.Single(player.bag.Belongings, U.stairKey);
    }

    ToiletGhost tg;
    void GhostB()
    {
        tg = C<ToiletGhost>("ToiletGhost"); tg.cam = cam; tg.ghostAudioSource = S(tg.gameObject);
        tg.childGhost = A("Child"); tg.keyAnimator = A("KeyA"); tg.ghostAnimator = A("GhostA");
        tg.ghost = N("Ghost", 4, 0, true); tg.key = N("Key", 7, 0, true);
    }

    [Fact] public void ThreeHitsDropKeyAndSixTapsLoadGhost4()
    {
        Open(GhostB);
        // Three hits, each 0.6 s apart, drop the key, power the ghost down and play its sound
        // once.
        for (int i = 0; i < 3; i++) { Click(tg.ghost); Run(0.6f); }
        Assert.True(U.ToiletIsFallKey && On(tg.ghostAnimator, "PowerDown") && On(tg.keyAnimator, "DropEye") && tg.ghostAudioSource.playCount == 1);
        Click(tg.key);
        // The key gives the ladder piece and sets the child ghost's Ghost bool.
        Assert.True(Has(U.pieceOfLadderBoard) && On(tg.childGhost, "Ghost") && !tg.key.activeSelf);
        // After that, five clicks load nothing; the sixth loads Ghost4.
        for (int i = 0; i < 5; i++) Click(tg.ghost);
        Assert.DoesNotContain("Ghost4", sceneLog);
        Click(tg.ghost);
        Assert.Contains("Ghost4", sceneLog);
    }

    [Fact] public void GhostCountsQuickHitsOnceAndReopensDown()
    {
        Open(GhostB);
        // Three clicks in the same instant count as one hit and fire WeakDown once.
        for (int i = 0; i < 3; i++) Click(tg.ghost);
        Assert.Single(tg.ghostAnimator.triggers, "WeakDown");
        Run(0.6f);
        // Two more spaced hits make three. The reopen then shows the ghost down and the key in its
        // Default state.
        for (int i = 0; i < 2; i++) { Click(tg.ghost); Run(0.6f); }
        Reopen(GhostB);
        Assert.True(On(tg.ghostAnimator, "PowerDownDefault") && On(tg.keyAnimator, "Default"));
        Click(tg.key); Reopen(GhostB);
        Assert.False(tg.key.activeSelf);
    }

    PasswordMgr pw; Password[] nums; GameObject lockObj;
    void LockerB()
    {
        // The password is "253".
        pw = C<PasswordMgr>("Locker"); pw.cam = cam; pw.lockerAnimator = A("LockerA"); pw.password = "253";
        pw.key = N("Key", 3, 5, true); pw.key.AddComponent<SpriteRenderer>();
        // Six number objects, 0 to 5, at x = 3, 5, ..., 13, each tagged Number and holding its
        // digit as a char.
        nums = pw.passwords = Enumerable.Range(0, 6).Select(d =>
        {
            var g = N("N" + d, 3 + 2 * d, 0, true); g.tag = "Number"; g.AddComponent<SpriteRenderer>();
            var p = g.AddComponent<Password>(); p.num = (char)('0' + d); return p;
        }).ToArray();
        // The Lock box at (3, 3) sets LockClick when clicked.
        lockObj = N("Lock", 3, 3, true);
    }
    void Num(params int[] ds) { foreach (int d in ds) Click(nums[d].gameObject); }

    [Fact] public void PasswordOpensLockerAndGivesKeyOnce()
    {
        Open(LockerB); Click(lockObj);
        Assert.True(On(pw.lockerAnimator, "LockClick"));
        // The first test opens with 5, 2, 3, so the order of digits is not checked.
        Num(5, 2, 3);
        Assert.True(U.lockerIsUnLock && !On(pw.lockerAnimator, "LockClick") && Playing(AudioName.Object) == "LockerOpen");
        // Clicking the key twice gives exactly one restroom key.
        Click(pw.key); Click(pw.key);
        Assert.True(U.lockerIsGet && player.bag.Belongings.Count(i => i == U.restroomKey) == 1);
    }

    [Fact] public void LockerWrongNumberBlocksUntilReleasedAndReopens()
    {
        // Digits toggle: 2, 4, 5, 3 leaves 4 pressed and no unlock. Pressing 4 again releases it,
        // leaving 2, 5 and 3, and the locker opens.
        Open(LockerB); Num(2, 4, 5, 3);
        Assert.True(!U.lockerIsUnLock && nums[4].IsPress && Playing(AudioName.Effect) == "NumLockBtnClick");
        Num(4);
        Assert.True(U.lockerIsUnLock);
        Click(pw.key); Reopen(LockerB);
        // The reopen shows Open, with the key's collider disabled.
        Assert.True(On(pw.lockerAnimator, "Open") && !pw.key.GetComponent<BoxCollider2D>().enabled);
    }
}
