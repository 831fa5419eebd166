using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Button-order quiz. Each PressButton hands in its number once; when as many presses as the
/// answer holds are in, they are compared in order with the answer.
/// </summary>
public class PressButtonMgr : MonoBehaviour
{
    /// <summary>
    /// LadderGame sets this in Awake; ToiletTileQuiz never does, so it starts out true.
    /// </summary>
    public bool available = true;
    public int[] answer;

    private List<PressButton> clickedButtons = new List<PressButton>();

    public event Action UnlockEvent;
    public event Action WrongAnswerEvent;

    public void Press(PressButton pressButton)
    {
        clickedButtons.Add(pressButton);
        if (clickedButtons.Count < answer.Length)
        {
            return;
        }

        for (int i = 0; i < answer.Length; i++)
        {
            if (clickedButtons[i].btnNum != answer[i])
            {
                // Cleared before the event, so the puzzle can be tried again even when nobody
                // listens (LadderGame does not).
                InitClickedButton();
                WrongAnswerEvent?.Invoke();
                return;
            }
        }

        // Solved: the buttons stop reacting and stay marked.
        available = false;
        UnlockEvent?.Invoke();
    }

    /// <summary>
    /// Forgets the presses and releases the pressed buttons.
    /// </summary>
    public void InitClickedButton()
    {
        for (int i = 0; i < clickedButtons.Count; i++)
        {
            clickedButtons[i].isClick = false;
            clickedButtons[i].image.color = Color.white;
        }
        clickedButtons.Clear();
    }
}
