/*
 * Raises ButtonClickEvent with the clicked close-up inventory object so every subscribed puzzle
 * can react; with no subscribers the click is dropped.
 */
using UnityEngine;

public class CloseupInventory : Singleton<CloseupInventory> {
    public event System.Action<GameObj> ButtonClickEvent;
    public bool isCloseup;
    public void ButtonClick(GameObj gObj) {
        if(ButtonClickEvent != null) {
            ButtonClickEvent(gObj);
        }
    }
}
