/*
 * Opens its inspector-set dialogue through the UIMgr singleton whenever TriggerDialogue is called.
 */
using UnityEngine;

public class DialogueTrigger : MonoBehaviour
{
    public Dialogue dialogue;
    public void TriggerDialogue() {
        Singleton<UIMgr>.Instance.OpenDialogue(dialogue);
    } 
}
