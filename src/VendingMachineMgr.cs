/*
 * Holds the machine's columns: each Contents list is a queue whose first entry is the next to come
 * out. SetCurrentNum plays a click, shows the number and pops every column whose front number
 * matches, dispensing its item with a sound and raising GhostEvent or KeyEvent by the item's tag.
 * nameCardNum labels show each column's next number, or 0 once a column is empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class VendingMachineMgr : MonoBehaviour {
    public event System.Action KeyEvent;
    public event System.Action GhostEvent;

    public AudioSource buttonClickAudioSource;
    public AudioSource vendingMachineOutAudioSource;
    public int min;
    public int max;
    public int currentNum;
    public Text numText;
    public Contents[] ContentsGroup;
    public Text[] nameCardNum;
    public bool available;

    public void Pop(int num) {
        for(int i = 0; i < ContentsGroup.Count(); i++) {
            // Empty columns are skipped; a matching entry with no item is removed without sound or
            // event.
            if (ContentsGroup[i].contents.Count == 0) {
                continue;
            }
            else if (ContentsGroup[i].contents[0].number == num) {
                if (ContentsGroup[i].contents[0].item != null) {
                    vendingMachineOutAudioSource.Play();
                    if (ContentsGroup[i].contents[0].item.tag == "Ghost") {
                        if (GhostEvent != null) {
                            GhostEvent();
                        }
                    }
                    // Tags are tested separately, but a GameObject has one tag, so at most one of
                    // the two events fires per item.
                    if (ContentsGroup[i].contents[0].item.tag == "Key") {
                        if (KeyEvent != null) {
                            KeyEvent();
                        }
                    }
                    ContentsGroup[i].contents[0].item.SetActive(false);
                }
                ContentsGroup[i].contents.RemoveAt(0);
            }
            // All labels are rewritten once per column here, so nameCardNum needs at least as many
            // entries as ContentsGroup, matched by index.
            NameCardNumSet();
        }
    }
    void NameCardNumSet() {
        for(int i = 0; i < ContentsGroup.Count(); i++) {
            if(ContentsGroup[i].contents.Count() == 0) {
                nameCardNum[i].text = "0";
            }
            else {
                nameCardNum[i].text = ContentsGroup[i].contents[0].number.ToString();
            }
        }
    }

    void Awake() {
        // Fills the labels from inspector data before any button is pressed.
        NameCardNumSet();
    }

    public void SetCurrentNum(int num) {
        buttonClickAudioSource.Play();
        currentNum = num;
        numText.text = currentNum.ToString();
        Pop(currentNum);
    }
}

/// <summary>
/// One column of the machine; contents[0] is the next entry to dispense.
/// </summary>
[System.Serializable]
public class Contents {
    public List<Content> contents;
}

/// <summary>
/// number is the code that dispenses item, which may be null.
/// </summary>
[System.Serializable]
public class Content {
    public int number;
    public GameObject item;
}
