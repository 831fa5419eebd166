/*
 * One rotatable dial. Each press turns the arrow clockwise by rot degrees and adds rot to
 * currentAngle, which resets to 0 at 360 or more. For example, with rot 90 the values go 90, 180,
 * 270, 0. The angle is then passed to CloseUpDialMgr under dialNum.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CloseUpDial : MonoBehaviour, IPointerDownHandler
{
    public CloseUpDialMgr closeUpDialMgr;
    public GameObject arrow;
    public int dialNum;
    public int rot;
    public int currentAngle;

    public void OnPointerDown(PointerEventData eventData)
    {
        arrow.transform.Rotate(new Vector3(0f, 0f, -rot));
        currentAngle += rot;
        if (currentAngle >= 360)
        {
            currentAngle = 0;
        }
        closeUpDialMgr.Unlock(dialNum, currentAngle);
    }
}
