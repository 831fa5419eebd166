/*
 * One number button of a BtnDialLock. Each click, if the lock is available, steps currentNum up
 * and wraps it past max back to min. For example, with min 0 and max 9, 9 becomes 0. It then
 * passes the value to the lock under btnNum.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BtnNum : MonoBehaviour, IPointerClickHandler
{
    public BtnDialLock btnDialLock;
    public int btnNum;
    public int currentNum;
    public int min;
    public int max;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!btnDialLock.available)
        {
            return;
        }
        currentNum++;
        if (currentNum > max)
        {
            currentNum = min;
        }
        btnDialLock.BtnClick(btnNum, currentNum);
    }
}
