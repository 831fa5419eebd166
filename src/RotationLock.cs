/*
 * Stores one string per button and raises UnlockEvent whenever a new input leaves every entry
 * equal to the matching entry of answer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RotationLock : MonoBehaviour
{
    public AudioSource buttonClickAudioSource;
    public bool available;
    public string[] answer;
    public string[] inputValues;

    public event Action UnlockEvent;

    public void InputValue(int buttonNum, string value)
    {
        buttonClickAudioSource.Play();
        inputValues[buttonNum] = value;
        Unlock();
    }

    public void Unlock()
    {
        // inputValues needs at least answer.Length entries. Any extra entries are never compared.
        for (int i = 0; i < answer.Length; i++)
        {
            if (answer[i] != inputValues[i])
            {
                return;
            }
        }
        if(UnlockEvent != null)
        {
            UnlockEvent();
        }
    }
}
