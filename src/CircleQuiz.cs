/*
 * Handles a close-up where a rotation lock opens a drawer holding the pill. Clicking the pill
 * hides it and puts it in the bag. The unlock flag on CloseUpSceneMgr and the bag's contents
 * restore the drawer and the pill on later loads.
 */
using UnityEngine;

public class CircleQuiz : MonoBehaviour
{
    public Camera cam;
    public RotationLock rotLock;
    public Animator drawerAnimator;
    public GameObject item;

    private void Awake()
    {
        // 이벤트 등록
        rotLock.UnlockEvent += Unlock;
    }
    private void OnDestroy()
    {
        // 이벤트 제거
        rotLock.UnlockEvent -= Unlock;
    }

    private void Start()
    {
        // The pill stays hidden once taken, also after it has been used.
        if(Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.pill))
        {
            item.SetActive(false);
        }
        if(Singleton<CloseUpSceneMgr>.Instance.circleQuizUnlock==true)
        {
            drawerAnimator.SetTrigger("Open");
        }
    }

    private void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            GameObject rayObj = RayHelper.StartRay(cam);
            if(rayObj == null)
            {
                return;
            }
            // Only an object named Item counts, and it is hidden before the pill is added.
            if(rayObj.name == "Item")
            {
                item.SetActive(false);
                Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.pill, true);
            }
        }
    }

    private void Unlock()
    {
        drawerAnimator.SetTrigger("Open");
        Singleton<CloseUpSceneMgr>.Instance.circleQuizUnlock = true;
    }
}
