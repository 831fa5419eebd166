/*
 * Lazily resolves one instance of T: the cached one, else the first found in the scene, else a new
 * object named Singleton that carries the component.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // Unity's null check also treats a destroyed instance as null, so the lookup runs
            // again.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }

            if (instance == null)
            {
                instance = new GameObject("Singleton").AddComponent<T>();               
            }

            return instance;

        }
    }


}
