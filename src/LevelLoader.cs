/*
 * Loads a scene by build index asynchronously and logs its progress each frame until the load is
 * done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
    public void LoadLevel(int sceneIndex)
    {
        StartCoroutine(LoadAsynchronously(sceneIndex));
    }

    IEnumerator LoadAsynchronously (int sceneIndex)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneIndex);

        while(!operation.isDone)
        {
            // Unity's load progress holds at 0.9 until activation, so dividing by 0.9 maps it to 0
            // to 1; for example, 0.45 logs 0.5.
            float progress = Mathf.Clamp01(operation.progress / .9f);
            Debug.Log(progress);
            yield return null;
        }
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
