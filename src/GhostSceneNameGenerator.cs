/*
 * Picks the scene to load on death: NoneGhost if the Talisman flag is saved, otherwise a random
 * Ghost scene.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GhostSceneNameGenerator : Singleton<GhostSceneNameGenerator>
{
    public int ghostSceneNum;

    public string GetGhostSceneName()
    {
        string ghostSceneName;

        if (ObscuredPrefs.GetBool("Talisman") == false)
        {
            // The integer range excludes its upper bound, so with ghostSceneNum 4 the result is
            // Ghost1, Ghost2 or Ghost3.
            ghostSceneName = "Ghost" + Random.RandomRange(1, ghostSceneNum);
        }
        else
        {
            ghostSceneName = "NoneGhost";
        }

        return ghostSceneName;
    }
}
