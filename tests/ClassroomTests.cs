/*
 * Drives the classroom close-ups (window, bookshelf, box, bald doll, chalk locker, blackboard,
 * code door, memory maze, desk drawer, friendship photo and Riko locker) through clicks, presses,
 * typing and item use, then asserts on close-up flags, bag contents and animator parameters. Open
 * sets the close-up item fields, makes a fresh root named CloseUp and builds the scene under it.
 * Clickable parts are box colliders at y 2 that At(x) hits by x alone. Reopen rebuilds the same
 * scene without resetting the close-up, so tests can check what carries over; Yes and No assert
 * lists of conditions.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using N = GameObjectName;

public class ClassroomTests : GameTest
{
    GameObject root;
    /// <summary>
    /// Makes an object with the given component types under the current root and then sets its
    /// active state, so root must exist first.
    /// </summary>
    GameObject G(string n = "G", bool on = true, params System.Type[] t) { var g = Obj(n, t); g.transform.SetParent(root.transform); g.SetActive(on); return g; }
    /// <summary>
    /// Places a box collider at (x, 2), the same y that At clicks; parts sit at x 2, 4 and 6, and x
    /// 9 hits nothing in any scene.
    /// </summary>
    GameObject B(string n, float x, bool on = true) { var g = G(n, on, typeof(BoxCollider2D)); g.transform.position = new Vector3(x, 2, 0); return g; }
    /// <summary>
    /// Each component gets its own new child named "G".
    /// </summary>
    T C<T>() where T : Component => G().AddComponent<T>();
    AudioSource Src() { var s = C<AudioSource>(); s.clip = Clip("s"); return s; }
    /// <summary>
    /// Items default to the classroom map; the bald doll test passes the art map to make an item
    /// from another room.
    /// </summary>
    static GameObj I(string n, N t, MapName m = MapName.ClassRoom_1_3) => Item(n, m, t);
    /// <summary>
    /// Items come before the root and the build, so the puzzle sees its item fields when it starts.
    /// </summary>
    void Open(System.Action build, System.Action items) => CloseUpScene(() => { items(); root = Obj("CloseUp"); build(); });
    /// <summary>
    /// The items are not registered again, so closeUp keeps the same item handles and flags across
    /// the rebuild.
    /// </summary>
    void Reopen(System.Action build)
    {
        Object.Destroy(root); EngineHost.Frame();
        EngineHost.Build(() => { root = Obj("CloseUp"); build(); }); EngineHost.Frame();
    }
    static void At(float x) => EngineHost.Click(new Vector2(x, 2));
    /// <summary>
    /// Presses the component's object n times, one press per step.
    /// </summary>
    static void P(Component c, int n = 1) { for (int i = 0; i < n; i++) EngineHost.Press(c.gameObject); }
    static bool On(Animator a, string p) => a.GetBool(p);
    bool Has(GameObj i) => InBag(i);
    bool Used(GameObj i) => player.bag.UsedItem(i);
    /// <summary>
    /// True once the dialogue animator's IsOpen is off, meaning no dialogue is showing.
    /// </summary>
    bool Quiet() => !dialogue.openCloseAnim.GetBool("IsOpen");
    /// <summary>
    /// Each failure names the index of the condition that failed, as in "#2".
    /// </summary>
    static void Yes(params bool[] c) { for (int i = 0; i < c.Length; i++) Assert.True(c[i], "#" + i); }
    static void No(params bool[] c) { for (int i = 0; i < c.Length; i++) Assert.False(c[i], "#" + i); }

    CloseupWindow win; GameObj stick;
    void Window()
    {
        win = C<CloseupWindow>(); win.cam = cam; win.dialogueMgr = dialogue; win.blindAudioSource = Src();
        // The box part sits at x 2 and the blind at x 4.
        win.blinderAnimator = C<Animator>(); win.windowAnimator = C<Animator>(); win.boxPart = B("BoxPart", 2); B("Blind", 4);
    }
    void WindowItems() { stick = I("Stick", N.Stick); closeUp.windowBoxPart = I("BoxPart", N.BoxButton); }

    [Fact]
    public void WindowStickOpensBlindAndGivesBoxPart()
    {
        Open(Window, WindowItems);
        At(4);
        Assert.True(Shows(Text("교실,창문")));
        Use(stick);
        // Using the stick opens the blind, plays the sound once and uses up the stick.
        Yes(closeUp.windowIsOpen, On(win.blinderAnimator, "Open"), Used(stick), win.blindAudioSource.playCount == 1);
        At(2);
        Yes(Has(closeUp.windowBoxPart), On(win.windowAnimator, "Fall"), !win.boxPart.activeSelf);
    }

    [Fact]
    public void WindowBoxPartNeedsStickAndStaysTaken()
    {
        Open(Window, WindowItems);
        At(2);
        Use(I("Chalk", N.Chalk));
        // A wrong item leaves the window shut, and a click on the box part before the stick does
        // not give it.
        No(closeUp.windowIsOpen, Has(closeUp.windowBoxPart), !win.boxPart.activeSelf);
        Use(stick);
        At(2);
        Reopen(Window);
        Yes(On(win.blinderAnimator, "Open"), !win.boxPart.activeSelf);
    }

    [Fact]
    public void ItemUsedUpElsewhereIsNotOfferedAgain()
    {
        Open(Window, WindowItems);
        Use(stick); At(2);
        // The box part taken from the window is used on the shelf, which makes the shelf's
        // rotation lock available.
        Reopen(Shelf);
        Use(closeUp.windowBoxPart);
        Yes(Used(closeUp.windowBoxPart), shelf.rotLock.available);
        Reopen(Window);
        At(2);
        // The rebuilt window must not hand out a part that was already used up elsewhere.
        No(win.boxPart.activeSelf, Has(closeUp.windowBoxPart));
    }

    BookShelf shelf; RotationButton[] rot;
    void Shelf()
    {
        var s = shelf = C<BookShelf>(); s.cam = cam; s.dialogueMgr = dialogue; s.unlockAudioSource = Src(); s.bookshelfAnimator = C<Animator>();
        s.albumImage = C<Image>(); s.albumSprite = new Sprite("album"); s.dollImage = C<Image>(); s.dollImage.color = Color.black;
        s.lockgObj = B("Lock", 2); s.unlockImage = new Sprite("open"); s.bookShelfImage = C<Image>(); s.button = C<Image>(); s.buttonText = C<Text>();
        // Answer B then C over the values A, B and C; one press on button 0 and two on button 1
        // reach it.
        var l = s.rotLock = C<RotationLock>(); l.buttonClickAudioSource = Src(); l.answer = new[] { "B", "C" }; l.inputValues = new string[2];
        rot = new[] { 0, 1 }.Select(i => { var b = C<RotationButton>(); b.rotationLock = l; b.buttonNum = i; b.text = b.gameObject.AddComponent<Text>(); b.rotationValue = new[] { "A", "B", "C" }; return b; }).ToArray();
        // Lock at x 2, doll at x 4 and album at x 6.
        B("Doll", 4); B("Album", 6);
    }
    void ShelfItems() => closeUp.windowBoxPart = I("BoxPart", N.BoxButton);
    /// <summary>
    /// Reads the animator bool named after the part plus "ZoomIn".
    /// </summary>
    bool Zoom(string p) => On(shelf.bookshelfAnimator, p + "ZoomIn");

    [Fact]
    public void BookshelfOpensWithBoxPartAndSymbols()
    {
        Open(Shelf, ShelfItems);
        Use(closeUp.windowBoxPart);
        At(2);
        Yes(shelf.rotLock.available, Zoom("Lock"));
        P(rot[0]); P(rot[1], 2);
        Yes(closeUp.bookshelfUnlock, shelf.unlockAudioSource.playCount == 1, shelf.albumImage.sprite == shelf.albumSprite,
            shelf.dollImage.color.Equals(Color.white), !shelf.lockgObj.activeSelf);
        At(4); At(6);
        Yes(Zoom("Doll"), Zoom("Album"));
        // A click on empty space at x 9 clears every zoom.
        At(9);
        No(Zoom("Lock"), Zoom("Doll"), Zoom("Album"));
    }

    [Fact]
    public void BookshelfLockedUntilBoxPartAndReopensOpen()
    {
        Open(Shelf, ShelfItems);
        P(rot[0]);
        At(4); At(2);
        Assert.True(Shows(Text("교실,책장")));
        // A press while the lock is unavailable leaves the button text empty.
        No(rot[0].text.text != "", Zoom("Lock"), Zoom("Doll"));
        Use(closeUp.windowBoxPart);
        P(rot[0]); P(rot[1], 2);
        Reopen(Shelf);
        Yes(shelf.rotLock.available, shelf.bookShelfImage.sprite == shelf.unlockImage, !shelf.lockgObj.activeSelf);
    }

    BoxMgr box; BoxButton[] digits; GameObj button;
    void BoxScene()
    {
        box = C<BoxMgr>(); box.cam = cam; box.dialogueMgr = dialogue; box.boxOpenAudioSource = Src(); box.emptyButton = G();
        box.candle = B("Candle", 2, false); box.boxImage = C<Image>(); box.boxOpenSprite = new Sprite("open");
        // Answer 2 then 3. Each button steps through numArr {1, 2, 3}, so n presses show n, and
        // the fourth press wraps back to 1.
        box.answer = new[] { 2, 3 }; box.inputNum = new int[2]; B("Box", 4);
        digits = new[] { 0, 1 }.Select(i => { var b = C<BoxButton>(); b.numText = b.gameObject.AddComponent<Text>(); b.boxButtonClickAudioSource = Src();
            // Sets the private fields numArr, boxNum and boxMgr by name.
            EngineHost.Serialized(b, "numArr", new[] { 1, 2, 3 }); EngineHost.Serialized(b, "boxNum", i); EngineHost.Serialized(b, "boxMgr", box); return b; }).ToArray();
    }
    void BoxItems() { button = I("Button", N.BoxButton); closeUp.candle = I("Candle", N.Stick); }

    [Fact]
    public void BoxOpensWithButtonAndDigitsAndGivesCandle()
    {
        Open(BoxScene, BoxItems);
        Use(button);
        Yes(closeUp.inputBoxPart, Used(button), !box.emptyButton.activeSelf);
        P(digits[0], 2); P(digits[1], 3);
        // Three presses on digit 1 show "3".
        Assert.Equal("3", digits[1].numText.text);
        Yes(closeUp.boxIsOpen, box.candle.activeSelf, box.boxImage.sprite == box.boxOpenSprite, box.boxOpenAudioSource.playCount == 1);
        At(2);
        Yes(Has(closeUp.candle), !box.candle.activeSelf);
    }

    [Fact]
    public void BoxNeedsButtonAndCodeAndReopensOpen()
    {
        Open(BoxScene, BoxItems);
        // These presses come before the button is used. If they counted, three more presses on
        // each digit would wrap back to 2 and 3 and open the box, which the No check below rules
        // out.
        P(digits[0], 2); P(digits[1], 3);
        At(4);
        Assert.True(Shows(Text("교실,상자")));
        Use(button);
        P(digits[0], 3); P(digits[1], 3);
        No(closeUp.boxIsOpen, box.candle.activeSelf);
        // Digit 0 has had three presses (3); two more wrap it to 1 and then 2, giving 2 and 3,
        // which opens the box.
        P(digits[0], 2);
        At(2);
        Reopen(BoxScene);
        Yes(box.boxImage.sprite == box.boxOpenSprite, !box.candle.activeSelf, !box.emptyButton.activeSelf);
    }

    BaldDoll doll;
    void Doll() { doll = C<BaldDoll>(); doll.cam = cam; doll.dialogueMgr = dialogue; doll.hair = G("H", false); doll.hair2 = G("H", false); B("Doll", 2); }

    [Fact]
    public void BaldDollTakesHairAndIsQuietAfter()
    {
        // The main room's hair starts hidden and is expected to show once the doll gets its hair.
        Open(Doll, () => { closeUp.baldDollHair = Obj("MainHair"); closeUp.baldDollHair.SetActive(false); });
        var hair = I("Hair", N.Hair);
        At(2);
        // RunUntil waits up to 3 seconds for the dialogue to close and reports whether it did.
        Yes(Shows(Text("교실,대머리 인형")), EngineHost.RunUntil(Quiet, 3));
        // Hair from the art room is refused.
        Use(I("Hair", N.Hair, MapName.Art));
        Assert.False(doll.hair.activeSelf);
        Use(hair);
        Yes(doll.hair.activeSelf, doll.hair2.activeSelf, closeUp.baldDollHair.activeSelf, closeUp.baldDollInputHair, Used(hair));
        At(2);
        // After the hair is in, clicking the doll opens no dialogue.
        Assert.True(Quiet());
        Reopen(Doll);
        Yes(doll.hair.activeSelf, doll.hair2.activeSelf);
    }

    Chalk locker; GameObj card;
    /// <summary>
    /// The chalk sits at x 2 and is the only click target in this scene.
    /// </summary>
    void Locker() { locker = C<Chalk>(); locker.cam = cam; locker.dialogueMgr = dialogue; locker.recorderAnimator = C<Animator>(); locker.chalk = B("Chalk", 2); }
    void LockerItems() { card = I("NameCard", N.NameCard); closeUp.chalk = I("Chalk", N.Chalk); }

    [Fact]
    public void ChalkLockerOpensWithNameCard()
    {
        Open(Locker, LockerItems);
        Use(card);
        Yes(closeUp.chalkLockerIsOpen, On(locker.recorderAnimator, "LockerOpen"), Used(card));
        At(2);
        Yes(Has(closeUp.chalk), closeUp.chalkLockerIsGetChalk, !locker.chalk.activeSelf);
    }

    [Fact]
    public void ChalkLockerTalksWhileClosedAndReopensEmpty()
    {
        // The stick is the wrong item here, so the locker stays shut.
        Open(Locker, LockerItems);
        Use(I("Stick", N.Stick));
        At(2);
        Assert.True(Shows(Text("교실,Roy 캐비닛")));
        No(closeUp.chalkLockerIsOpen, On(locker.recorderAnimator, "LockerOpen"), Has(closeUp.chalk));
        Use(card); At(2);
        Reopen(Locker);
        Yes(On(locker.recorderAnimator, "LockerOpen"), !locker.chalk.activeSelf);
    }

    Board board;
    void BoardScene()
    {
        board = C<Board>(); board.cam = cam; board.dialogueMgr = dialogue; board.stick = B("StickCollider", 2); board.stickAnimator = C<Animator>();
        // The stick is at x 2 and the board at x 4; the hint word is what the solved board later
        // shows.
        board.inputField = C<InputField>(); board.hintString = "HINT"; B("BoardCollider", 4);
        var q = board.stringQuiz = C<StringQuiz>(); q.inputField = board.inputField; q.answer = "Roy";
    }
    void BoardItems() { closeUp.chalk = I("Chalk", N.Chalk); closeUp.stick = I("Stick", N.Stick); }

    [Fact]
    public void BlackboardAnswerDropsStick()
    {
        Open(BoardScene, BoardItems);
        Use(closeUp.chalk);
        Assert.True(board.inputField.interactable);
        // Spaces and lower case are still accepted as the answer "Roy".
        EngineHost.Type(board.inputField, " roy ");
        Yes(closeUp.boardIsSolved, Used(closeUp.chalk), On(board.stickAnimator, "FallStick"));
        At(2);
        Yes(Has(closeUp.stick), closeUp.boardIsGetStick, !board.stick.activeSelf);
    }

    [Fact]
    public void BlackboardStickStaysBeforeAnswerAndReopensSolved()
    {
        Open(BoardScene, BoardItems);
        Use(closeUp.chalk);
        At(2);
        // After the chalk use, clicking the stick gives dialogue and leaves the field not
        // interactable.
        Yes(Shows(Text("교실,칠판 막대기")), board.stick.activeSelf, !board.inputField.interactable, EngineHost.RunUntil(Quiet, 3));
        At(4);
        Assert.True(Shows(Text("교실,칠판")));
        // The right word arrives while the field is not interactable, and the No check below shows
        // it did not solve the board.
        EngineHost.Type(board.inputField, "Roy");
        Use(closeUp.chalk);
        // A wrong word after using the chalk again does not solve the board either.
        EngineHost.Type(board.inputField, "Ray");
        No(closeUp.boardIsSolved, Has(closeUp.stick));
        EngineHost.Type(board.inputField, "Roy");
        At(2);
        Reopen(BoardScene);
        // The reopened solved board shows the hint word in its field.
        Yes(On(board.stickAnimator, "FallStick"), board.inputField.text == "HINT", !board.stick.activeSelf);
    }

    CloseUpDoor door; CloseUpDial[] dials;
    void Door()
    {
        door = C<CloseUpDoor>(); door.cam = cam; door.dialogueMgr = dialogue; door.dialAnimator = C<Animator>(); door.doorAnimator = C<Animator>();
        door.inputDialImage = C<Image>(); door.inputDialColor = Color.black; door.dial = B("Dial", 2);
        // Answer 180 then 90. Each press turns a dial by 90, so two presses on dial 0 and one on
        // dial 1 give 180 and 90.
        var m = door.closeUpDialMgr = C<CloseUpDialMgr>(); m.dialAudioSource = Src(); m.answer = new[] { 180, 90 }; m.inputNum = new int[2];
        dials = new[] { 0, 1 }.Select(i => { var d = C<CloseUpDial>(); d.closeUpDialMgr = m; d.arrow = G(); d.dialNum = i; d.rot = 90; return d; }).ToArray();
    }
    /// <summary>
    /// The main door starts locked, and the unlock must clear islock.
    /// </summary>
    void DoorItems() { closeUp.dial = I("Dial", N.Dial); closeUp.doorCloseUp = Add<DoorCloseUp>("MainDoor"); closeUp.doorCloseUp.islock = true; }
    /// <summary>
    /// A fitted dial shows the input colour, which Door sets to black.
    /// </summary>
    bool Fitted() => door.inputDialImage.color.Equals(Color.black);

    [Fact]
    public void CodeDoorOpensWithDialAndSaves()
    {
        Open(Door, DoorItems);
        Use(closeUp.dial);
        At(2);
        Yes(closeUp.closeUpDoorInputDial, Used(closeUp.dial), Fitted(), On(door.dialAnimator, "FadeIn"));
        P(dials[0], 2); P(dials[1]);
        Yes(closeUp.closeUpDoorUnlock, On(door.dialAnimator, "FadeOut"), On(door.doorAnimator, "IsOpen"), !closeUp.doorCloseUp.islock, !door.dial.activeSelf);
        // The unlock is saved to prefs and shows the save text.
        Yes(ObscuredPrefs.GetBool("CloseUpDoorUnlock"), Shows(Text("저장할 때")));
    }

    [Fact]
    public void CodeDoorNeedsDialAndCodeAndReopensOpen()
    {
        Open(Door, DoorItems);
        Use(I("Stick", N.Stick));
        At(2);
        // Clicking the door without the dial sets the Ghost bool.
        Yes(Shows(Text("교실,문")), door.doorAnimator.GetBool("Ghost"));
        No(closeUp.closeUpDoorInputDial, Fitted(), On(door.dialAnimator, "FadeIn"));
        Use(closeUp.dial);
        // Three presses leave dial 0 at 270, so the pair is wrong.
        P(dials[0], 3); P(dials[1]);
        No(closeUp.closeUpDoorUnlock, ObscuredPrefs.GetBool("CloseUpDoorUnlock"), !closeUp.doorCloseUp.islock);
        // Three more presses bring dial 0 to 540, which is 180 once angles wrap at 360, so the
        // door opens.
        P(dials[0], 3);
        Reopen(Door);
        Yes(On(door.doorAnimator, "IsOpen"), Fitted(), !door.doorAnimator.GetBool("Ghost"), !door.dial.activeSelf);
    }

    Maze maze; MazeOfMemory mom; Button[] arrows;
    void MazeScene()
    {
        var z = maze = C<Maze>(); z.cam = cam; z.dialogueMgr = dialogue; z.drawerAudioSource = Src(); z.childAudioSource = Src();
        // The dial's collider starts disabled; the reopen test expects it enabled once the drawer
        // is open.
        z.drawerAnimator = C<Animator>(); z.hitAnimator = C<Animator>(); z.opportunity = 2; z.dial = B("Dial", 2); z.dial.GetComponent<BoxCollider2D>().enabled = false;
        mom = z.mazeOfMemory = C<MazeOfMemory>(); mom.mazeMoveAudioSource = Src();
        // Tiles carry their row and column; the start is at row 8, column 0 and the goal at row 0,
        // column 8.
        Tile T(int r, int c) { var t = G("Tile", true, typeof(Image)).AddComponent<Tile>(); t.mom = mom; t.row = r; t.col = c; return t; }
        mom.startTile = T(8, 0); mom.goalTile = T(0, 8);
        // The arrows are in the order up, down, left and right, the same order as "UDLR" in Go,
        // and start not interactable.
        arrows = new System.Action[] { mom.MoveUp, mom.MoveDown, mom.MoveLeft, mom.MoveRight }.Select(a =>
            { var b = C<Button>(); b.gameObject.AddComponent<Image>(); b.interactable = false; b.onClick.AddListener(() => a()); return b; }).ToArray();
        z.upButton = arrows[0]; z.downButton = arrows[1]; z.leftButton = arrows[2]; z.rightButton = arrows[3];
    }
    void Go(string moves) { foreach (char c in moves) P(arrows["UDLR".IndexOf(c)]); }
    void MazeItems() { closeUp.dial = I("Dial", N.Dial); Add<GhostSceneNameGenerator>("Ghosts").ghostSceneNum = 2; }
    /// <summary>
    /// Marks the three button items as placed without going through Use.
    /// </summary>
    void Placed() => closeUp.mazeInputUpButton = closeUp.mazeInputLeftButton = closeUp.mazeInputRightButton = true;

    [Fact]
    public void MemoryMazeOpensAtGoalAndGivesDial()
    {
        Open(MazeScene, MazeItems);
        Use(I("Up", N.UpButton)); Use(I("Left", N.LeftButton));
        // With only two of the three buttons placed, the arrows stay off.
        Assert.False(arrows[0].interactable);
        Use(I("Right", N.RightButton));
        Yes(arrows.All(b => b.interactable), ObscuredPrefs.GetBool("MazeInputRightButton"), Shows(Text("저장할 때")));
        // This move string is the path that reaches the goal tile.
        Go("URURURDRUU");
        Yes(closeUp.mazeOfMemoryIsOpen, On(maze.drawerAnimator, "IsOpen"), maze.drawerAudioSource.playCount == 1);
        At(2);
        Yes(Has(closeUp.dial), !maze.dial.activeSelf);
    }

    [Fact]
    public void MemoryMazeWallCostsChanceAndLastEndsGame()
    {
        Open(MazeScene, () => { MazeItems(); Placed(); });
        At(2);
        Yes(arrows[0].interactable, Quiet(), !Has(closeUp.dial));
        Go("UU");
        // Hitting a wall costs one chance, plays the hit feedback and sends the player back to the
        // start tile.
        Yes(maze.opportunity == 1, On(maze.hitAnimator, "Hit"), maze.childAudioSource.isPlaying, mom.currentRow == 8, mom.currentColumn == 0);
        Assert.DoesNotContain("Ghost1", EngineHost.sceneLog);
        // A second hit with one chance left loads Ghost1.
        Go("R");
        Assert.Contains("Ghost1", EngineHost.sceneLog);
    }

    [Fact]
    public void MemoryMazeTalksUntilButtonsAndReopensOpen()
    {
        Open(MazeScene, MazeItems);
        At(9);
        Assert.True(Shows(Text("교실,기억의 미로")));
        Go("U");
        // Before the buttons are placed a move does nothing, so the row stays at the start's 8.
        Assert.Equal(8, mom.currentRow);
        // Sets the solved state directly so the reopen can be checked without walking the maze.
        Placed(); closeUp.mazeOfMemoryIsOpen = true;
        Reopen(MazeScene);
        Yes(arrows[1].interactable, On(maze.drawerAnimator, "IsOpen"), maze.dial.GetComponent<BoxCollider2D>().enabled);
        At(2);
        Reopen(MazeScene);
        Assert.False(maze.dial.activeSelf);
    }

    BtnDialLock dl; BtnNum[] nums;
    void Lock(int a, int b)
    {
        // Builds the two-digit BtnDialLock that the drawer and the photo share; digits run 0 to 9.
        dl = C<BtnDialLock>(); dl.available = true; dl.btnClickAudioSource = Src(); dl.answer = new[] { a, b }; dl.inputBtnNum = new int[2]; dl.numText = new[] { C<Text>(), C<Text>() };
        nums = new[] { 0, 1 }.Select(i => { var n = C<BtnNum>(); n.btnDialLock = dl; n.btnNum = i; n.max = 9; return n; }).ToArray();
    }
    DeskDrawer desk;
    void Desk() { desk = C<DeskDrawer>(); desk.cam = cam; desk.drawerAnimator = C<Animator>(); desk.hair = B("Hair", 2); desk.item = B("Item", 4); Lock(2, 1); desk.btnDialLock = dl; }
    void DeskItems() { closeUp.deskDrawerHair = I("Hair", N.Hair); closeUp.deskDrawerLeftButton = I("Left", N.LeftButton); }

    [Fact]
    public void DeskDrawerOpensWithCodeAndGivesHairAndButton()
    {
        Open(Desk, DeskItems);
        // Two presses on digit 0 and one on digit 1 match the answer 2, 1.
        P(nums[0], 2); P(nums[1]);
        Yes(dl.numText[0].text == "2", closeUp.deskDrawerIsOpen, On(desk.drawerAnimator, "IsOpen"));
        At(2); At(4);
        Yes(Has(closeUp.deskDrawerHair), Has(closeUp.deskDrawerLeftButton), !desk.hair.activeSelf, !desk.item.activeSelf);
    }

    [Fact]
    public void DeskDrawerWrongCodeStaysShutAndDigitsWrap()
    {
        Open(Desk, DeskItems);
        // This gives 2 and 2, the wrong order.
        P(nums[1], 2); P(nums[0], 2);
        No(closeUp.deskDrawerIsOpen, On(desk.drawerAnimator, "IsOpen"));
        // Nine more presses take digit 1 from 2 past 9, wrapping through 0 to 1, so 2 and 1 opens
        // the drawer.
        P(nums[1], 9);
        Assert.True(closeUp.deskDrawerIsOpen);
        At(2); At(4);
        Reopen(Desk);
        Yes(On(desk.drawerAnimator, "IsOpen"), !desk.hair.activeSelf, !desk.item.activeSelf);
    }

    FriendshipPhoto photo;
    void Photo() { photo = C<FriendshipPhoto>(); photo.cam = cam; photo.drawerAnimator = C<Animator>(); photo.button = B("Item", 2); Lock(1, 3); photo.btnDialLock = dl; }

    [Fact]
    public void FriendshipPhotoOpensWithCodeAndGivesRightButton()
    {
        Open(Photo, () => closeUp.firendshipRightButton = I("Right", N.RightButton));
        // One press and three presses match the answer 1, 3.
        P(nums[0]); P(nums[1], 3);
        Yes(closeUp.friendshipPhotoIsUnlock, On(photo.drawerAnimator, "IsOpen"));
        At(2);
        Yes(Has(closeUp.firendshipRightButton), !photo.button.activeSelf);
        Reopen(Photo);
        Yes(On(photo.drawerAnimator, "IsOpen"), !photo.button.activeSelf);
    }

    RikoLocker riko; NumberButton[] wheels;
    void Riko()
    {
        var r = riko = C<RikoLocker>(); r.cam = cam; r.rikoLockerAnimator = C<Animator>(); r.quizAnimator = C<Animator>(); r.quiz = G(); r.boxAnimator = C<Animator>();
        r.inputField = C<InputField>(); var q = r.stringQuiz = C<StringQuiz>(); q.inputField = r.inputField; q.answer = "FRIEND";
        // Answer 1 then 9 over wheels that run 0 to 9.
        var d = r.numDial = C<NumDial>(); d.Available = true; d.answer = new[] { 1, 9 }; d.inputNums = new int[2];
        wheels = new[] { 0, 1 }.Select(i => { var w = C<NumberButton>(); w.btnNum = i; w.numDial = d; w.buttonClickAudioSource = Src(); w.numText = C<Text>(); w.max = 9; return w; }).ToArray();
        r.item = B("Item", 2); B("Doll", 4); B("Box", 6);
    }
    bool Riko(string p) => On(riko.rikoLockerAnimator, p);

    [Fact]
    public void RikoLockerOpensWithWordThenBoxWithNumbers()
    {
        Open(Riko, () => closeUp.rikoUpButton = I("Up", N.UpButton));
        EngineHost.Type(riko.inputField, "friend");
        Yes(closeUp.rikoLockerIsOpen, Riko("IsOpen"), On(riko.quizAnimator, "QuizFadeOut"));
        // Up takes wheel 0 to 1; down takes wheel 1 below 0 and wraps it to 9.
        wheels[0].UpButtonClick(); wheels[1].DownButtonClick();
        Yes(wheels[1].numText.text == "9", closeUp.rikoBoxIsOpen, On(riko.boxAnimator, "IsOpen"));
        // The doll is at x 4 and the box at x 6; the box click while the doll is zoomed does not
        // switch the view.
        At(4); At(6);
        Yes(Riko("DollCloseUp"), !Riko("BoxCloseUp"));
        // A click on empty space returns to the long shot, after which the box can be zoomed.
        At(9);
        Yes(Riko("LongShot"), !Riko("DollCloseUp"));
        At(6);
        Assert.True(Riko("BoxCloseUp"));
        At(2);
        Yes(Has(closeUp.rikoUpButton), !riko.item.activeSelf);
    }

    [Fact]
    public void RikoLockerIgnoresWrongWordAndClicksAndReopensOpen()
    {
        Open(Riko, () => closeUp.rikoUpButton = I("Up", N.UpButton));
        // An extra letter is refused, and clicks on the closed locker do nothing.
        EngineHost.Type(riko.inputField, "FRIENDS");
        At(4); At(2);
        No(closeUp.rikoLockerIsOpen, Riko("DollCloseUp"), Has(closeUp.rikoUpButton));
        EngineHost.Type(riko.inputField, "FRIEND");
        // 1 and 1 do not match the box code.
        wheels[0].UpButtonClick(); wheels[1].UpButtonClick();
        Assert.False(closeUp.rikoBoxIsOpen);
        // Two downs take wheel 1 from 1 to 0 and then wrap it to 9, giving 1 and 9.
        wheels[1].DownButtonClick(); wheels[1].DownButtonClick();
        At(2);
        Reopen(Riko);
        Yes(Riko("IsOpen"), On(riko.boxAnimator, "IsOpen"), !riko.quiz.activeSelf, !riko.item.activeSelf);
    }
}
