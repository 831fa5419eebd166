/*
 * Loads a scene when the player touches this object, either by solid collision or by entering its
 * trigger. With the Talisman flag saved as true it loads NoneGhost; otherwise it loads the scene
 * named in sceneName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class CollisionSceneChange : MonoBehaviour
{
    public string sceneName;
    
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // The collision path identifies the player by object name, while the trigger path below
        // uses the tag.
        if (collision.transform.name == "Player" && ObscuredPrefs.GetBool("Talisman") == false)
        {            
            SceneManager.LoadScene(sceneName);            
        }

        else if(collision.transform.name == "Player" && ObscuredPrefs.GetBool("Talisman") == true)
        {
            SceneManager.LoadScene("NoneGhost");
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player" && ObscuredPrefs.GetBool("Talisman") == false)
        {
            SceneManager.LoadScene(sceneName);
        }
        else if(collision.tag == "Player" && ObscuredPrefs.GetBool("Talisman") == true)
        {
            SceneManager.LoadScene("NoneGhost");
        }
    }
}
