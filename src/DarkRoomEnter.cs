/*
 * On any 2D collision, waits one real-time second and then, only if darkRoomDoor is unlocked,
 * darkens the player, shows a localized line and saves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DarkRoomEnter : MonoBehaviour
{
    public DialogueMgr dialogueMgr;
    Dialogue dialogue;
    public Door darkRoomDoor;

    private void Awake() {
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("촛불이 꺼졌을 때"));
    }

    public void OnCollisionEnter2D(Collision2D coll) {
        StartCoroutine(RemoveCandle());
    }
    IEnumerator RemoveCandle() {
        // Realtime wait keeps running while timeScale is zero; the door lock is checked after this
        // delay, not at the moment of contact.
        yield return new WaitForSecondsRealtime(1);
        if (!darkRoomDoor.isLock) {
            Singleton<Player>.Instance.IsBright = false;
            dialogueMgr.StartDialogue(dialogue, false);
            Singleton<SaveMgr>.Instance.NonDialogueSave();
        }
    }
}
