using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes, and holding the main scene while an additive close-up is open.
/// </summary>
public class SceneMgr : Singleton<SceneMgr>
{
    public void ChangeScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public void MainSceneOpen()
    {
        SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// false holds the main scene for an additive close-up (time stopped, the player's listener
    /// off, save button hidden); true puts it back in play.
    /// </summary>
    public void AdditiveSceneInit(bool init = true)
    {
        Time.timeScale = init ? 1 : 0;
        Singleton<Player>.Instance.GetComponent<AudioListener>().enabled = init;
        Singleton<UIMgr>.Instance.saveButton.SetActive(init);
    }
}
