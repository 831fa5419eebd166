/*
 * While enabled, reads the device accelerometer once per real-time second and, when its magnitude
 * exceeds thresholdValue, shows one of five localized lines chosen at random.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DetectShake : MonoBehaviour
{
    public float thresholdValue;
    public DialogueMgr dialogueMgr;
    [SerializeField] Dialogue[] dialogue;

    private void Awake() {
        // Overwrites any inspector values in dialogue with five localized lines built here.
        dialogue = new Dialogue[] {
            new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("손떨릴 때")),
            new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("손떨릴 때2")),
            new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("손떨릴 때3")),
            new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("손떨릴 때4")),
            new Dialogue(string.Empty, Singleton<MultiLanguageSupporter>.Instance.GetText("손떨릴 때5")),
        };
    }
    void OnEnable() {
        StartCoroutine(DetectShakeFunc());
    }

    IEnumerator DetectShakeFunc() {
        while (true) {
            // 1초마다 검출
            yield return new WaitForSecondsRealtime(1f);
            // Unity reports acceleration in g, so a resting device reads about 1; thresholdValue
            // must be above that to ignore a still device.
            if (Input.acceleration.magnitude > thresholdValue) {
                // Integer Random.Range excludes its maximum, so with five lines the index is 0 to
                // 4.
                dialogueMgr.StartDialogue(dialogue[Random.Range(0, dialogue.Length)], false);
            }
        }
    }
}
