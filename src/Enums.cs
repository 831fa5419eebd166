// 맵 이름 (GameObj 저장 key의 앞부분)
public enum MapName
{
    Art, ClassRoom_1_3, Laboratory, RestRoom
}

// 아이템 종류 (근접 화면에서 사용한 아이템 확인용)
public enum GameObjectName
{
    BoxButton, BoxPart, Brush, Chalk, Coin, Dial, EmptyBucket, Eye, FillBucket, Hair, Hammer,
    HeadDollPaper, LeftButton, Lens, Marker, MicroscopeButton, Mop, NameCard,
    PieceOfDifferencePicture, Pill, RightButton, ScrewDriver, Spoide, Spray, Stick, ToiletTile1,
    ToiletTile2, UpButton, pieceOfLadderGame
}

// AudioMgr의 AudioSource 묶음 이름
public enum AudioName
{
    Effect, Object
}

// 태그 이름
public enum TagName
{
    Player
}

// 언어
public enum Country
{
    Korean, English
}
