/*
 * Loops through the alphabets array, showing one entry while the speak animation runs for the
 * clip's length, then clearing the text. The counter is taken modulo the array length, so three
 * entries show indexes 0, 1, 2, 0 and so on. An empty array makes the modulo throw.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class SpeakAlphabet : MonoBehaviour
{
    public AnimationClip speakAnimationClip;
    public Text alphabetText;

    public string[] alphabets;

    public Animator speakAnimator;

    private void Start()
    {
        StartCoroutine(Speak());
    }

    private IEnumerator Speak()
    {
        int cnt = 0;
        while (true)
        {
            yield return new WaitForEndOfFrame();
            alphabetText.text = alphabets[cnt % alphabets.Length];
            cnt++;
            speakAnimator.SetBool("Speak", true);
            // Waits in real time, so the pace holds even while time is paused.
            yield return new WaitForSecondsRealtime(speakAnimationClip.length);
            speakAnimator.SetBool("Speak", false);
            alphabetText.text = string.Empty;
        }
    }
}
