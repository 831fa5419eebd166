/*
 * Loads sceneName when the player touches it, matched by object name on collision and by tag on
 * trigger entry.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndingScene : MonoBehaviour
{
    public string sceneName;
    private void OnCollisionEnter2D(Collision2D collision) {
        if(collision.transform.name == "Player") {
            SceneManager.LoadScene(sceneName);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.tag == "Player") {
            SceneManager.LoadScene(sceneName);
        }
    }
}
