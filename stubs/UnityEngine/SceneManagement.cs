// Stand-in for Unity's SceneManagement. Not the real engine: scenes are not built; loading one
// records it among the loaded scenes (and in EngineHost.sceneLog), which is what the game reads.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int framesLeft = 3;
        internal System.Action finish;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        internal void Tick()
        {
            if (isDone) return;
            if (--framesLeft > 0) { progress = Mathf.Min(0.9f, progress + 0.3f); return; }
            progress = 1f; isDone = true; finish?.Invoke();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly List<Scene> loaded = new List<Scene>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();

        private static Scene Make(string name) => new Scene { name = name, buildIndex = EngineHost.buildScenes.IndexOf(name) };
        private static string NameOf(int index) => index >= 0 && index < EngineHost.buildScenes.Count ? EngineHost.buildScenes[index] : "Scene" + index;

        public static Scene GetActiveScene() => loaded.FirstOrDefault();
        [System.Obsolete("Use SceneManager.GetActiveScene")]
        public static Scene[] GetAllScenes() => loaded.ToArray();

        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // Unity's LoadScene completes on the next frame. This stub changes the loaded list and
            // the scene log at once, inside the call.
            if (mode == LoadSceneMode.Single) loaded.Clear();
            loaded.Add(Make(name));
            EngineHost.sceneLog.Add((mode == LoadSceneMode.Additive ? "+" : "") + name);
        }
        public static void LoadScene(int index, LoadSceneMode mode = LoadSceneMode.Single) => LoadScene(NameOf(index), mode);

        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single) => Queue(() => LoadScene(name, mode));
        public static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(NameOf(index), mode);

        public static AsyncOperation UnloadSceneAsync(string name) => Queue(() =>
        {
            loaded.RemoveAll(s => s.name == name);
            EngineHost.sceneLog.Add("-" + name);
        });
        public static AsyncOperation UnloadSceneAsync(Scene scene) => UnloadSceneAsync(scene.name);

        private static AsyncOperation Queue(System.Action finish)
        {
            var op = new AsyncOperation { finish = finish };
            operations.Add(op);
            return op;
        }
    }
}
