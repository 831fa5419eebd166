/*
 * On every 2D collision, sets the light animator's IsOut flag from isOut and switches the player's
 * footstep sound to grass when outside and to ground when inside.
 */
using UnityEngine;

public class IsOut : MonoBehaviour
{
    public Animator lightAnimator;
    public bool isOut;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Light Animation Update
        lightAnimator.SetBool("IsOut", isOut);   

        if(isOut)
        {
            Player.Instance.audioKeyFoot = AudioKey.Foot_Grass;
        }
        else
        {
            Player.Instance.audioKeyFoot = AudioKey.Foot_Ground;
        }
    }
}
