/*
 * Runs an incoming-call scene loaded on top of another scene. The phone vibrates until the call is
 * accepted. Declining only shows a broken-screen image and sound. Accepting hides both buttons,
 * plays the voice clip and starts a timer that counts up. When the clip ends, it starts the
 * CloseUpSceneMgr movie, saves, and unloads this scene by the name in currentScene, turning the
 * player's AudioListener back on.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Call : MonoBehaviour
{
    public AudioClip voice;
    public Text timer;
    public Button declineButton;
    public Button acceptButton;
    private bool isBreak;

    public GameObject breakImage;

    public AudioSource breakAudioSource;
    public AudioSource callVoiceAudioSource;
    public AudioSource ringtoneAudioSource;

    public string currentScene;

    private bool callBtnClick;

    public int vibrateNum;

    private void Awake()
    {
        StartCoroutine(Vibrate());
    }

    public void BackOriginScene()
    {
        Singleton<Player>.Instance.GetComponent<AudioListener>().enabled = true;
        // Unloads by name, so currentScene must hold this call scene's name.
        SceneManager.UnloadSceneAsync(currentScene);
    }

    public void CallBtnClick()
    {
        StartCoroutine(Calling());
    }

    private IEnumerator Calling()
    {
        acceptButton.gameObject.SetActive(false);
        declineButton.gameObject.SetActive(false);
        ringtoneAudioSource.Stop();
        callVoiceAudioSource.Play();
        // Stopping the loop in Vibrate depends on callBtnClick being set here.
        Singleton<SaveMgr>.Instance.getCall = true;
        callBtnClick = true;
        StartCoroutine(CountTime());
        // A real-time wait keeps running even when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(voice.length);
        Singleton<CloseUpSceneMgr>.Instance.Movie();
        Singleton<SaveMgr>.Instance.NonDialogueSave();

        this.BackOriginScene();
    }

    public void DeclineBtnClick()
    {
        // Only the first decline press has an effect, and the button is also made
        // non-interactable.
        if (isBreak == false)
        {
            isBreak = true;
            breakImage.SetActive(true);
            breakAudioSource.Play();
            declineButton.interactable = false;
        }
    }

    private IEnumerator Vibrate()
    {
        // Vibrates every 0.8 real-time seconds until Calling sets callBtnClick.
        while (callBtnClick == false)
        {
            Handheld.Vibrate();
            yield return new WaitForSecondsRealtime(0.8f);
        }
    }

    private IEnumerator CountTime()
    {
        int min = 0;
        int sec = 0;
        string time = string.Empty;

        while (true)
        {
            yield return new WaitForSecondsRealtime(1f);
            sec++;
            // Seconds roll into minutes. At sec 59 the increment gives 60, so min goes up by one
            // and sec resets to 0, shown as 01:00.
            if (sec % 60 == 0)
            {
                min++;
                sec = 0;
            }

            // Minutes get one leading zero, so 3 min 7 sec reads 03:07.
            time = "0" + min.ToString() + ":";

            if(sec >= 10)
            {
                time += sec.ToString();
            }
            else
            {
                time += "0" + sec.ToString();
            }

            // At ten minutes the loop ends before writing, so the text stays at 09:59.
            if(min == 10)
            {
                break;
            }

            timer.text = time;
        }
    }
}
