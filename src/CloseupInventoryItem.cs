/*
 * Forwards a pointer click on this UI element to closeupInventory as its gameObj, and SetImage
 * shows that object's sprite on the attached Image.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class CloseupInventoryItem : MonoBehaviour, IPointerClickHandler
{
    public CloseupInventory closeupInventory;
    public GameObj gameObj;
    public void OnPointerClick(PointerEventData eventData) {
        closeupInventory.ButtonClick(gameObj);
    }

    public void SetImage() {
        GetComponent<Image>().sprite = gameObj.objImage;
    }
}
