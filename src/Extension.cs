/*
 * Angle helpers for 2D: one rotates a transform toward a target, and the other measures a
 * direction in degrees.
 */
using UnityEngine;

public static class Extension
{
    public static void LookAt2D(this Transform transform, Transform target)
    {
        Vector3 dir = target.position - transform.position;
        dir.Normalize();

        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        // Subtracting 90 makes the local up axis face the target; a target straight to the right
        // gives atan2 0 and a rotation of -90.
        transform.rotation = Quaternion.Euler(0,0, angle - 90.0f);
    }

    public static float GetAngle(this Vector3 vStart, Vector3 vEnd)
    {
        Vector3 v = vEnd - vStart;

        var angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;

        // Atan2 yields -180 to 180, so this maps the result to 0 to 360; a vector of (0, -1) gives
        // -90, which is returned as 270.
        if (angle < 0.0f)
        {
            angle += 360.0f;
        }

        return angle;
    }
    
}
