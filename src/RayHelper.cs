/*
 * Returns the object whose 2D collider lies under the mouse, or null if there is none.
 */
using UnityEngine;

public static class RayHelper
{
    public static GameObject StartRay(Camera cam)
    {        
        Vector2 mousePos = cam.ScreenToWorldPoint(Input.mousePosition);
        // A zero-length direction makes the cast test only the point under the cursor.
        Ray2D ray = new Ray2D(mousePos, Vector2.zero);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);

        if (hit.collider == null)
        {
            return null;
        }

        return hit.transform.gameObject;
    }
}
