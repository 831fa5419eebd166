/*
 * Replaces the Text's content in Awake with the localized string for id.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeText : MonoBehaviour {

    public Text text;
    public string id;

    void Awake()
    {
        text.text = MultiLanguageSupporter.Instance.GetText(id);
    }
}
