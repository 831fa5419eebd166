/*
 * Shows the localized alphabet-frame description in a dialogue on every mouse click, unless the
 * click landed on UI.
 */
using UnityEngine;

public class Alphabet : MonoBehaviour
{
    public DialogueMgr dialogueMgr;
    private Dialogue dialogue;

    private void Awake()
    {
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("실험실,알파벳 액자"));
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if(Singleton<UIMgr>.Instance.UIisClick()) { return; }
            dialogueMgr.StartDialogue(dialogue, true);
        }
    }
}
