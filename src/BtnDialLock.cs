/*
 * Checks a lock made of several number buttons. Each BtnClick stores and shows one button's value
 * and then compares all of inputBtnNum with answer. UnlockEvent fires on every click after which
 * they all match, so listeners guard against repeats with their own flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnDialLock : MonoBehaviour
{
    public bool available = false;
    public AudioSource btnClickAudioSource;
    public int[] answer;
    public int[] inputBtnNum;
    public Text[] numText;

    public event System.Action UnlockEvent;

    public void BtnClick(int btnNum, int inputNum)
    {
        btnClickAudioSource.Play();
        inputBtnNum[btnNum] = inputNum;
        numText[btnNum].text = inputNum.ToString();
        for (int i = 0; i < answer.Length; i++)
        {
            if (answer[i] != inputBtnNum[i])
            {
                return;
            }
        }
        // A null-conditional invoke, so it is harmless when nothing has subscribed.
        UnlockEvent?.Invoke();
    }
}
