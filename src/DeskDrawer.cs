/*
 * Shows a drawer with a hair and a button item that can be picked up. A BtnDialLock opens the
 * drawer through UnlockEvent. Start hides the pickups the bag already holds and reopens the drawer
 * if CloseUpSceneMgr.deskDrawerIsOpen is set. Update adds each picked-up object to the bag.
 */
using UnityEngine;

public class DeskDrawer : MonoBehaviour
{
    public Animator drawerAnimator;
    public Camera cam;
    public GameObject hair;
    public BtnDialLock btnDialLock;
    public GameObject item;

    private void Awake()
    {
        btnDialLock.UnlockEvent += Unlock;
    }

    private void OnDestroy()
    {
        btnDialLock.UnlockEvent -= Unlock;
    }

    private void Start()
    {
        // Pickups are tracked by checking the bag with ExistItem, not by scene flags.
        if (Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.deskDrawerHair))
        {
            hair.SetActive(false);
        }
        if (Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.deskDrawerLeftButton))
        {
            item.SetActive(false);
        }
        if (Singleton<CloseUpSceneMgr>.Instance.deskDrawerIsOpen)
        {
            drawerAnimator.SetTrigger("IsOpen");
        }
    }

    private void Update()
    {
        // There is no UIisClick check, and the objects are matched by their own name, not their
        // transform name.
        if (Input.GetMouseButtonDown(0))
        {
            GameObject gObj = RayHelper.StartRay(cam);
            if (gObj != null)
            {
                if (gObj.name == "Hair")
                {
                    hair.SetActive(false);
                    Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.deskDrawerHair);
                }
                if (gObj.name == "Item")
                {
                    Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.deskDrawerLeftButton);
                    item.SetActive(false);
                }
            }
        }
    }

    private void Unlock()
    {
        // The guard ignores repeated unlock events from the lock.
        if (!Singleton<CloseUpSceneMgr>.Instance.deskDrawerIsOpen)
        {
            drawerAnimator.SetTrigger("IsOpen");
            Singleton<CloseUpSceneMgr>.Instance.deskDrawerIsOpen = true;
        }
    }
}
