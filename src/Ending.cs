/*
 * Shows the localized ending letter, then after waitTime plays the ending line as a close-up
 * dialogue, waits out the rest of animationClip's length, loads the loading scene and resets the
 * save.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Ending : MonoBehaviour {
    public Text letter;
    public DialogueMgr dialogueMgr;
    Dialogue dialogue;
    public float waitTime;
    public AnimationClip animationClip;
    float delayTime;
    void Awake() {
        dialogue = new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("엔딩,대화"));
        letter.text = Singleton<MultiLanguageSupporter>.Instance.GetText("엔딩,편지");
    }

    IEnumerator Start() {
        yield return null;
        delayTime = animationClip.length;
        yield return new WaitForSeconds(waitTime);
        dialogueMgr.StartDialogue(dialogue, true);
        // Both waits add up to the clip length: a 10 s clip with waitTime 3 waits 3 s, then 7 s.
        // If waitTime exceeds the length, this wait is negative and ends at once.
        yield return new WaitForSeconds(delayTime - waitTime);
        SceneManager.LoadScene("loading");
        Singleton<SaveMgr>.Instance.Init();
    }
}
