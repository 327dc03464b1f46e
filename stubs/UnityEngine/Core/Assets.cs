// Stands in for UnityEngine's assets and loaders: Resources, SceneManager, WWW (local files),
// Sprite, Material, AudioClip and AudioSource (no sound).
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        // the GameObject of Assets/Resources/<path>.txt
        public static T Load<T>(string path) where T : Object
        {
            if (!prefabs.TryGetValue(path, out GameObject go))
            {
                string file = Application.dataPath + "/Resources/" + path + ".txt";
                if (!File.Exists(file)) { Debug.LogWarning("Resources.Load: no " + file); return null; }
                go = prefabs[path] = Layout.Load(file)[0];
            }
            return go as T;
        }
    }

    public class Sprite : Object { }
    public class Material : Object { }

    public class AudioClip : Object
    {
        public bool LoadAudioData() { return true; }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        public AudioClip clip;
        public bool loop;
        // a blank clip has no length: only a looping one keeps playing
        public bool isPlaying { get { return playing && loop; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class WWW : System.IDisposable
    {
        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (File.Exists(path)) text = File.ReadAllText(path);
            else error = "Couldn't open file " + path;
        }
        public bool isDone { get { return true; } }
        public string text { get; } = "";
        public string error { get; }
        // the file is read whole in the constructor: nothing is left open
        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // takes effect at the end of the frame
        public static void LoadScene(int sceneBuildIndex) { Engine.pendingScene = sceneBuildIndex; }
    }
}
