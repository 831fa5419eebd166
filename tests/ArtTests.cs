/*
 * Drives the art-room close-up puzzles (statue, buckets, difference picture, birthday box and
 * hand) through clicks, presses, typing and item use, then asserts on close-up flags, bag
 * contents, audio play counts and animator parameters. Each Build method makes one puzzle
 * component the root and hangs named objects under it for the tests to click. Art registers the
 * room's items on the close-up before building. Reopen destroys the root and builds it again, so a
 * test can check that progress survives a fresh copy of the scene.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ArtTests : GameTest
{
    /// <summary>
    /// Item handles registered by Art and shared by all tests; the fields below are the puzzle
    /// under test and its parts, reassigned by each Build.
    /// </summary>
    GameObj hammer, brush, piece, button, finger;
    GameObject root;
    Angel angel;
    ArtBucket bucket;
    ArtDifferencePic pic;
    ArtBirthday box;
    BtnNum[] nums;
    Hand hand;

    /// <summary>
    /// P makes a positioned object through Box and U makes one with only a RectTransform. Both go
    /// under the current root, so Root must already have run.
    /// </summary>
    GameObject P(string name, float x, float y, bool on = true) => Put(Box(name, x, y), on);
    GameObject U(string name, bool on = true) => Put(Obj(name, typeof(RectTransform)), on);
    /// <summary>
    /// Parenting comes before SetActive, so an object built with on false ends up inactive under
    /// the root.
    /// </summary>
    GameObject Put(GameObject g, bool on) { g.transform.SetParent(root.transform); g.SetActive(on); return g; }
    /// <summary>
    /// Searches only the root's direct children by name, so every name passed to Clicks must belong
    /// to an object made by P or U.
    /// </summary>
    GameObject Find(string name) => root.transform.Find(name).gameObject;
    /// <summary>
    /// The clip is named after the object; the tests read playCount from these sources.
    /// </summary>
    static AudioSource Src(GameObject g) { AudioSource a = g.AddComponent<AudioSource>(); a.clip = Clip(g.name); return a; }
    /// <summary>
    /// Must be the first call in every Build, because P and U parent to whatever root currently
    /// holds.
    /// </summary>
    T Root<T>(string name) where T : Component { T c = Add<T>(name); root = c.gameObject; return c; }

    /// <summary>
    /// The item fields are set before build runs, so the puzzle sees them when it starts. The ghost
    /// generator gets 2, and the picture test later expects a scene named Ghost1 in the log.
    /// </summary>
    void Art(Action build) => CloseUpScene(() =>
    {
        closeUp.hammer = hammer = Item("Hammer", MapName.Art, GameObjectName.Hammer);
        closeUp.brush = brush = Item("Brush", MapName.Art, GameObjectName.Brush);
        closeUp.pieceOfDifferencePicture = piece = Item("Piece", MapName.Art, GameObjectName.PieceOfDifferencePicture);
        closeUp.artDifferencePicbutton = button = Item("PicButton");
        closeUp.redFinger = finger = Item("RedFinger");
        Add<GhostSceneNameGenerator>("Ghosts").ghostSceneNum = 2;
        build();
    });
    /// <summary>
    /// One frame after Destroy lets the old objects go before the rebuild, and one frame after
    /// Build lets the new scene start before the asserts run.
    /// </summary>
    void Reopen(Action build) { UnityEngine.Object.Destroy(root); EngineHost.Frame(); EngineHost.Build(build); EngineHost.Frame(); }
    /// <summary>
    /// Runs 0.6 seconds after each click, so timed reactions to one click finish before the next.
    /// </summary>
    void Clicks(params string[] names) { foreach (string n in names) { EngineHost.Click(Find(n)); EngineHost.Run(0.6f); } }

    void BuildAngel()
    {
        angel = Root<Angel>("Angel");
        angel.dialogueMgr = dialogue; angel.cam = cam;
        angel.head = P("Head", 0, 3);
        P("Body", 0, 5);
        // Starts hidden and appears only once the head has broken.
        angel.pieceOfDifferencePicture = P("pieceOfDifferencePicture", 3, 3, false);
        angel.headHammer = U("HH", false); angel.bodyHammer = U("BH", false);
        angel.bugs = U("Bugs", false); angel.dropHead = U("Drop", false);
        angel.blood = U("Blood", false);
        // angelAudioSource sits on the root itself, while the break sound has its own child.
        angel.breakHeadAudioSource = Src(U("Break")); angel.angelAudioSource = Src(root);
        angel.crashSpriteRenderer = root.AddComponent<SpriteRenderer>();
        // Four crack sprites; each click on the body shows the next one.
        angel.crashSprites = Enumerable.Range(0, 4).Select(i => new Sprite("crack" + i)).ToArray();
        angel.leftArm = U("L").transform; angel.rightArm = U("R").transform;
    }

    [Fact]
    public void StatueBreaksWithTheHammer()
    {
        Art(BuildAngel);
        Use(hammer);
        Assert.False(InBag(hammer));
        // The head must survive the first two hammer clicks and be gone only after the third.
        for (int i = 0; i < 3; i++) { Assert.True(angel.head.activeSelf); Clicks("Head"); }
        Assert.False(angel.head.activeSelf);
        Assert.True(angel.blood.activeSelf && angel.pieceOfDifferencePicture.activeSelf && closeUp.isAngelExplosion);
        Assert.Equal(1, angel.breakHeadAudioSource.playCount);
        // Click i shows crashSprites[i], and the bugs appear only after the fourth click.
        for (int i = 0; i < 4; i++) { Assert.False(angel.bugs.activeSelf); Clicks("Body"); Assert.Same(angel.crashSprites[i], angel.crashSpriteRenderer.sprite); }
        Assert.True(angel.bugs.activeSelf);
        Clicks("pieceOfDifferencePicture");
        Assert.True(InBag(piece) && closeUp.isAngelGetKey && angel.dropHead.activeSelf);
        Assert.False(angel.pieceOfDifferencePicture.activeSelf);
        Assert.True(Shows("Piece"));
    }

    [Fact]
    public void StatueNeedsTheHammerAndStaysBroken()
    {
        Art(BuildAngel);
        Use(brush);
        Clicks("Head");
        Assert.True(Shows(Text("미술실,석상")));
        Assert.True(InBag(brush) && angel.head.activeSelf);
        Use(hammer);
        // Three clicks break the head and one body click shows crack 0, which the reopened scene
        // must restore.
        Clicks("Head", "Head", "Head", "Body");
        Reopen(BuildAngel);
        Assert.False(angel.head.activeSelf);
        Assert.True(angel.blood.activeSelf && angel.pieceOfDifferencePicture.activeSelf);
        Assert.Same(angel.crashSprites[0], angel.crashSpriteRenderer.sprite);
        Clicks("pieceOfDifferencePicture");
        Reopen(BuildAngel);
        Assert.False(angel.pieceOfDifferencePicture.activeSelf);
    }

    void BuildBucket()
    {
        bucket = Root<ArtBucket>("Buckets");
        bucket.cam = cam; bucket.dialogueMgr = dialogue; bucket.waterClickAudioSource = Src(root);
        // Bucket i sits at x = 2i; only the matching brush objects, all starting inactive, go into
        // brushes.
        bucket.brushes = Enumerable.Range(1, 5).Select(i => { P("Bucket" + i, i * 2, 3); return U("Brush" + i, false); }).ToArray();
    }
    bool[] Brushes => bucket.brushes.Select(b => b.activeSelf).ToArray();

    [Fact]
    public void BrushShowsInTheClickedBucket()
    {
        Art(BuildBucket);
        Use(brush);
        Assert.Equal(new[] { true, false, false, false, false }, Brushes);
        Assert.False(InBag(brush));
        Clicks("Bucket3");
        Assert.Equal(new[] { false, false, true, false, false }, Brushes);
        // Two plays in total across the brush use and the single bucket click.
        Assert.Equal(2, bucket.waterClickAudioSource.playCount);
    }

    [Fact]
    public void BucketsNeedTheBrushAndKeepIt()
    {
        Art(BuildBucket);
        Use(hammer);
        Clicks("Bucket2");
        Assert.True(Shows(Text("미술실,양동이")));
        Assert.True(InBag(hammer) && Brushes.All(b => !b));
        Use(brush);
        Reopen(BuildBucket);
        Assert.True(bucket.brushes[0].activeSelf);
    }

    void BuildPic()
    {
        pic = Root<ArtDifferencePic>("Picture");
        // Two chances, so the second miss is the one that leads to the ghost scene.
        pic.cam = cam; pic.dialogueMgr = dialogue; pic.opportunity = 2;
        pic.unlockPictureAudioSource = Src(root); pic.pencilAudioSource = Src(U("Pencil"));
        pic.frameAnimator = root.AddComponent<Animator>();
        pic.pieceAnimator = U("PieceImage").AddComponent<Animator>();
        pic.button = P("Button", 0, -3);
        pic.prefab_O = U("O"); pic.prefab_X = U("X");
        // Marks are placed under this same object, which Marks reads back through parent.
        pic.parentRt = U("Marks").GetComponent<RectTransform>(); pic.parent = pic.parentRt;
        GameObject bg = U("HitBg");
        bg.AddComponent<Animator>(); Src(bg);
        pic.hitBg = bg.AddComponent<HitBackground>();
        // HideImage i sits at x = 2i and the frame at x 0, so the x of a mark records which target
        // was hit.
        for (int i = 1; i <= 4; i++) P("HideImage" + i, i * 2, 3);
        P("HideFrame", 0, 6);
    }
    /// <summary>
    /// Lists each mark as its name plus local x; the marks parent sits at the origin, so a click on
    /// HideImage3 at x 6 gives "O(Clone)6".
    /// </summary>
    string[] Marks => Enumerable.Range(0, pic.parent.childCount).Select(i => pic.parent.GetChild(i)).Select(m => m.name + m.localPosition.x).ToArray();
    static readonly string[] Hidden = { "HideImage1", "HideImage2", "HideImage3", "HideImage4" };

    [Fact]
    public void DifferencesOpenThePictureFrame()
    {
        Art(BuildPic);
        Use(piece);
        Assert.True(pic.pieceAnimator.GetBool("FadeOut"));
        // Using the piece records its key in the saved list of used items.
        Assert.Contains(piece.key, ObscuredPrefs.GetString("PlayerUsedItems"));
        Assert.True(Shows(Text("저장할 때")));
        Clicks(Hidden.Take(3).ToArray());
        Assert.False(closeUp.artDifferencePicUnlock);
        Clicks("HideImage4");
        Assert.True(closeUp.artDifferencePicUnlock && pic.frameAnimator.GetBool("IsOpen"));
        // One O mark for each hidden image, in click order, at x 2, 4, 6 and 8.
        Assert.Equal(new[] { "O(Clone)2", "O(Clone)4", "O(Clone)6", "O(Clone)8" }, Marks);
        Clicks("Button");
        Assert.True(InBag(button));
        Assert.False(pic.button.activeSelf);
    }

    [Fact]
    public void PictureMissesCostChancesUntilTheGhost()
    {
        Art(BuildPic);
        Clicks("HideImage1");
        Assert.True(Shows(Text("미술실,액자")));
        Use(piece);
        // The button click before the unlock gives nothing. A second click on an image already
        // found adds no mark, and the miss on the frame at x 0 adds X(Clone)0 and costs one
        // chance.
        Clicks("Button", "HideImage1", "HideImage1", "HideFrame");
        Assert.False(InBag(button));
        Assert.Equal(new[] { "O(Clone)2", "X(Clone)0" }, Marks);
        Assert.Equal(1, pic.opportunity);
        Assert.True(pic.hitBg.GetComponent<Animator>().GetBool("Hit"));
        Assert.DoesNotContain("Ghost1", EngineHost.sceneLog);
        // A second miss with one chance left loads Ghost1.
        Clicks("HideFrame");
        Assert.Equal("Ghost1", EngineHost.sceneLog.Last());
    }

    [Fact]
    public void PictureReopensOpen()
    {
        Art(BuildPic);
        Use(piece);
        Clicks(Hidden);
        Reopen(BuildPic);
        Assert.True(pic.frameAnimator.GetBool("IsOpen") && pic.pieceAnimator.GetBool("FadeOut") && pic.button.activeSelf);
        Clicks("Button");
        Reopen(BuildPic);
        Assert.False(pic.button.activeSelf);
    }

    void BuildBox()
    {
        box = Root<ArtBirthday>("Birthday");
        box.cam = cam; box.unlockBoxAudioSource = Src(root); box.boxAnimator = root.AddComponent<Animator>();
        BtnDialLock dial = box.btnDialLock = U("Lock").AddComponent<BtnDialLock>();
        // Two digits with the answer 1 then 2.
        dial.available = true; dial.answer = new[] { 1, 2 }; dial.inputBtnNum = new int[2];
        dial.btnClickAudioSource = Src(dial.gameObject);
        dial.numText = new[] { U("N0").AddComponent<Text>(), U("N1").AddComponent<Text>() };
        nums = Enumerable.Range(0, 2).Select(i =>
        {
            BtnNum b = U("BtnNum" + i).AddComponent<BtnNum>();
            b.btnDialLock = dial; b.btnNum = i; b.max = 9;
            return b;
        }).ToArray();
        box.finger = P("Finger", 0, 3);
    }
    /// <summary>
    /// EngineHost.Press on each BtnNum in turn; button b drives digit b.
    /// </summary>
    void Press(params int[] buttons) { foreach (int b in buttons) EngineHost.Press(nums[b].gameObject); }

    [Fact]
    public void BirthdayCodeOpensTheBox()
    {
        Art(BuildBox);
        // One press on digit 0 and two on digit 1 give 1 and 2, which matches the answer and shows
        // "12".
        Press(0, 1, 1);
        Assert.True(closeUp.artBirthdayUnlock && box.boxAnimator.GetBool("IsOpen"));
        Assert.Equal("12", string.Concat(box.btnDialLock.numText.Select(t => t.text)));
        Clicks("Finger");
        Assert.True(InBag(finger));
        Assert.False(box.finger.activeSelf);
    }

    [Fact]
    public void BirthdayBoxNeedsTheCodeAndStaysOpen()
    {
        Art(BuildBox);
        Clicks("Finger");
        // 1 and 1 do not match, so nothing opens; the extra press on digit 1 below makes 1 and 2.
        Press(0, 1);
        Assert.False(closeUp.artBirthdayUnlock || box.boxAnimator.GetBool("IsOpen") || InBag(finger));
        Press(1);
        Reopen(BuildBox);
        Assert.True(box.boxAnimator.GetBool("IsOpen") && box.finger.activeSelf);
        // Reopen built a new audio source, so this single play belongs to the rebuilt,
        // already-unlocked box.
        Assert.Equal(1, box.unlockBoxAudioSource.playCount);
        Clicks("Finger");
        Reopen(BuildBox);
        Assert.False(box.finger.activeSelf);
    }

    void BuildHand()
    {
        hand = Root<Hand>("Hand");
        hand.cam = cam; hand.handAnimator = root.AddComponent<Animator>(); hand.hintString = "EVE";
        hand.inputField = U("Input").AddComponent<InputField>();
        P("Spray", 0, 3);
    }

    [Fact]
    public void HintWordMakesTheHandGiveTheSpray()
    {
        Art(BuildHand);
        // Spaces and lower case are still accepted; after 0.2 seconds the field shows the hint.
        EngineHost.Type(hand.inputField, " eve ");
        EngineHost.Run(0.2f);
        Assert.Equal("EVE", hand.inputField.text);
        Assert.True(closeUp.handIsSolved);
        Reopen(BuildHand);
        // The reopened solved hand fires GiveSpray exactly once.
        Assert.Equal(new[] { "GiveSpray" }, hand.handAnimator.triggers);
        Clicks("Spray");
        Assert.False(Find("Spray").activeSelf);
    }

    [Fact]
    public void HandIgnoresAWrongWord()
    {
        Art(BuildHand);
        // A near miss neither solves the hand nor fires any trigger.
        EngineHost.Type(hand.inputField, "EVA");
        Assert.False(closeUp.handIsSolved);
        Assert.Empty(hand.handAnimator.triggers);
    }
}
