using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types sentences into the dialogue box one letter at a time, then closes it after
/// dialogueWaitTime.
/// </summary>
public class DialogueMgr : MonoBehaviour {

    public float dialogueWaitTime;
    public float textSpeed;
    public Animator openCloseAnim;
    public Text nameText;
    public Text DialogueText;
    private string sentence;
    IEnumerator IEsentenceAnim;
    private Queue<string> sentences;
    bool isRun = false;
    bool isArrayRun = false;

    private void Awake() {
        sentences = new Queue<string>();
    }

    public void StartDialogue(Dialogue dialogue, bool closeup = false) {
        //대화창에 변경할 내용의 UI를 넣어주고 애니메이션 발동시키고 타이핑 효과 
        openCloseAnim.SetBool("IsOpen", true);

        nameText.text = dialogue.name;

        sentence = dialogue.sentence;
        // A close-up line does not stop running coroutines; while one is already running (isRun)
        // the new line is dropped, so repeated clicks do not restart it.
        if (closeup) {
            StartCoroutine(SentenceAnimCloseup(sentence));
        }
        else {
            // A normal line cuts off whatever is typing, including a queued array, and starts
            // over.
            StopAllCoroutines();
            isRun = false;
            StartCoroutine(SentenceAnim(sentence));
        }
    }

    public void EndDialogue() {
        // Stopping every coroutine here also stops a close-up line or an array, so isRun and
        // isArrayRun are cleared with it.
        StopAllCoroutines();
        isRun = false;
        isArrayRun = false;
        nameText.text = string.Empty;
        DialogueText.text = string.Empty;
        openCloseAnim.SetBool("IsOpen", false);
    }
    IEnumerator SentenceAnim(string sentence) {
        yield return new WaitForSeconds(0.25f);
        // 대화 텍스트를 비워줌
        DialogueText.text = string.Empty;
        // 내보낼 문장을 foreach로 문자하나씩 잘라 한글자씩 대화창에 나오게함
        foreach (char letter in sentence.ToCharArray()) {
            DialogueText.text += letter;
            yield return new WaitForSeconds(textSpeed);
        }
        yield return new WaitForSeconds(dialogueWaitTime);
        EndDialogue();
    }

    IEnumerator SentenceAnimCloseup(string sentence) {
        if(!isRun) {
            isRun = true;
            // Realtime waits keep typing going while the game is paused in close-up.
            yield return new WaitForSecondsRealtime(0.25f);
            // 대화 텍스트를 비워줌
            DialogueText.text = string.Empty;
            // 내보낼 문장을 foreach로 문자하나씩 잘라 한글자씩 대화창에 나오게함
            foreach (char letter in sentence.ToCharArray()) {
                DialogueText.text += letter;
                yield return new WaitForSecondsRealtime(textSpeed);
            }
            yield return new WaitForSecondsRealtime(dialogueWaitTime);
            EndDialogue();
            isRun = false;
        }
    }

    /// <summary>
    /// Empty queue closes the box and clears isArrayRun so that a new array can be started.
    /// </summary>
    public void DisplayNextSentence() {
        if(sentences.Count == 0) {
            StopAllCoroutines();
            EndDialogue();
            isArrayRun = false;
            return;
        }

        string sentence = sentences.Dequeue();
        openCloseAnim.SetBool("IsOpen", true);
        StartCoroutine(SentenceArrayAnim(sentence));
    }

    public void StartDialogueArray(Dialogue[] dialogues) {
        // Ignored while an array is still playing, so a second trigger cannot interleave with it.
        if(!isArrayRun) {
            sentences.Clear();
            for (int i = 0; i < dialogues.Length; i++) {
                sentences.Enqueue(dialogues[i].sentence);
            }
            DisplayNextSentence();
        }
    }

    IEnumerator SentenceArrayAnim(string sentence) {
        // Set at the start of each sentence so the array stays locked until the queue runs out.
        isArrayRun = true;
        yield return new WaitForSeconds(0.25f);
        // 대화 텍스트를 비워줌
        DialogueText.text = string.Empty;
        // 내보낼 문장을 foreach로 문자하나씩 잘라 한글자씩 대화창에 나오게함
        foreach (char letter in sentence.ToCharArray()) {
            DialogueText.text += letter;
            yield return new WaitForSeconds(textSpeed);
        }
        yield return new WaitForSeconds(dialogueWaitTime);
        //문장이 출력이 끝난 후 다음 문장이 있는지 체크
        DisplayNextSentence();
    }
}
