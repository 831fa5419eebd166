/*
 * Each click steps one button of a RotationLock through rotationValue and reports the new value
 * under its buttonNum.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RotationButton : MonoBehaviour, IPointerClickHandler
{
    public RotationLock rotationLock;
    public int buttonNum;
    private int currentNum;
    public Text text;
    public string[] rotationValue;


    public void OnPointerClick(PointerEventData eventData)
    {
        if(rotationLock.available)
        {
            // The counter is incremented before use, so with four values successive clicks show
            // entries 1, 2, 3, 0, 1.
            currentNum++;
            text.text = rotationValue[currentNum % rotationValue.Length];
            rotationLock.InputValue(buttonNum, rotationValue[currentNum % rotationValue.Length]);
        }
    }
}
