/*
 * Runs the opening scene. Three localized lines play at start. Clicking the object named Diary
 * plays a pickup sound, hides the diary, starts three more lines and loads Main after delay
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Intro : MonoBehaviour
{
    public AudioSource getAudioSource;
    public Camera cam;
    public GameObject diary;
    public DialogueMgr dialogueMgr;
    Dialogue[] dialogues;
    Dialogue[] dialogues2;

    public float delay;

    private void Awake()
    {
        // Built in Awake so the localized text is ready before Start passes the first array to the
        // dialogue manager.
        dialogues = new Dialogue[]{ new Dialogue(string.Empty,MultiLanguageSupporter.Instance.GetText("인트로,눈 뜨면서")),
                                    new Dialogue(string.Empty,MultiLanguageSupporter.Instance.GetText("인트로,눈 뜨면서2")),
                                    new Dialogue(string.Empty,MultiLanguageSupporter.Instance.GetText("인트로,눈 뜨면서3"))
        };

        dialogues2 = new Dialogue[]{ new Dialogue(string.Empty,MultiLanguageSupporter.Instance.GetText("인트로,책을 주우면서")),
                                     new Dialogue(string.Empty,MultiLanguageSupporter.Instance.GetText("인트로,책을 주우면서2")),
                                     new Dialogue(string.Empty,MultiLanguageSupporter.Instance.GetText("인트로,책을 주우면서3"))
        };
    }

    private void Start()
    {
        dialogueMgr.StartDialogueArray(dialogues);
    }

    private void Update()
    {
        if(Input.GetMouseButtonDown(0)) 
        { 
            // Returns the object under the mouse, or null when the click hits no collider.
            GameObject gameObject = RayHelper.StartRay(cam);

            if(gameObject == null)
            {
                return;
            }

            if (gameObject.name == "Diary")
            {
                getAudioSource.Play();
                diary.SetActive(false);                
                dialogueMgr.StartDialogueArray(dialogues2);

                StartCoroutine(GoMainScene());
               
            }
        }
    }

    IEnumerator GoMainScene()
    {
        // This is a scaled wait, so the scene change stalls while timeScale is 0.
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene("Main");
    }
}
