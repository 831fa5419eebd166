using System.Collections;
using UnityEngine;

/// <summary>
/// Moves the camera smoothly to target over duration seconds (real time, so it also runs while
/// the game is held). The camera's z stays.
/// </summary>
public class CameraLerpMove : MonoBehaviour
{
    public Transform target;
    public float duration;
    // CameraMove stops following the player while this is true.
    public bool IsPlaying { get; private set; }

    public IEnumerator Movie()
    {
        IsPlaying = true;
        Vector3 start = transform.position;
        Vector3 end = target.position;
        end.z = start.z;

        float time = 0;
        while (time < duration)
        {
            time += Time.unscaledDeltaTime;
            transform.position = Vector3.Lerp(start, end, time / duration);
            yield return null;
        }
        transform.position = end;
        IsPlaying = false;
    }
}
