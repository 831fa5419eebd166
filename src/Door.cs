/*
 * A locked object that, once unlocked, moves the player to another area. On contact it shows the
 * open sprite, fades the top panel and freezes game time for half a real second. It then restores
 * the closed sprite, swaps the camera limits and places the player at the point from mapInfo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// lockable에서 이미지와 이동 위치만 다름.
public class Door : LockableObj
{
    public bool useImage;
    public SpriteRenderer doorSpriteRenderer;
    public Sprite openDoorImage;
    public Sprite closeDoorImage;
    
    private CameraMove cameraMove;    
    private Transform player;
    public MapInfo mapInfo;

    public override void Awake()
    {
        base.Awake();
        // Replaces any unlockDialogue set in the inspector with the localized locked-door text.
        unlockDialogue = new Dialogue(string.Empty, MultiLanguageSupporter.Instance.GetText("문 잠겼을 때"));
        player = Player.Instance.transform;
        cameraMove = CameraMove.Instance;
    }

    public override void CollisionEnter()
    {
        // The base call may unlock the door on this same contact, so isLock is checked only
        // afterwards.
        base.CollisionEnter();

        if(isLock == false)
        {
            StartCoroutine(Enter());
        }
    }

    IEnumerator Enter()
    {            
        if (useImage)
        {
            doorSpriteRenderer.sprite = openDoorImage;
        }

        UIMgr.Instance.TopPanelFadeInOut();

        Time.timeScale = 0;

        // A realtime wait is needed here, because a scaled wait would never finish while timeScale
        // is 0.
        yield return new WaitForSecondsRealtime(0.5f);

        Time.timeScale = 1;
        
        if(useImage)
        {
            doorSpriteRenderer.sprite = closeDoorImage;
        }                       
        cameraMove.SetLimitPoints(mapInfo.limitPoints);        
        player.transform.position = mapInfo.playerPoint.position;
    }
}

[System.Serializable]
public class MapInfo
{    
    public Transform playerPoint;
    public Transform[] limitPoints;
}
