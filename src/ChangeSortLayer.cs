/*
 * Sets the parent's SpriteRenderer sortingOrder to order when any collider touches or enters this
 * object, with no tag filter.
 */
using UnityEngine;

public class ChangeSortLayer : MonoBehaviour {

    public int order;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        transform.parent.GetComponent<SpriteRenderer>().sortingOrder = order;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        transform.parent.GetComponent<SpriteRenderer>().sortingOrder = order;
    }
}
