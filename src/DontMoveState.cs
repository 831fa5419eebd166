/*
 * Each frame, makes this collider a trigger, which blocks nothing, while the player is stopped,
 * and makes it solid again otherwise.
 */
using UnityEngine;

public class DontMoveState : MonoBehaviour
{
    Collider2D coll;

    private void Awake()
    {
        coll = GetComponent<Collider2D>();
    }

    private void Update()
    {
        if (Player.Instance.PlayerIsStop())
        {
            coll.isTrigger = true;
        }
        else
        {
            coll.isTrigger = false;
        }
    }
}
