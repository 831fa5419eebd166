/*
 * Tests the laboratory close-up puzzles. Lab builds the close-up scene and its items, then Open
 * builds one puzzle under a root object that is destroyed on the next Open. A reopened puzzle
 * therefore starts from new objects, and whatever it shows must come from the closeUp flags. Rot,
 * Spin and Solve build and drive rotation locks, Dial drives the button dial lock and Type fills
 * text quizzes. Most puzzles get one test for the solve path and one covering clicks before the
 * needed item, the wrong item, a wrong code and the state after reopening.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.EngineHost;
using static Xunit.Assert;
using static GameObjectName;

public class LaboratoryTests : GameTest
{
    /// <summary>
    /// Every rotation button cycles through these four from A. Pressing a button p times in total
    /// lands on Sym[p % 4], which is how Rot builds its answer.
    /// </summary>
    static readonly string[] Sym = { "A", "B", "C", "D" };
    GameObject root;
    RotationButton[] rb;
    int[] code;

    void Lab() => CloseUpScene(() =>
    {
        // L makes an item named by its type and tied to the laboratory map. windowBoxPart shares
        // the BoxPart type but not that map, which lets the box test offer the wrong part.
        GameObj L(GameObjectName t) => Item(t.ToString(), MapName.Laboratory, t);
        (closeUp.pill, closeUp.spoide, closeUp.eye, closeUp.headDollPaper) = (L(Pill), L(Spoide), L(Eye), L(HeadDollPaper));
        (closeUp.microscopeButton, closeUp.microscopeLens, closeUp.marker) = (L(MicroscopeButton), L(Lens), L(Marker));
        (closeUp.LaboratoryBoxPart, closeUp.windowBoxPart, closeUp.artRoomKey) = (L(BoxPart), Item("WindowBoxPart", type: BoxPart), Item("ArtRoomKey", MapName.Art));
        (closeUp.projectorLight = Obj("ProjectorLight")).SetActive(false);
        (closeUp.projectorObject = Obj("ProjectorObject")).SetActive(false);
    });

    // Loads the close-up (the one open before is unloaded first) and runs a frame.
    void Open(Action build)
    {
        // Destroy only takes effect at the end of a frame, so a frame is run before building
        // again. Otherwise the old and new puzzles would exist side by side.
        if (root != null) { UnityEngine.Object.Destroy(root); Frame(); }
        EngineHost.Build(() => { root = Obj("CloseUp"); build(); });
        Frame();
    }

    /// <summary>
    /// Parenting under root is what lets Open remove the whole close-up in one Destroy.
    /// </summary>
    GameObject Put(GameObject g, bool active)
    {
        g.transform.SetParent(root.transform);
        g.SetActive(active);
        return g;
    }
    GameObject Go(string n, bool active = true) => Put(Obj(n), active);
    /// <summary>
    /// Clickable boxes sit at y 5. Puzzle items use x 3 and hotspots x 6, so At(6) hits a hotspot
    /// and Off's click at (9, 9) hits nothing.
    /// </summary>
    GameObject Hit(string n, float x, bool active = true) => Put(Box(n, x, 5), active);
    T C<T>(string n) where T : Component => Go(n).AddComponent<T>();
    static AudioSource Snd(GameObject g) { AudioSource s = g.AddComponent<AudioSource>(); s.clip = Clip("click"); return s; }

    /// <summary>
    /// Stores presses in code so Solve can replay them. Each button gets its index and the four
    /// symbols.
    /// </summary>
    RotationLock Rot(params int[] presses)
    {
        code = presses;
        RotationLock l = C<RotationLock>("Lock");
        l.buttonClickAudioSource = Snd(l.gameObject);
        l.available = true;
        l.answer = presses.Select(p => Sym[p % 4]).ToArray();
        l.inputValues = new string[presses.Length];
        rb = presses.Select((_, i) =>
        {
            RotationButton b = C<RotationButton>("Rot" + i);
            (b.rotationLock, b.buttonNum, b.text, b.rotationValue) = (l, i, b.gameObject.AddComponent<Text>(), Sym);
            return b;
        }).ToArray();
        return l;
    }
    /// <summary>
    /// Presses add to the buttons' current positions. After Spin(2, 2), for example, Spin(3, 0)
    /// leaves the first button at 5 presses, which is B.
    /// </summary>
    void Spin(params int[] presses) { for (int i = 0; i < presses.Length; i++) for (int n = 0; n < presses[i]; n++) Press(rb[i].gameObject); }
    void Solve() => Spin(code);

    bool Has(GameObj i) => InBag(i);
    bool Used(GameObj i) => player.bag.UsedItem(i);
    static bool Trig(Animator a, string t) => a.GetBool(t);
    bool Talking() => dialogue.openCloseAnim.GetBool("IsOpen");
    /// <summary>
    /// Clicking empty space is how these puzzles show their describing line.
    /// </summary>
    void Off() => Click(new Vector2(9, 9));
    void At(float x) => Click(new Vector2(x, 5));

    [Fact]
    public void AlphabetFrameTellsAndSpeaksLetters()
    {
        Lab();
        SpeakAlphabet s = null;
        Open(() =>
        {
            C<Alphabet>("Alphabet").dialogueMgr = dialogue;
            s = C<SpeakAlphabet>("Speak");
            (s.speakAnimationClip, s.alphabetText, s.alphabets, s.speakAnimator) = (new AnimationClip { length = 0.5f }, C<Text>("Letter"), new[] { "R", "U" }, C<Animator>("Mouth"));
        });
        // The first letter shows at once with the mouth speaking. It switches after the 0.5 s clip
        // and then cycles back to R.
        Equal("R", s.alphabetText.text);
        True(s.speakAnimator.GetBool("Speak"));
        Run(0.45f);
        Equal("R", s.alphabetText.text);
        True(RunUntil(() => s.alphabetText.text == "U", 0.1f));
        True(RunUntil(() => s.alphabetText.text == "R", 0.6f));
        // The click with true leaves no dialogue open, while the plain click at the same point
        // shows the alphabet frame's line.
        Click(new Vector2(9, 9), true);
        False(Talking());
        Off();
        True(Shows(Text("실험실,알파벳 액자")));
    }

    Beaker beaker;
    void BuildBeaker()
    {
        beaker = C<Beaker>("Beaker");
        (beaker.dialogueMgr, beaker.cam, beaker.rotLock) = (dialogue, cam, Rot(1, 2));
        (beaker.drawerAnimator, beaker.spoide, beaker.beakerAnimator) = (C<Animator>("Drawer"), Hit("Item", 3), C<Animator>("Liquid"));
    }

    [Fact]
    public void BeakerOpensGivesDropperAndTakesPill()
    {
        Lab();
        Open(BuildBeaker);
        Solve();
        True(Trig(beaker.drawerAnimator, "Open"));
        True(closeUp.beakerUnlock);
        // Solving Rot(1, 2) takes 1 + 2 presses, and every press plays the click sound.
        Equal(3, beaker.rotLock.buttonClickAudioSource.playCount);
        Click(beaker.spoide);
        True(Has(closeUp.spoide));
        False(beaker.spoide.activeSelf);
        // The pill is accepted only after the drawer opened, and it is used up.
        Use(closeUp.pill);
        True(Trig(beaker.beakerAnimator, "DropPill"));
        True(Used(closeUp.pill));
    }

    [Fact]
    public void BeakerWrongCodeWrongItemAndReopen()
    {
        Lab();
        Open(BuildBeaker);
        // Spin(2, 2) gives C, C against the answer B, C. Adding Spin(3, 0) makes 5 and 2 presses,
        // which is B, C and opens the lock.
        Spin(2, 2);
        False(closeUp.beakerUnlock);
        False(Trig(beaker.drawerAnimator, "Open"));
        // The wrong item is refused and stays in the bag.
        Use(closeUp.eye);
        False(Trig(beaker.beakerAnimator, "DropPill"));
        True(Has(closeUp.eye));
        Spin(3, 0);
        True(closeUp.beakerUnlock);
        Click(beaker.spoide);
        Use(closeUp.pill);
        // The rebuilt beaker shows the open drawer and the dropped pill, and keeps the dropper
        // hidden, all from the saved flags.
        Open(BuildBeaker);
        True(Trig(beaker.drawerAnimator, "Open") && Trig(beaker.beakerAnimator, "DropPill"));
        False(beaker.spoide.activeSelf);
    }

    CircleQuiz q;
    void BuildQuiz()
    {
        q = C<CircleQuiz>("CircleQuiz");
        (q.cam, q.rotLock, q.drawerAnimator, q.item) = (cam, Rot(3, 1, 2), C<Animator>("Drawer"), Hit("Item", 3));
    }

    [Fact]
    public void CircleQuizOpensAndGivesPill()
    {
        Lab();
        Open(BuildQuiz);
        Solve();
        True(Trig(q.drawerAnimator, "Open"));
        True(closeUp.circleQuizUnlock);
        Click(q.item);
        True(Has(closeUp.pill));
        False(q.item.activeSelf);
        // The reopened quiz restores the open drawer and the taken pill.
        Open(BuildQuiz);
        True(Trig(q.drawerAnimator, "Open"));
        False(q.item.activeSelf);
    }

    HeadDoll doll;
    void BuildDoll()
    {
        doll = C<HeadDoll>("HeadDoll");
        (doll.eyesGhost, doll.paper, doll.headDollAnimator) = (Go("EyesGhost", false), Hit("Item", 3), C<Animator>("Head"));
        (doll.cam, doll.dialogueMgr, doll.eye) = (cam, dialogue, Go("EyeImage", false));
    }

    [Fact]
    public void HeadDollTakesEyeAndGivesPaper()
    {
        Lab();
        Open(BuildDoll);
        Use(closeUp.eye);
        True(Used(closeUp.eye));
        // Using the eye shows it on the doll and opens the mouth.
        True(doll.eye.activeSelf);
        True(Trig(doll.headDollAnimator, "MouthOpen"));
        // The ghost appears within 0.1 s, stays through the next 0.9 s and is gone within 0.2 s
        // more.
        True(RunUntil(() => doll.eyesGhost.activeSelf, 0.1f));
        Run(0.9f);
        True(doll.eyesGhost.activeSelf);
        True(RunUntil(() => !doll.eyesGhost.activeSelf, 0.2f));
        Click(doll.paper);
        True(Has(closeUp.headDollPaper));
        False(doll.paper.activeSelf);
    }

    [Fact]
    public void HeadDollClickBeforeEyeWrongItemAndReopen()
    {
        Lab();
        Open(BuildDoll);
        // Before the eye the paper cannot be taken, and the doll's line shows instead.
        Click(doll.paper);
        False(Has(closeUp.headDollPaper));
        True(Shows(Text("실험실,눈알이 빠진 인형")));
        Use(closeUp.pill);
        False(Trig(doll.headDollAnimator, "MouthOpen"));
        Use(closeUp.eye);
        Open(BuildDoll);
        True(doll.eye.activeSelf);
        True(doll.paper.activeSelf);
        True(Trig(doll.headDollAnimator, "MouthOpen"));
        Click(doll.paper);
        // Taking the paper also survives a reopen.
        Open(BuildDoll);
        False(doll.paper.activeSelf);
    }

    HumanDummy dummy;
    BtnNum[] bn;
    void BuildDummy()
    {
        dummy = C<HumanDummy>("HumanDummy");
        (dummy.shadowGhost, dummy.speakText, dummy.headAnimator, dummy.dialogueMgr, dummy.cam) = (Go("Shadow", false), Go("Speak", false), C<Animator>("Head"), dialogue, cam);
        (dummy.eye, dummy.dropEyeHead, dummy.head, dummy.button) = (Hit("Eye", 3, false), new Sprite("NoEye"), C<Image>("HeadImage"), Go("Slot"));
        (dummy.text = C<Text>("Hint")).color = dummy.button.AddComponent<Image>().color = Color.gray;
        // Answer 2, 5 on two digits that run up to 9. The hint text and slot start gray and turn
        // white once the dial is usable.
        BtnDialLock l = dummy.btnDialLock = C<BtnDialLock>("DialLock");
        (l.btnClickAudioSource, l.answer, l.inputBtnNum, l.numText) = (Snd(l.gameObject), new[] { 2, 5 }, new int[2], new[] { C<Text>("N0"), C<Text>("N1") });
        bn = new BtnNum[2];
        for (int i = 0; i < 2; i++) (bn[i] = C<BtnNum>("Btn" + i)).btnDialLock = l;
        (bn[1].btnNum, bn[0].max, bn[1].max) = (1, 9, 9);
    }
    /// <summary>
    /// Presses add to each digit's current value, the same way Spin does for rotation buttons.
    /// </summary>
    void Dial(int a, int b) { foreach ((int i, int n) in new[] { (0, a), (1, b) }) for (int k = 0; k < n; k++) Press(bn[i].gameObject); }

    [Fact]
    public void HumanDummySpeaksAndDropsEye()
    {
        Lab();
        Open(BuildDummy);
        // The microscope button makes the dial usable and shows the shadow ghost for about a
        // second.
        Use(closeUp.microscopeButton);
        True(dummy.btnDialLock.available && dummy.shadowGhost.activeSelf);
        True(dummy.text.color == Color.white && dummy.button.GetComponent<Image>().color == Color.white);
        Run(1.1f);
        False(dummy.shadowGhost.activeSelf);
        Dial(2, 5);
        Equal("5", dummy.btnDialLock.numText[1].text);
        True(closeUp.humanDummyUnlock);
        True(dummy.speakText.activeSelf);
        True(Trig(dummy.headAnimator, "Speak"));
        // The right code makes the dummy speak and swaps in the eyeless head, leaving the eye to
        // take.
        Equal("NoEye", dummy.head.sprite.name);
        Click(dummy.eye);
        True(Has(closeUp.eye));
        False(dummy.eye.activeSelf);
    }

    [Fact]
    public void HumanDummyLockedBeforeButtonWrongCodeAndReopen()
    {
        Lab();
        Open(BuildDummy);
        // Presses made before the button is used are ignored, so the digit text stays empty.
        Dial(2, 5);
        Equal("", dummy.btnDialLock.numText[0].text);
        False(closeUp.humanDummyUnlock);
        Off();
        True(Shows(Text("실험실,인체모형")));
        Use(closeUp.microscopeButton);
        // The earlier ignored presses leave 1, 5, which is wrong. Dial(1, 0) then makes 2, 5 and
        // opens the lock.
        Dial(1, 5);
        False(closeUp.humanDummyUnlock);
        Dial(1, 0);
        True(closeUp.humanDummyUnlock);
        Open(BuildDummy);
        True(dummy.btnDialLock.available);
        True(dummy.speakText.activeSelf);
        True(dummy.eye.activeSelf);
        Click(dummy.eye);
        Open(BuildDummy);
        False(dummy.eye.activeSelf);
    }

    LaboratoryBox box;
    void BuildBox()
    {
        box = C<LaboratoryBox>("LaboratoryBox");
        StringQuiz q = box.stringQuiz = C<StringQuiz>("Quiz");
        (q.inputField, q.answer) = (box.inputField = C<InputField>("Field"), "Skull");
        (box.cam, box.boxAnimator, box.item, box.part, box.dialogueMgr) = (cam, C<Animator>("Box"), Hit("Item", 3), Go("Part"), dialogue);
        box.part.AddComponent<Image>().color = Color.gray;
    }

    [Fact]
    public void LaboratoryBoxOpensSavesAndGivesKey()
    {
        Lab();
        Open(BuildBox);
        Use(closeUp.LaboratoryBoxPart);
        True(Used(closeUp.LaboratoryBoxPart));
        Equal(Color.white, box.part.GetComponent<Image>().color);
        Press(box.inputField.gameObject);
        True(box.inputField.interactable);
        // " skull" still matches "Skull", so the check ignores case and this leading space.
        Type(box.inputField, " skull");
        True(closeUp.laboratoryBoxUnlock);
        True(Trig(box.boxAnimator, "IsOpen"));
        // Opening the box writes its pref at once and shows the save line.
        True(ObscuredPrefs.GetBool("LaboratoryBoxUnlock"));
        True(Shows(Text("저장할 때")));
        Click(box.item);
        True(Has(closeUp.artRoomKey));
        False(box.item.activeSelf);
    }

    [Fact]
    public void LaboratoryBoxWrongItemTypingBeforePartWrongWordAndReopen()
    {
        Lab();
        Open(BuildBox);
        // A box part from another map is refused and kept.
        Use(closeUp.windowBoxPart);
        False(Used(closeUp.windowBoxPart));
        Press(box.inputField.gameObject);
        // Typing before the part is placed does not unlock the box. Clicking the item then gives
        // only the box's line.
        Type(box.inputField, "skull");
        False(closeUp.laboratoryBoxUnlock);
        Click(box.item);
        False(Has(closeUp.artRoomKey));
        True(Shows(Text("실험실,상자")));
        Use(closeUp.LaboratoryBoxPart);
        Press(box.inputField.gameObject);
        // A prefix of the answer is wrong, while the all-caps word is right.
        Type(box.inputField, "skul");
        False(closeUp.laboratoryBoxUnlock);
        Type(box.inputField, "SKULL");
        Click(box.item);
        Open(BuildBox);
        True(Trig(box.boxAnimator, "IsOpen"));
        Equal(Color.white, box.part.GetComponent<Image>().color);
        False(box.item.activeSelf);
    }

    Microscope scope;
    NumberButton[] nb;
    GameObject[] up;
    void BuildScope()
    {
        scope = C<Microscope>("Microscope");
        NumDial d = scope.numDial = C<NumDial>("NumDial");
        (d.answer, d.inputNums) = (new[] { 3, 7 }, new int[2]);
        (scope.ghost, scope.dialogueMgr, scope.cam, scope.button, scope.zoomInAnimator) = (Go("Ghost", false), dialogue, cam, Hit("Button", 3, false), C<Animator>("Zoom"));
        nb = new NumberButton[2];
        up = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            NumberButton b = nb[i] = C<NumberButton>("Wheel" + i);
            (b.btnNum, b.numDial, b.buttonClickAudioSource, b.numText, b.min, b.max) = (i, d, Snd(b.gameObject), C<Text>("Num" + i), 0, 9);
            // Each Up object maps pointer down, up and click, the three trigger types that follow
            // PointerDown, to press-and-hold, end-of-hold and single step.
            EventTrigger t = (up[i] = Go("Up" + i)).AddComponent<EventTrigger>();
            UnityAction[] calls = { b.UpButtonPress, b.ButtonEnd, b.UpButtonClick };
            for (int k = 0; k < 3; k++)
            {
                t.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerDown + k });
                t.triggers[k].callback.AddListener(calls[k]);
            }
        }
    }

    [Fact]
    public void MicroscopeDialClickedAndHeldGivesButton()
    {
        Lab();
        Open(BuildScope);
        Use(closeUp.microscopeLens);
        True(Used(closeUp.microscopeLens));
        True(scope.ghost.activeSelf);
        True(Trig(scope.zoomInAnimator, "ZoomIn"));
        // Three clicks step the first wheel to 3.
        for (int k = 0; k < 3; k++) Press(up[0]);
        Equal("3", nb[0].numText.text);
        PointerDown(up[1]);
        // A hold does nothing for 0.45 s, then repeats. It reaches 6 within another 0.5 s and
        // stands at 7 shortly after release, which matches the answer 3, 7.
        Run(0.45f);
        Equal(0, nb[1].CurrentNum);
        True(RunUntil(() => nb[1].CurrentNum == 6, 0.5f));
        PointerUp(up[1]);
        Run(0.2f);
        Equal(7, nb[1].CurrentNum);
        True(closeUp.microscopeUnlock);
        True(scope.button.activeSelf);
        Click(scope.button);
        True(Has(closeUp.microscopeButton));
        False(scope.button.activeSelf);
    }

    [Fact]
    public void MicroscopeDialDeadBeforeLensAndReopen()
    {
        Lab();
        Open(BuildScope);
        // Before the lens the wheels neither step nor click.
        Press(up[0]);
        Equal(0, nb[0].CurrentNum);
        Equal(0, nb[0].buttonClickAudioSource.playCount);
        Off();
        True(Shows(Text("실험실,현미경")));
        Use(closeUp.microscopeLens);
        Press(up[0]);
        Equal(1, nb[0].CurrentNum);
        Open(BuildScope);
        // After reopening, the dial stays usable and zoomed in because the lens was already
        // placed.
        True(scope.numDial.Available);
        True(Trig(scope.zoomInAnimator, "ZoomIn"));
    }

    Projector proj;
    void BuildProjector()
    {
        proj = C<Projector>("Projector");
        (proj.particle, proj.rotLock, proj.dialogueMgr) = (Go("Particle", false), Rot(2, 3), dialogue);
        (proj.projectorImage, proj.projectorOperationImage) = (C<Image>("Image"), new Sprite("On"));
    }

    [Fact]
    public void ProjectorTurnsOn()
    {
        Lab();
        Open(BuildProjector);
        // Before the projector runs, clicking elsewhere shows no line.
        Off();
        False(Talking());
        // Against the answer C, D, two presses each give C, C. One more on the second button makes
        // C, D.
        Spin(2, 2);
        False(closeUp.ProjectorUnlock);
        Spin(0, 1);
        True(closeUp.ProjectorUnlock);
        Equal("On", proj.projectorImage.sprite.name);
        // Turning it on also lights the projector parts on closeUp, which other close-ups read.
        True(proj.particle.activeSelf && closeUp.projectorLight.activeSelf && closeUp.projectorObject.activeSelf);
        Off();
        True(Shows(Text("실험실,프로젝터")));
        Open(BuildProjector);
        Equal("On", proj.projectorImage.sprite.name);
        True(proj.particle.activeSelf);
    }

    Shelf shelf;
    void BuildShelf()
    {
        shelf = C<Shelf>("Shelf");
        (shelf.cam, shelf.zoomInAnimator, shelf.marker, shelf.x_ray) = (cam, C<Animator>("Zoom"), Hit("Marker", 3), Go("XRay", false));
        Hit("ZoomInArea", 6);
    }

    [Fact]
    public void ShelfGivesMarkerZoomsAndShowsXRayAfterProjector()
    {
        Lab();
        Open(BuildShelf);
        False(shelf.x_ray.activeSelf);
        Click(shelf.marker);
        True(Has(closeUp.marker));
        False(shelf.marker.activeSelf);
        At(6);
        // A click on the hotspot zooms in. The click with true keeps the zoom, and a plain click
        // elsewhere zooms out.
        True(shelf.zoomInAnimator.GetBool("ZoomInOut"));
        Click(new Vector2(9, 9), true);
        True(shelf.zoomInAnimator.GetBool("ZoomInOut"));
        Off();
        False(shelf.zoomInAnimator.GetBool("ZoomInOut"));
        // The X-ray shows only once the projector puzzle is solved.
        Open(BuildProjector);
        Spin(2, 3);
        Open(BuildShelf);
        True(shelf.x_ray.activeSelf);
        False(shelf.marker.activeSelf);
    }

    WhiteBoard board;
    void BuildBoard()
    {
        board = C<WhiteBoard>("WhiteBoardMgr");
        StringQuiz q = board.stringQuiz = C<StringQuiz>("Quiz");
        (q.inputField, q.answer) = (board.inputField = C<InputField>("Field"), "ghost");
        (board.breakArea, board.cam, board.dialogueMgr) = (Go("BreakArea", false), cam, dialogue);
        board.lens = Hit("Lens", 3);
        // The lens is a child of the break area, which starts inactive, so it stays hidden until
        // the board breaks.
        board.lens.transform.SetParent(board.breakArea.transform);
        Hit("WhiteBoard", 6);
    }

    [Fact]
    public void WhiteBoardTakesMarkerAndShowsLens()
    {
        Lab();
        Open(BuildBoard);
        Use(closeUp.marker);
        // The marker makes the field usable and focused. "Ghost" matches the answer "ghost"
        // despite the case.
        True(board.inputField.interactable && board.inputField.isFocused);
        Type(board.inputField, "Ghost");
        True(closeUp.whiteBoardUnlock);
        True(Used(closeUp.marker));
        True(board.breakArea.activeSelf);
        Click(board.lens);
        True(Has(closeUp.microscopeLens));
        False(board.lens.activeSelf);
    }

    [Fact]
    public void WhiteBoardTypingNeedsMarkerWrongWordAndReopen()
    {
        Lab();
        Open(BuildBoard);
        // Typing before the marker is used does nothing, and the board's hotspot shows its line.
        Type(board.inputField, "ghost");
        False(closeUp.whiteBoardUnlock);
        At(6);
        True(Shows(Text("실험실,화이트보드")));
        Use(closeUp.marker);
        Type(board.inputField, "host");
        // A wrong word followed by clicking away disables the field without using the marker, so
        // the marker must be used again.
        Off();
        False(board.inputField.interactable);
        Type(board.inputField, "ghost");
        False(closeUp.whiteBoardUnlock);
        True(Has(closeUp.marker));
        Use(closeUp.marker);
        Type(board.inputField, "ghost");
        Click(board.lens);
        Open(BuildBoard);
        True(board.breakArea.activeSelf);
        False(board.lens.activeSelf);
    }

    WhoAmI book;
    void BuildBook()
    {
        book = C<WhoAmI>("WhoAmI");
        (book.bloodAnimator, book.blood, book.cam, book.dialogueMgr, book.rotLock) = (C<Animator>("BloodAnim"), Go("Blood"), cam, dialogue, Rot(1, 1, 3));
        (book.wetBookAnimator, book.drawerAnimator, book.paper, book.item) = (C<Animator>("Wet"), C<Animator>("Drawer"), Go("Paper", false), Hit("Item", 3));
        Hit("Book", 6);
    }

    [Fact]
    public void NotebookShowsPaperCleansBloodAndGivesBoxPart()
    {
        Lab();
        Open(BuildBook);
        Use(closeUp.headDollPaper);
        // The paper shows when used. The dropper then wets the book and cleans the blood, and both
        // items are used up.
        True(book.paper.activeSelf);
        Use(closeUp.spoide);
        True(Trig(book.wetBookAnimator, "Wet") && Trig(book.bloodAnimator, "Clean"));
        True(Used(closeUp.headDollPaper) && Used(closeUp.spoide));
        Solve();
        True(Trig(book.drawerAnimator, "Open"));
        True(closeUp.whoAmIUnlock);
        Click(book.item);
        True(Has(closeUp.LaboratoryBoxPart));
        False(book.item.activeSelf);
    }

    [Fact]
    public void NotebookLineBeforePaperWrongItemAndReopen()
    {
        Lab();
        Open(BuildBook);
        At(6);
        True(Shows(Text("실험실,공책")));
        // The pill is refused, leaving the paper hidden and the blood in place.
        Use(closeUp.pill);
        False(book.paper.activeSelf);
        False(Trig(book.bloodAnimator, "Clean"));
        Use(closeUp.headDollPaper);
        Use(closeUp.spoide);
        Solve();
        Click(book.item);
        Open(BuildBook);
        True(book.paper.activeSelf);
        False(book.blood.activeSelf);
        True(Trig(book.wetBookAnimator, "Wet"));
        True(Trig(book.drawerAnimator, "Open"));
        False(book.item.activeSelf);
        // Once solved, clicking the book opens no line.
        Run(2);
        At(6);
        False(Talking());
    }
}
