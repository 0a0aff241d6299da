// A plain stand-in for the Unity engine: scenes, which the start builds in code as Unity's scene
// files would hold them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>For the start: how each scene is built.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Scene active;
        static string pending;

        public static Scene GetActiveScene() => active;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string name) => pending = name;

        /// <summary>Every live object that DontDestroyOnLoad did not keep goes, then the scene is built.</summary>
        internal static void LoadPending()
        {
            if (pending == null) return;
            foreach (GameObject g in GameObject.live.Where(g => !g.kept && g.transform.parent is null).ToList()) g.Unload();
            active = new Scene { name = pending };
            pending = null;
            scenes[active.name]();
        }
    }
}
