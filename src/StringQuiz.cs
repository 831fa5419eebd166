using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Word quiz on an InputField. Every frame the typed text is trimmed and upper-cased, as Hand does,
/// and UnlockEvent fires while it equals the answer; the listeners guard against the repeats.
/// </summary>
public class StringQuiz : MonoBehaviour
{
    public InputField inputField;
    public string answer;

    public event Action UnlockEvent;

    private void Update()
    {
        Solve();
    }

    private void Solve()
    {
        string inputString = inputField.text ?? string.Empty;
        inputString = inputString.Trim().ToUpper();

        // The answer gets the same treatment, so one typed in lower case in the inspector still
        // matches.
        if (!string.IsNullOrEmpty(answer) && string.Equals(inputString, answer.Trim().ToUpper()))
        {
            UnlockEvent?.Invoke();
        }
    }
}
