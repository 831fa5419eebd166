/*
 * After a 3 s real-time delay, sets followGhostAnimator's speed every 0.2 s from the x distance
 * between the ghost and target, and stops once the ghost sprite's alpha drops to 0.1 or below.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FollowGhost : MonoBehaviour
{
    public Transform target;
    public SpriteRenderer ghostSpriteRenderer;
    public Animator followGhostAnimator;
    public float minDis;
    public float maxDis;
    public float slow;
    public float fast;

    float distance;

    private void OnEnable() {
        StartCoroutine(MoveCtrl());
    }
    IEnumerator MoveCtrl() {
        yield return new WaitForSecondsRealtime(3f);
        while(ghostSpriteRenderer.color.a > 0.1f) {
            yield return new WaitForSecondsRealtime(0.2f);
            // Positive distance means the ghost is right of target. With minDis 2 and maxDis 5: 1
            // gives slow, 6 gives fast, -1 gives 2 because the negative check runs last and wins;
            // from 2 to 5 the speed stays as it was.
            distance = transform.position.x - target.position.x;

            if (distance < minDis) {
                followGhostAnimator.speed = slow;
            }
            if (distance > maxDis) {
                followGhostAnimator.speed = fast;
            }
            if(distance < 0) {
                followGhostAnimator.speed = 2;
            }
        }
        //감지 거리에 따라 따라다니는 속도가 바뀜
    }
}
