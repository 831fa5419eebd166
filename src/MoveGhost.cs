/*
 * A ghost that ends the run when it touches the object named Player, loading sceneName, or
 * NoneGhost when the Talisman flag is saved. Any collider leaving its trigger starts the localized
 * ghost dialogue.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;

public class MoveGhost : MonoBehaviour
{
    public string sceneName;
    private Dialogue dialogue;
    public DialogueMgr dialogueMgr;

    private void Awake()
    {
        dialogue = new Dialogue(string.Empty, MultiLanguageSupporter.Instance.GetText("귀신 닿았을 때"));
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.name == "Player" && ObscuredPrefs.GetBool("Talisman") == false)
        {            
            SceneManager.LoadScene(sceneName);
        }
        else if (collision.transform.name == "Player" && ObscuredPrefs.GetBool("Talisman") == true)
        {
            SceneManager.LoadScene("NoneGhost");
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        dialogueMgr.StartDialogue(dialogue ,false);
    }

}
