/*
 * Shows a drawer behind the friendship photo that opens through a BtnDialLock and holds a button
 * item. Awake subscribes Unlock and restores the opened drawer and the hidden button from
 * CloseUpSceneMgr.friendshipPhotoIsUnlock and the bag. Clicking "Item" moves firendshipRightButton
 * into the bag.
 */
using UnityEngine;

public class FriendshipPhoto : MonoBehaviour
{
    public Camera cam;
    public GameObject button;
    public BtnDialLock btnDialLock;
    public Animator drawerAnimator;

    private void Awake()
    {
        btnDialLock.UnlockEvent += Unlock;
        if (Singleton<CloseUpSceneMgr>.Instance.friendshipPhotoIsUnlock)
        {
            drawerAnimator.SetTrigger("IsOpen");
        }
        if (Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.firendshipRightButton))
        {
            button.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        btnDialLock.UnlockEvent -= Unlock;
    }

    private void Unlock()
    {
        // Stores the flag and opens the drawer only on the first matching unlock event.
        if (!Singleton<CloseUpSceneMgr>.Instance.friendshipPhotoIsUnlock)
        {
            Singleton<CloseUpSceneMgr>.Instance.friendshipPhotoIsUnlock = true;
            drawerAnimator.SetTrigger("IsOpen");
        }
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            GameObject gObj = RayHelper.StartRay(cam);
            if (gObj == null)
            {
                return;
            }

            // Clicking "Item" hides it and adds it to the bag, with no UI-click check.
            if (gObj.transform.name == "Item")
            {
                button.SetActive(false);
                Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.firendshipRightButton);
            }
        }
    }
}
