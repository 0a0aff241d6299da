// A plain stand-in for the Unity engine: its frame loop, time, input, saved keys, resources and log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>For the start: Unity's player loop, run one frame at a time.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();

        /// <summary>A new run of the game: nothing live, nothing saved, then the first scene.</summary>
        public static void Boot(string scene)
        {
            foreach (GameObject g in GameObject.live.ToList()) g.Unload();
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1;
            Application.quit = false;
            SceneManager.LoadScene(scene);
            SceneManager.LoadPending();
        }

        /// <summary>FixedUpdate and physics only while time runs; Update every frame; then what was
        /// destroyed goes, and a scene that was asked for loads.</summary>
        public static void Frame()
        {
            if (Time.timeScale > 0)
            {
                Send("FixedUpdate");
                Physics.Step();
            }
            Send("Update");
            foreach (GameObject g in destroyQueue) g.Unload();
            destroyQueue.Clear();
            SceneManager.LoadPending();
        }

        /// <summary>Start goes once to each script, before its first FixedUpdate or Update.</summary>
        static void Send(string message)
        {
            for (List<Component> fresh; (fresh = Scripts().Where(c => !c.startSent).ToList()).Count > 0;)
                foreach (Component c in fresh)
                {
                    c.startSent = true;
                    c.Send("Start");
                }
            foreach (Component c in Scripts()) c.Send(message);
        }

        static List<Component> Scripts() => GameObject.live.SelectMany(g => g.components).ToList();
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime => 0.02f;
        public static float deltaTime => fixedDeltaTime * timeScale;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        /// <summary>For the start: the keys held this frame, of left, right, up, down, jump, action, drop, esc.</summary>
        public static readonly HashSet<string> held = new HashSet<string>();

        /// <summary>Jump, Action and Drop are the keys of the same names.</summary>
        public static bool GetButton(string name) => held.Contains(name.ToLowerInvariant());
        public static bool GetKey(KeyCode key) => key == KeyCode.Escape && held.Contains("esc");

        public static float GetAxis(string name) => name == "Horizontal" ? Axis("right", "left") : Axis("up", "down");
        static float Axis(string plus, string minus) => (held.Contains(plus) ? 1 : 0) - (held.Contains(minus) ? 1 : 0);
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> keys = new Dictionary<string, object>();
        public static void SetInt(string key, int value) => keys[key] = value;
        public static void SetFloat(string key, float value) => keys[key] = value;
        public static void SetString(string key, string value) => keys[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => keys.TryGetValue(key, out object v) ? (int)v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => keys.TryGetValue(key, out object v) ? (float)v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => keys.TryGetValue(key, out object v) ? (string)v : defaultValue;
        public static bool HasKey(string key) => keys.ContainsKey(key);
        public static void DeleteAll() => keys.Clear();
    }

    public static class Application
    {
        /// <summary>For the start: set once Quit ends the run.</summary>
        public static bool quit;
        public static void Quit() => quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>Reads Resources/NAME.txt beside the build.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : TextAsset =>
            (T)new TextAsset { text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt")) };
    }
}
