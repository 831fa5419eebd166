/*
 * Serializable pair of speaker name and sentence, editable in the inspector with a 3-to-10-line
 * text area.
 */
using UnityEngine;

[System.Serializable]
public class Dialogue  {
    public string name;
    [TextArea(3, 10)]
    public string sentence;
    public Dialogue(string name, string sentence) {
        this.name = name;
        this.sentence = sentence;
    }
}
