using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One button of a PressButtonMgr quiz. A click marks it and hands its number to the manager; a
/// marked button ignores clicks until the manager releases it.
/// </summary>
public class PressButton : MonoBehaviour, IPointerClickHandler
{
    public PressButtonMgr pressButtonMgr;
    public int btnNum;
    public bool isClick;
    public Image image;
    public Color clickColor = new Color(0.5f, 0.5f, 0.5f, 1f);

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!pressButtonMgr.available || isClick)
        {
            return;
        }
        isClick = true;
        image.color = clickColor;
        pressButtonMgr.Press(this);
    }
}
