/*
 * Holds the state of the close-up puzzles in one singleton component. It keeps public item
 * references set in the Inspector, plus bool flags and one int counter that record which puzzles
 * are open, solved or have handed out their item. Small helpers move items in and out of the
 * player's bag through Singleton<Player>.Instance.bag. Each puzzle has a Save/Load pair that
 * writes or reads its flags in ObscuredPrefs under fixed string keys. Awake hooks the top-level
 * Save and Load onto SaveMgr, and those two call the per-puzzle pairs in turn; a few loaders also
 * push restored state into scene objects, so those references must be assigned before Load runs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 근접 화면에서 퍼즐 구현을 위해 사용하는 전역 인스턴스입니다.
/// </summary>
public class CloseUpSceneMgr : Singleton<CloseUpSceneMgr>, ISaveAndLoad
{
    #region 창문
    public GameObj windowBoxPart;
    /// <summary>
    /// Fields marked HideInInspector stay public for other scripts but are hidden from the
    /// Inspector, so their runtime value comes from a loader or from code setting them during play.
    /// windowIsOpen is persisted by WindowSave and WindowLoad under its own key.
    /// </summary>
    [HideInInspector] public bool windowIsOpen;
    #endregion
    #region 탕비실
    /// <summary>
    /// Differs from restRoomKey only in letter case. LockerAddItem hands out this one and
    /// DialLockerAddKey the other, so renaming or reassigning either needs care.
    /// </summary>
    public GameObj restroomKey;
    [HideInInspector] public bool lockerIsUnLock;
    /// <summary>
    /// Guards LockerAddItem: while it is false, each call adds restroomKey to the bag. No method
    /// here sets it to true except LockerLoad restoring a saved true, so whoever calls
    /// LockerAddItem must set it to stop a second key being added.
    /// </summary>
    [HideInInspector] public bool lockerIsGet;
    [HideInInspector] public bool useSpray;
    /// <summary>
    /// Each sink side's unlock state is stored under its own key, so the two sides are restored
    /// independently of each other and of useSpray.
    /// </summary>
    [HideInInspector] public bool leftUnLock, rightUnLock;
    /// <summary>
    /// The full bucket. ChangeBucketInventoryItem puts it in the bag in place of emptyBucket, and
    /// ToiletDeleteItem removes it again.
    /// </summary>
    public GameObj FillBucket;
    /// <summary>
    /// Guards ToiletAddBucket the same way lockerIsGet guards the locker: the method reads it but
    /// never sets it.
    /// </summary>
    [HideInInspector] public bool isGetBucket;
    /// <summary>
    /// Guards ToiletAddKey, which adds stairKey; like the other guards it is only read there.
    /// </summary>
    [HideInInspector] public bool isGetKey;
    [HideInInspector] public bool isFill;

    // 화장실 유령
    [HideInInspector] public bool ToiletIsFallKey;
    #endregion
    #region 강의실 다이얼락카
    /// <summary>
    /// Handed out only by DialLockerAddKey.
    /// </summary>
    public GameObj restRoomKey;
    [HideInInspector] public bool DialLockerIsUnLock;
    /// <summary>
    /// Record which eye has been fitted into the dial locker. Both are persisted by DialLockerSave,
    /// so a locker with one eye fitted reloads with one eye fitted.
    /// </summary>
    [HideInInspector] public bool leftEyeInput, rightEyeInput;
    [HideInInspector] public bool DialLockerIsGetKey;
    #endregion
    #region 강의실 분필 락카
    public GameObj chalk;
    public GameObj NameCard;
    [HideInInspector] public bool chalkLockerIsOpen;
    [HideInInspector] public bool chalkLockerIsGetChalk;
    #endregion
    #region 엔젤 이브 조각상
    /// <summary>
    /// Camera mover whose Movie coroutine is started by the Movie method.
    /// </summary>
    public CameraLerpMove camMove;
    [HideInInspector] public bool isAngelExplosion;
    [HideInInspector] public bool isAngelGetKey;
    /// <summary>
    /// The only int state in this class. AngelSave writes it with SetInt and AngelLoad reads it
    /// with GetInt, so its type must stay int for the value to round-trip.
    /// </summary>
    [HideInInspector] public int breakCnt;
    public GameObj pieceOfDifferencePicture;
    #endregion
    #region 강당 피아노
    [HideInInspector] public bool isPianoGetHammer;
    [HideInInspector] public bool isDrawerOpen;
    #endregion
    #region 미술실 보드판
    public GameObj stick;
    [HideInInspector] public bool boardIsGetStick;
    [HideInInspector] public bool boardIsSolved;
    #endregion
    #region 미술실 손모형
    [HideInInspector] public bool handIsSolved;
    public GameObj picture;
    #endregion
    #region 미술실 촛대
    public GameObj candle;
    #endregion
    #region 미술실 박스
    [HideInInspector] public bool boxIsOpen;
    [HideInInspector] public bool inputBoxPart;
    #endregion
    #region 미술실 금발 인형
    [HideInInspector] public bool baldDollInputHair;
    /// <summary>
    /// A plain GameObject rather than a GameObj. BaldDollInputHair shows it and BaldDollLoad sets
    /// its active state from the saved flag, so it must be assigned before Load runs.
    /// </summary>
    public GameObject baldDollHair;
    #endregion
    #region 라운지
    [HideInInspector] public bool rikoLockerIsOpen;
    [HideInInspector] public bool rikoBoxIsOpen;
    #endregion
    #region 라운지 책장
    public GameObj rikoUpButton;
    [HideInInspector] public bool bookshelfUnlock;
    #endregion
    #region 라운지 책상 서랍
    public GameObj deskDrawerHair;
    public GameObj deskDrawerLeftButton;
    [HideInInspector] public bool deskDrawerIsOpen;
    #endregion
    #region 복도 우정 사진
    public GameObj firendshipRightButton;
    [HideInInspector] public bool friendshipPhotoIsUnlock;
    #endregion
    #region 복도 추억 미로
    public GameObj dial;
    [HideInInspector] public bool mazeOfMemoryIsOpen;
    [HideInInspector] public bool mazeInputUpButton;
    [HideInInspector] public bool mazeInputLeftButton;
    [HideInInspector] public bool mazeInputRightButton;
    #endregion
    #region 접근성 비밀코드에 의해 열리는 문
    /// <summary>
    /// CloseUpDoorLoad writes islock on this door from the saved unlock flag, so the reference must
    /// be assigned before Load runs.
    /// </summary>
    public DoorCloseUp doorCloseUp;
    /// <summary>
    /// These three door flags are saved and loaded together, but only closeUpDoorUnlock is pushed
    /// into doorCloseUp.
    /// </summary>
    [HideInInspector] public bool closeUpDoorOneTimeGhost;
    [HideInInspector] public bool closeUpDoorInputDial;
    [HideInInspector] public bool closeUpDoorUnlock;
    #endregion
    #region 학생회실 사다리 게임실
    public GameObj pieceOfLadderBoard;
    public GameObj pieceOfToiletTile;
    public GameObj pieceOfToiletTile2;
    [HideInInspector] public bool inputPieceOfLadderBoard;
    [HideInInspector] public bool ladderGameUnlock;
    public GameObj driver;
    #endregion
    #region 학생회실 화장실 타일
    /// <summary>
    /// Each tile slot has its own flag next to the overall toiletTileUnlock, so a floor with one
    /// tile fitted reloads with one tile fitted.
    /// </summary>
    [HideInInspector] public bool toiletTileInputTile1;
    [HideInInspector] public bool toiletTileInputTile2;
    [HideInInspector] public bool toiletTileUnlock;
    #endregion
    #region 학생회실 수동 펌프 - 로마 숫자 힌트
    /// <summary>
    /// Added by ToiletAddBucket and taken out by ChangeBucketInventoryItem when the full bucket
    /// replaces it.
    /// </summary>
    public GameObj emptyBucket;
    public GameObj spray;
    public GameObj mop;
    [HideInInspector] public bool romanBoardIsOpen;
    [HideInInspector] public bool romanIsUnlock;
    #endregion
    #region 학생회실 화장실 타일 퀴즈
    [HideInInspector] public bool tileQuizIsOpen;
    [HideInInspector] public bool tileQuizFillToilet;
    #endregion
    #region 학생회실 코인
    public GameObj coin;
    #endregion
    #region 화장실 대걸레
    [HideInInspector] public bool washTile;
    #endregion
    #region 수연 자판기
    /// <summary>
    /// Given by ToiletAddKey while isGetKey is false.
    /// </summary>
    public GameObj stairKey;
    [HideInInspector] public bool vendingMachineDropKey;
    [HideInInspector] public bool vendingMachineOperation;
    #endregion
    #region 미술실 퍼즐
    public GameObj brush;
    public GameObj hammer;
    public GameObj artTopFinger;
    /// <summary>
    /// Unlike the HideInInspector flags above, this and the following public bools show in the
    /// Inspector. A value set there applies only until Load overwrites it with the saved value.
    /// </summary>
    public bool artTopUnLock;
    public bool dialLockUnlock;
    public bool artHidePicUnlock;
    public GameObj artDifferencePicbutton;
    public GameObj GrayFinger;
    public bool artDifferencePicUnlock;
    public bool artPuzzleUnlock;
    public GameObj violetFinger;
    public bool artNumLockUnlock;
    public bool artBirthdayUnlock;
    public GameObj redFinger;
    public bool artLayerUnlock;
    public GameObj darkRoomKey;
    #endregion
    #region 수학실 퍼즐
    public GameObj microscopeLens;
    public GameObj marker;
    public bool whiteBoardUnlock;
    public GameObj headDollPaper;
    public GameObj microscopeButton;
    public bool microscopeUnlock;
    public GameObj eye;
    public bool humanDummyUnlock;
    /// <summary>
    /// Both are switched on together when the projector is unlocked, either through the
    /// ProjectorUnlock setter or by ProjectorLoad. Nothing in this class switches them off.
    /// </summary>
    public GameObject projectorLight, projectorObject;
    /// <summary>
    /// Private backing field for ProjectorUnlock. ProjectorSave and ProjectorLoad read and write it
    /// directly, without going through the property.
    /// </summary>
    bool projectorUnlock;
    public GameObj spoide;
    #endregion
    #region 실험실 퍼즐
    public bool whoAmIUnlock;
    public bool circleQuizUnlock;
    public GameObj pill;
    public bool beakerUnlock;
    /// <summary>
    /// Setting this property to true lights the projector objects at the same moment the flag
    /// changes. Writing projectorUnlock directly would change only the flag.
    /// </summary>
    public bool ProjectorUnlock
    {
        get
        {
            return projectorUnlock;
        }
        set
        {
            projectorUnlock = value;
            // Only the true case touches the scene. Assigning false clears the flag but leaves
            // both objects as they were, so a lit projector stays lit.
            if (projectorUnlock)
            {
                projectorLight.SetActive(true);
                projectorObject.SetActive(true);
            }
        }
    }
    public GameObj LaboratoryBoxPart;

    public GameObj artRoomKey;
    public bool laboratoryBoxUnlock;
    #endregion

    /// <summary>
    /// 창문 Key Item 혹은 문제를 풀었는지 저장합니다.
    /// </summary>
    public void WindowSave()
    {
        // Each key string must match exactly between a Save method and its Load. If one side is
        // renamed, the loader finds no entry and falls back to its default, silently resetting
        // that puzzle.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("CloseUpWindowIsOpen", windowIsOpen);
    }

    /// <summary>
    /// 창문 Key Item 혹은 문제를 풀었는지 불러옵니다.
    /// </summary>
    public void WindowLoad()
    {
        windowIsOpen = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("CloseUpWindowIsOpen");
    }

    /// <summary>
    /// 탈의실 락커로부터 Key Item을 추가합니다.
    /// </summary>
    public void LockerAddItem()
    {
        // Checks the flag but does not set it. A second call made before lockerIsGet becomes true
        // adds another key.
        if (!lockerIsGet)
        {
            Singleton<Player>.Instance.bag.AddItem(restroomKey);
        }
    }

    /// <summary>
    /// 탈의실 락커 Key Item 혹은 문제를 풀었는지 저장합니다.
    /// </summary>
    public void LockerSave()
    {
        // Both locker flags are written together, so an opened but not yet looted locker reloads
        // in that same state.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("CloseUpLockerIsGet", lockerIsGet);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("CloseUpLockerIsUnLock", lockerIsUnLock);
    }

    /// <summary>
    /// 탈의실 락커 Key Item 혹은 문제를 풀었는지 불러옵니다.
    /// </summary>
    public void LockerLoad()
    {
        // The explicit false defaults mean a game with no saved entries loads the locker as locked
        // and not looted.
        lockerIsGet = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("CloseUpLockerIsGet", false);
        lockerIsUnLock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("CloseUpLockerIsUnLock", false);
    }

    /// <summary>
    /// 탕비실 물 채우기 퍼즐로 인해 인벤토리에 있는 빈 양동이를 가져와 가득찬 양동이로 바꿔줍니다.
    /// </summary>
    public void ChangeBucketInventoryItem()
    {
        // Removes emptyBucket and then adds FillBucket, so the bag ends up holding the full bucket
        // instead of the empty one. No flag is changed here.
        Singleton<Player>.Instance.bag.DeleteItem(emptyBucket);
        Singleton<Player>.Instance.bag.AddItem(FillBucket);
    }

    /// <summary>
    /// 탕비실 스프레이와 각각의 싱크대 버튼 잠금해제 상태를 저장합니다.
    /// </summary>
    public void SinkSave()
    {
        // Three independent keys, the spray and each sink side, read back one to one by SinkLoad.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("CloseUpUseSpray", useSpray);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("CloseUpSinkLeftUnLock", leftUnLock);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("CloseUpSinkRightUnLock", rightUnLock);
    }

    /// <summary>
    /// 탕비실 스프레이와 각각의 싱크대 버튼 잠금해제 상태를 불러옵니다.
    /// </summary>
    public void SinkLoad()
    {
        useSpray = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("CloseUpUseSpray");
        leftUnLock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("CloseUpSinkLeftUnLock");
        rightUnLock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("CloseUpSinkRightUnLock");
    }

    /// <summary>
    /// 화장실 양동이 Key Item을 추가합니다.
    /// </summary>
    public void ToiletAddBucket()
    {
        // Like LockerAddItem, it reads isGetBucket without setting it.
        if (!isGetBucket)
        {
            Singleton<Player>.Instance.bag.AddItem(emptyBucket);
        }
    }

    /// <summary>
    /// 화장실 열쇠 Key Item을 추가합니다.
    /// </summary>
    public void ToiletAddKey()
    {
        if (!isGetKey)
        {
            // Adds stairKey, not either of the restroom key fields; isGetKey is its only guard.
            Singleton<Player>.Instance.bag.AddItem(stairKey);
        }
    }

    /// <summary>
    /// 화장실 채워진 양동이를 삭제합니다.
    /// </summary>
    public void ToiletDeleteItem()
    {
        // Takes the full bucket out of the bag; no flag is set here, and isFill is persisted only
        // by ToiletSave.
        Singleton<Player>.Instance.bag.DeleteItem(FillBucket);
    }

    /// <summary>
    /// 화장실 양동이 사용 여부, 교사실 열쇠 Key Item 보유 여부, 타일을 채웠는지 저장합니다.
    /// </summary>
    public void ToiletSave()
    {
        // Saves the three toilet flags. ToiletLoad reads the same keys back with false as the
        // default.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("CloseUpToiletIsGetBucket", isGetBucket);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("CloseUpToiletIsGetKey", isGetKey);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("CloseUpToiletIsFill", isFill);
    }

    /// <summary>
    /// 화장실 양동이 사용 여부, 교사실 열쇠 Key Item 보유 여부, 타일을 채웠는지 불러옵니다.
    /// </summary>
    public void ToiletLoad()
    {
        isGetBucket = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("CloseUpToiletIsGetBucket", false);
        isGetKey = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("CloseUpToiletIsGetKey", false);
        isFill = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("CloseUpToiletIsFill", false);
    }

    /// <summary>
    /// 화장실 유령 이벤트 발생 여부를 저장합니다.
    /// </summary>
    public void ToiletGhostSave()
    {
        // Kept under its own key, separate from the other toilet flags, with its own Save/Load
        // pair.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("CloseUpToiletGhostIsFallKey", ToiletIsFallKey);
    }

    /// <summary>
    /// 화장실 유령 이벤트 발생 여부를 불러옵니다.
    /// </summary>
    public void ToiletGhostLoad()
    {
        ToiletIsFallKey = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("CloseUpToiletGhostIsFallKey");
    }

    /// <summary>
    /// 다이얼락카의 열쇠 Key Item을 추가합니다.
    /// </summary>
    public void DialLockerAddKey()
    {
        // Unlike the locker and toilet helpers, this adds restRoomKey with no guard. Every call
        // adds it, and DialLockerIsGetKey is not consulted.
        Singleton<Player>.Instance.bag.AddItem(restRoomKey);
    }

    /// <summary>
    /// 인벤토리에 눈알이 있는지 체크합니다.
    /// </summary>
    public bool RightEyeExist()
    {
        // This only checks whether the eye item has been taken (in the bag or used). Nothing else
        // changes.
        return Singleton<Player>.Instance.bag.ExistItem(eye);
    }

    /// <summary>
    /// 인벤토리에 있는 눈알을 삭제합니다.
    /// </summary>
    public void RightEyeDelete()
    {
        // Removes the eye item from the bag. Neither leftEyeInput nor rightEyeInput is changed
        // here.
        Singleton<Player>.Instance.bag.DeleteItem(eye);
    }

    /// <summary>
    /// Writes the four dial locker flags. DialLockerLoad reads them back with explicit false
    /// defaults, so a game with no save restores a locked locker with no eyes fitted.
    /// </summary>
    public void DialLockerSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("CloseUpDialLockerIsUnLock", DialLockerIsUnLock);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("CloseUpDialLockerLeftEyeInput", leftEyeInput);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("CloseUpDialLockerRightEyeInput", rightEyeInput);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("CloseUpDialLockerIsGetKey", DialLockerIsGetKey);
    }

    public void DialLockerLoad()
    {
        DialLockerIsUnLock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("CloseUpDialLockerIsUnLock", false);
        leftEyeInput = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("CloseUpDialLockerLeftEyeInput", false);
        rightEyeInput = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("CloseUpDialLockerRightEyeInput", false);
        DialLockerIsGetKey = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("CloseUpDialLockerIsGetKey", false);
    }

    public void ChalkLockerSave()
    {
        // These keys, and those of the later puzzles, drop the CloseUp prefix used above. Only the
        // exact strings matter, since each loader reads the same ones.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("ChalkLockerIsOpen", chalkLockerIsOpen);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("ChalkLockerIsGetChalk", chalkLockerIsGetChalk);
    }

    public void ChalkLockerLoad()
    {
        chalkLockerIsOpen = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("ChalkLockerIsOpen");
        chalkLockerIsGetChalk = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("ChalkLockerIsGetChalk");
    }

    public void Movie()
    {
        // StartCoroutine runs on this component, so camMove's Movie sequence stops if this
        // GameObject is deactivated or destroyed before the sequence ends.
        StartCoroutine(camMove.Movie());
    }

    /// <summary>
    /// Private, like the piano pair, so these run only through Save and Load and cannot be called
    /// from puzzle scripts.
    /// </summary>
    private void AngelSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("AngelIsExplosion", isAngelExplosion);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("AngelIsGetKey", isAngelGetKey);
        // Worked case: after three hits breakCnt is 3, 3 is written under AngelBreakCnt, and
        // AngelLoad restores breakCnt = 3.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AngelBreakCnt", breakCnt);
    }

    private void AngelLoad()
    {
        isAngelExplosion = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("AngelIsExplosion");
        isAngelGetKey = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("AngelIsGetKey");
        breakCnt = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AngelBreakCnt");
    }

    public void PianoAddHammer()
    {
        // Adds hammer with no guard. isPianoGetHammer is saved and loaded but not checked here.
        Singleton<Player>.Instance.bag.AddItem(hammer);
    }

    private void PianoSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("PianoIsGetHammer", isPianoGetHammer);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("PianoIsDrawerOpen", isDrawerOpen);
    }

    private void PianoLoad()
    {
        isPianoGetHammer = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("PianoIsGetHammer");
        isDrawerOpen = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("PianoIsDrawerOpen");
    }

    public void BoardSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("BoardIsGetStick", boardIsGetStick);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("BoardIsSolved", boardIsSolved);
    }

    public void BoardLoad()
    {
        boardIsGetStick = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("BoardIsGetStick");
        boardIsSolved = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("BoardIsSolved");
    }

    public void HandSave()
    {
        // Some keys repeat their region name, such as HandHandIsSolved and BoxBoxIsOpen. They must
        // stay exactly as written, or existing saves can no longer be read.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("HandHandIsSolved", handIsSolved);
    }

    public void HandLoad()
    {
        handIsSolved = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("HandHandIsSolved");
    }

    /// <summary>
    /// Adds the picture item, and ArtLockDeletePicture removes it again. Neither method touches
    /// handIsSolved or any other flag.
    /// </summary>
    public void ArtLockAddPicture()
    {
        Singleton<Player>.Instance.bag.AddItem(picture);
    }

    public void ArtLockDeletePicture()
    {
        Singleton<Player>.Instance.bag.DeleteItem(picture);
    }

    public void BoxSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("BoxBoxIsOpen", boxIsOpen);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("BoxInputBoxPart", inputBoxPart);
    }

    public void BoxLoad()
    {
        boxIsOpen = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("BoxBoxIsOpen");
        inputBoxPart = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("BoxInputBoxPart");
    }

    /// <summary>
    /// Only shows the hair and does not set baldDollInputHair. If that flag stays false, the next
    /// save records no hair, and the next BaldDollLoad hides the hair again.
    /// </summary>
    public void BaldDollInputHair()
    {
        baldDollHair.SetActive(true);
    }

    public void BaldDollSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("BaldDollInputHair", baldDollInputHair);
    }

    public void BaldDollLoad()
    {
        baldDollInputHair = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("BaldDollInputHair");
        // SetActive with the flag both shows and hides the hair. A saved false turns it off even
        // if it was enabled in the scene.
        baldDollHair.SetActive(baldDollInputHair);
    }

    public void RikoLockerSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("RikoLockerIsOpen", rikoLockerIsOpen);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("RikoBoxIsOpen", rikoBoxIsOpen);
    }

    public void RikoLockerLoad()
    {
        rikoLockerIsOpen = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("RikoLockerIsOpen");
        rikoBoxIsOpen = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("RikoBoxIsOpen");
    }

    public void BookShelfSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("BookshelfUnlock", bookshelfUnlock);
    }

    public void BookShelfLoad()
    {
        bookshelfUnlock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("BookshelfUnlock");
    }

    public void DeskDrawerSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("DeskDrawerIsOpen", deskDrawerIsOpen);
    }

    public void DeskDrawerLoad()
    {
        deskDrawerIsOpen = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("DeskDrawerIsOpen");
    }

    public void FriendshipPhotoSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("FriendshipPhotoIsUnlock", friendshipPhotoIsUnlock);
    }

    public void FriendshipPhotoLoad()
    {
        friendshipPhotoIsUnlock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("FriendshipPhotoIsUnlock");
    }

    public void MazeOfMemorySave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("MazeOfMemoryIsOpen", mazeOfMemoryIsOpen);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("MazeInputUpButton", mazeInputUpButton);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("MazeInputLeftButton", mazeInputLeftButton);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("MazeInputRightButton", mazeInputRightButton);
    }

    public void MazeOfMemoryLoad()
    {
        // Each maze button input is restored from its own key, so a partly entered maze reloads
        // with the same buttons in place.
        mazeOfMemoryIsOpen = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("MazeOfMemoryIsOpen");
        mazeInputUpButton = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("MazeInputUpButton");
        mazeInputLeftButton = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("MazeInputLeftButton");
        mazeInputRightButton = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("MazeInputRightButton");
    }

    public void CloseUpDoorSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("CloseUpDoorInputDial", closeUpDoorInputDial);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("CloseUpDoorUnlock", closeUpDoorUnlock);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("CloseUpDoorOneTimeGhost", closeUpDoorOneTimeGhost);
    }

    public void CloseUpDoorLoad()
    {
        closeUpDoorInputDial = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("CloseUpDoorInputDial");
        closeUpDoorUnlock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("CloseUpDoorUnlock");
        closeUpDoorOneTimeGhost = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("CloseUpDoorOneTimeGhost");
        // Pushes the loaded state into the door. A saved closeUpDoorUnlock of true sets islock to
        // false, and a saved false locks the door.
        doorCloseUp.islock = !closeUpDoorUnlock;
    }

    public void LadderGameSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("InputPieceOfLadderBoard", inputPieceOfLadderBoard);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("LadderGameUnlock", ladderGameUnlock);
    }

    public void LadderGameLoad()
    {
        inputPieceOfLadderBoard = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("InputPieceOfLadderBoard");
        ladderGameUnlock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("LadderGameUnlock");
    }

    public void ToiletTileSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("ToiletTileInputTile1", toiletTileInputTile1);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("ToiletTileInputTile2", toiletTileInputTile2);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("ToiletTileUnlock", toiletTileUnlock);
    }

    public void ToiletTileLoad()
    {
        toiletTileInputTile1 = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("ToiletTileInputTile1");
        toiletTileInputTile2 = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("ToiletTileInputTile2");
        toiletTileUnlock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("ToiletTileUnlock");
    }

    public void RomanSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("RomanIsUnlock", romanIsUnlock);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("RomanBoardIsOpen", romanBoardIsOpen);
    }

    public void RomanLoad()
    {
        romanIsUnlock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("RomanIsUnlock");
        romanBoardIsOpen = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("RomanBoardIsOpen");
    }

    public void ToiletTileQuizSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("TileQuizIsOpen", tileQuizIsOpen);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("TileQuizFillToilet", tileQuizFillToilet);
    }

    public void ToiletTileQuizLoad()
    {
        tileQuizIsOpen = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("TileQuizIsOpen");
        tileQuizFillToilet = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("TileQuizFillToilet");
    }

    public void MopTileSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("WashTile", washTile);
    }

    public void MopTileLoad()
    {
        washTile = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("WashTile");
    }

    public void VendingMachineSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("VendingMachineOperation", vendingMachineOperation);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("VendingMachineDropKey", vendingMachineDropKey);
    }

    public void VendingMachineLoad()
    {
        vendingMachineOperation = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("VendingMachineOperation");
        vendingMachineDropKey = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("VendingMachineDropKey");
    }


    public void ArtTopSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("ArtTopUnLock", artTopUnLock);
        // dialLockUnlock has no Save/Load pair of its own; it is saved and loaded together with
        // artTopUnLock under the DialLockUnlock key.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("DialLockUnlock", dialLockUnlock);
    }

    public void ArtTopLoad()
    {
        artTopUnLock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("ArtTopUnLock");
        dialLockUnlock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("DialLockUnlock");
    }

    public void ArtHidePicSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("ArtHidePicUnlock", artHidePicUnlock);
    }

    public void ArtHidePicLoad()
    {
        artHidePicUnlock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("ArtHidePicUnlock");
    }

    public void ArtDifferencePicSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("ArtDifferencePicUnlock", artDifferencePicUnlock);
    }

    public void ArtDifferencePicLoad()
    {
        artDifferencePicUnlock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("ArtDifferencePicUnlock");
    }

    public void ArtPuzzleSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("ArtPuzzleUnlock", artPuzzleUnlock);
    }

    public void ArtPuzzleLoad()
    {
        artPuzzleUnlock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("ArtPuzzleUnlock");
    }

    public void ArtNumLockSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("ArtNumLockUnlock", artNumLockUnlock);
    }

    public void ArtNumLockLoad()
    {
        artNumLockUnlock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("ArtNumLockUnlock");
    }

    public void ArtBirthdaySave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("ArtBirthdayUnlock", artBirthdayUnlock);
    }

    public void ArtBirthdayLoad()
    {
        artBirthdayUnlock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("ArtBirthdayUnlock");
    }

    public void ArtLayerSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("ArtLayerUnlock", artLayerUnlock);
    }

    public void ArtLayerLoad()
    {
        artLayerUnlock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("ArtLayerUnlock");
    }

    public void WhiteBoardSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("WhiteBoardUnlock", whiteBoardUnlock);
    }

    public void WhiteBoardLoad()
    {
        whiteBoardUnlock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("WhiteBoardUnlock");
    }

    public void MicroscopeSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("MicroscopeUnlock", microscopeUnlock);
    }

    public void MicroscopeLoad()
    {
        microscopeUnlock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("MicroscopeUnlock");
    }

    public void HumanDummySave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("HumanDummyUnlock", humanDummyUnlock);
    }

    public void HumanDummyLoad()
    {
        humanDummyUnlock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("HumanDummyUnlock");
    }

    public void ProjectorSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("ProjectorUnlock", projectorUnlock);
    }

    public void ProjectorLoad()
    {
        // Writes the field directly instead of using ProjectorUnlock and repeats the setter's
        // activation. A saved true turns both objects on at load, while a saved false leaves them
        // as they are in the scene.
        projectorUnlock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("ProjectorUnlock");
        if (projectorUnlock)
        {
            projectorLight.SetActive(true);
            projectorObject.SetActive(true);
        }
    }
    public void WhoAmISave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("WhoAmIUnlock", whoAmIUnlock);
    }

    /// <summary>
    /// The laboratory loaders, like the art and math ones, only assign fields and change nothing in
    /// the scene.
    /// </summary>
    public void WhoAmILoad()
    {
        whoAmIUnlock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("WhoAmIUnlock");
    }

    public void CircleQuizUnlockSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("CircleQuizUnlock", circleQuizUnlock);
    }

    public void CircleQuizUnlockLoad()
    {
        circleQuizUnlock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("CircleQuizUnlock");
    }

    public void BeakerSave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("BeakerUnlock", beakerUnlock);
    }

    public void BeakerLoad()
    {
        beakerUnlock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("BeakerUnlock");
    }

    public void LaboratorySave()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("LaboratoryBoxUnlock", laboratoryBoxUnlock);
    }

    public void LaboratoryLoad()
    {
        laboratoryBoxUnlock = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("LaboratoryBoxUnlock");
    }

    void Awake()
    {
        // Save and Load are registered on SaveMgr's delegates here, so SaveMgr triggers them and
        // this class never calls them itself. Subscribing in Awake puts the handlers in place
        // before any Start in the scene runs.
        Singleton<SaveMgr>.Instance.Save += Save;
        Singleton<SaveMgr>.Instance.Load += Load;
    }

    void Start()
    {
    }

    /// <summary>
    /// 상태를 저장합니다.
    /// </summary>
    public void Save()
    {
        
        // Each per-puzzle save only writes its own keys and none reads another's result, so the
        // room grouping has no effect on what is stored.
        WindowSave();
        LockerSave();
        SinkSave();
        ToiletSave();
        ToiletGhostSave();
        DialLockerSave();

        AngelSave();
        PianoSave();
        BoardSave();
        // MicroscopeSave runs here and again in the math-room group. Both calls write the same
        // field under the same key.
        MicroscopeSave();
        HandSave();
        ChalkLockerSave();
        BoxSave();
        BaldDollSave();

        RikoLockerSave();
        BookShelfSave();
        DeskDrawerSave();
        FriendshipPhotoSave();
        CloseUpDoorSave();
        MazeOfMemorySave();

        LadderGameSave();
        ToiletTileSave();
        RomanSave();
        ToiletTileQuizSave();
        MopTileSave();
        VendingMachineSave();

        ArtHidePicSave();
        ArtTopSave();
        ArtDifferencePicSave();
        ArtPuzzleSave();
        ArtNumLockSave();
        ArtBirthdaySave();
        ArtLayerSave();

        WhiteBoardSave();
        MicroscopeSave();
        HumanDummySave();
        ProjectorSave();

        WhoAmISave();
        CircleQuizUnlockSave();
        BeakerSave();
        LaboratorySave();
    }

    /// <summary>
    /// 상태를 불러옵니다.
    /// </summary>
    public void Load()
    {
        // Loads follow Save group by group. Most only assign fields, but BaldDollLoad,
        // CloseUpDoorLoad and ProjectorLoad also change scene objects, so their references must be
        // set before this runs.
        WindowLoad();
        LockerLoad();
        SinkLoad();
        ToiletLoad();
        ToiletGhostLoad();
        DialLockerLoad();

        AngelLoad();
        PianoLoad();
        BoardLoad();
        // MicroscopeLoad runs here and again below. Both calls read the same key into the same
        // field.
        MicroscopeLoad();
        HandLoad();
        ChalkLockerLoad();
        BoxLoad();
        BaldDollLoad();

        RikoLockerLoad();
        BookShelfLoad();
        DeskDrawerLoad();
        FriendshipPhotoLoad();
        // Must run after doorCloseUp is assigned, since it writes the door's islock from the
        // loaded flag.
        CloseUpDoorLoad();
        MazeOfMemoryLoad();

        LadderGameLoad();
        ToiletTileLoad();
        RomanLoad();
        ToiletTileQuizLoad();
        MopTileLoad();
        VendingMachineLoad();

        ArtHidePicLoad();
        ArtTopLoad();
        ArtDifferencePicLoad();
        ArtPuzzleLoad();
        ArtNumLockLoad();
        ArtBirthdayLoad();
        ArtLayerLoad();

        WhiteBoardLoad();
        MicroscopeLoad();
        HumanDummyLoad();
        // A saved unlock lights projectorLight and projectorObject here, so both must be assigned
        // even if the projector has not yet been unlocked in this session.
        ProjectorLoad();

        WhoAmILoad();
        CircleQuizUnlockLoad();
        BeakerLoad();
        LaboratoryLoad();
    }
}
