/*
 * Checks a combination dial. Each press stores a digit in its slot, and the first time every slot
 * matches answer the dial stays unlocked and raises UnLockEvent once.
 */
using System;
using UnityEngine;

public class NumDial : MonoBehaviour
{
    public event Action UnLockEvent;

    public int[] answer;
    public int[] inputNums;

    public bool isUnlock;
    public bool Available;

    public void InputNum(int btnNum, int inputNum)
    {
        if (!isUnlock)
        {
            // btnNum must index inputNums, and inputNums must be at least as long as answer.
            // Example: with answer {3,1,4} and inputNums {3,1,0}, InputNum(2,4) makes every slot
            // match and unlocks.
            inputNums[btnNum] = inputNum;

            for (int i = 0; i < answer.Length; i++)
            {
                if (answer[i] != inputNums[i]) return;
            }

            isUnlock = true;
            UnLockEvent?.Invoke();
        }
    }
}
