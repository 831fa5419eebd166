/*
 * Adds buttonNum to vendingMachineMgr.currentNum and applies the sum, only while the machine is
 * available and the sum stays within min and max inclusive.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class VendingMachineButton : MonoBehaviour, IPointerClickHandler
{
    public VendingMachineMgr vendingMachineMgr;
    public int buttonNum;  
    
    public void OnPointerClick(PointerEventData eventData) {
        if(vendingMachineMgr.available) {
            int nextNum = vendingMachineMgr.currentNum + buttonNum;

            // With current 5, button -3 and min 0, nextNum is 2 and is applied; with button -6 it
            // would be -1 and the press is ignored.
            if (nextNum > vendingMachineMgr.max || nextNum < vendingMachineMgr.min) {
                return;
            }
            else {
                vendingMachineMgr.SetCurrentNum(nextNum);
            }
        }
    }
}
