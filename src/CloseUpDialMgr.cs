/*
 * Collects the angle of each dial in inputNum, indexed by dialNum, and raises UnlockEvent when
 * every answer entry matches. It checks after each turn, so it can fire again on later matching
 * turns.
 */
using UnityEngine;

public class CloseUpDialMgr : MonoBehaviour
{
    public AudioSource dialAudioSource;
    public int[] answer;
    public int[] inputNum;

    public event System.Action UnlockEvent;

    public void Unlock(int dialNum, int inputNum)
    {
        dialAudioSource.Play();
        this.inputNum[dialNum] = inputNum;
        for (int i = 0; i < answer.Length; i++)
        {
            if (this.inputNum[i] != answer[i])
            {
                return;
            }
        }
        // Invoked directly, without a null check.
        UnlockEvent();
    }
}
