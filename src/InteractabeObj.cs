/*
 * Plays the default clip on contact when an audio source is present; exit handling is left to the
 * base class.
 */
using UnityEngine;

public class InteractabeObj : GameObj
{
    public override void CollisionEnter()
    {
        if(audioSource != null)
        {
            audioSource.clip = DefaultClip;
            audioSource.Play();
        }
           
    }

    public override void CollisionExit()
    {
        base.CollisionExit();
    }
}
