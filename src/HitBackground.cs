/*
 * Reacts to the player being hit. Hit lowers the caller's life counter through its ref parameter
 * and then either loads a ghost scene or plays the hit sound and animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HitBackground : MonoBehaviour
{
    AudioSource hitAudioSource;
    Animator hitAnimator;

    private void Awake()
    {
        hitAnimator = GetComponent<Animator>();
        hitAudioSource = GetComponent<AudioSource>();        
    }

    public void Hit(ref int life)
    {
        life--;

        // At zero or below, the death scene is loaded and no animation runs; a life of 1 becomes 0
        // here.
        if(life <= 0)
        {            
            SceneManager.LoadScene(GhostSceneNameGenerator.Instance.GetGhostSceneName());                       
        }
        else
        {
            StartCoroutine(HitAnim());
        }

    }

    public IEnumerator HitAnim()
    {
        if (!hitAudioSource.isPlaying)
        {
            hitAudioSource.Play();
        }

        // If Hit is already true, it is cleared for one frame and then set again, so the animator
        // sees a fresh change.
        if (hitAnimator.GetBool("Hit"))
        {            
            hitAnimator.SetBool("Hit", false);

            yield return null;

            hitAnimator.SetBool("Hit", true);
        }
        else
        {
            hitAnimator.SetBool("Hit", true);
        }
    }
}
