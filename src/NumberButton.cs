/*
 * One digit wheel of a number dial. Up and down clicks step currentNum within min..max with
 * wraparound, display it, and pass it to NumDial under this wheel's btnNum. Holding the mouse
 * repeats a step: ButtonPress waits 0.5 seconds, then fires every 0.05 seconds while the button
 * stays down. ButtonEnd stops the repeat.
 */
using System;
using System.Collections;
using UnityEngine;

public class NumberButton : MonoBehaviour
{
    public int btnNum;
    public NumDial numDial;
    public AudioSource buttonClickAudioSource;

    public UnityEngine.UI.Text numText;

    public int min;
    public int max;

    [SerializeField]
    private int currentNum;
    public int CurrentNum => currentNum;

    public void UpButtonPress()
    {
        StartCoroutine(ButtonPress(UpButtonClick));
    }

    public void DownButtonPress()
    {
        StartCoroutine(ButtonPress(DownButtonClick));
    }


    public void ButtonEnd()
    {
        StopAllCoroutines();
    }

    public void UpButtonClick()
    {
        // Nothing changes while the dial is unavailable, so held presses also do nothing.
        if (numDial.Available == false) { return; }
        buttonClickAudioSource.Play();
        // With min 0 and max 9, stepping up from 9 wraps to 0; DownButtonClick does the reverse, 0
        // to 9.
        currentNum++;
        if(currentNum > max)
        {
            currentNum = min;
        }
        numText.text = currentNum.ToString();
        numDial.InputNum(btnNum, currentNum);
    }
    public void DownButtonClick()
    {
        if (numDial.Available == false) { return; }
        buttonClickAudioSource.Play();
        currentNum--;
        if (currentNum < min)
        {
            currentNum = max;
        }
        numText.text = currentNum.ToString();
        numDial.InputNum(btnNum, currentNum);
    }

    private IEnumerator ButtonPress(Action act)
    {
        yield return new WaitForSecondsRealtime(0.5f);
        // The repeat ends when the mouse is released or ButtonEnd stops the coroutine.
        while (Input.GetMouseButton(0))
        {
            act();
            yield return new WaitForSecondsRealtime(0.05f);
        }
    }
}
