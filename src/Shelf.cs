/*
 * Handles the laboratory shelf close-up. A click on ZoomInArea zooms in, a click on nothing zooms
 * out, and a click on the marker puts it in the bag. Start hides a marker already in the bag and
 * shows x_ray once the projector has been unlocked.
 */
using UnityEngine;

public class Shelf : MonoBehaviour
{
    public Camera cam;
    public Animator zoomInAnimator;
    public GameObject marker;
    public GameObject x_ray;

    void Start()
    {
        if (Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.marker))
        {
            marker.SetActive(false);
        }

        if (Singleton<CloseUpSceneMgr>.Instance.ProjectorUnlock)
        {
            x_ray.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Presses on UI are ignored here, so they neither zoom out nor pick anything up.
            if(Singleton<UIMgr>.Instance.UIisClick())
            {
                return;
            }

            GameObject clickObject = RayHelper.StartRay(cam);

            if (clickObject == null)
            {
                zoomInAnimator.SetBool("ZoomInOut", false);
                return;
            }

            else if (clickObject.name == "Marker")
            {
                marker.SetActive(false);

                // The bag check keeps a second click from adding the marker twice.
                if (!Singleton<Player>.Instance.bag.ExistItem(Singleton<CloseUpSceneMgr>.Instance.marker))
                {
                    Singleton<Player>.Instance.bag.AddItem(Singleton<CloseUpSceneMgr>.Instance.marker);
                }
            }

            else if(clickObject.name == "ZoomInArea")
            {
                zoomInAnimator.SetBool("ZoomInOut", true);
            }
        }
    }
}
