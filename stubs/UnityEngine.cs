// Stand-in for the Unity engine: only the members that the scripts in src/ call, and a small
// player loop (class Player) that loads the build's scenes, runs their frames and takes key presses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>The first such component on an active object.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            // Only the enabled scripts on active objects are searched, so a non-script type such
            // as Text is never found here, while Unity's FindObjectOfType finds any active loaded
            // object of the type.
            return Player.Scripts.OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Player.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake is sent here: the player loop wakes the script when a scene loads or before
            // its first Start, whereas Unity calls Awake inside AddComponent when the object is
            // active.
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>An active object by name, as Unity finds it.</summary>
        public static GameObject Find(string name)
        {
            return Player.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        public Transform parent;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Calls the named method after the given seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            Player.invokes.Add((this, methodName, Time.time + time));
        }

        /// <summary>Runs to the first yield now, then on after Update each frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Whatever the routine yields, it resumes on the next frame, while Unity waits on a
            // yielded instruction, for example an AsyncOperation until it is done. It also returns
            // nothing here, not a Coroutine.
            if (routine.MoveNext()) Player.routines.Add((this, routine));
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class AudioSource : Behaviour
    {
        public void Play() { Debug.Log("Sound " + name + " plays"); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
    }

    public static class Mathf
    {
        public static float Clamp01(float value) { return Math.Clamp(value, 0f, 1f); }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>The frame's seconds times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return ints.TryGetValue(key, out int value) ? value : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteAll() { ints.Clear(); }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Player.key == key; }
    }

    public static class Application
    {
        public static int loadedLevel => Player.Scene;
        public static string loadedLevelName => Player.Scenes[Player.Scene].name;

        public static void LoadLevel(int index) { Player.pending = index; }
        public static void LoadLevel(string name) { Player.pending = Player.Scenes.FindIndex(s => s.name == name); }
        public static void OpenURL(string url) { Debug.Log("Opening " + url); }

        public static void Quit()
        {
            Debug.Log("Application quits");
            Player.HasQuit = true;
        }
    }

    public class AsyncOperation
    {
        readonly int scene;
        int frames;

        internal AsyncOperation(int scene) { this.scene = scene; }

        public float progress { get; private set; }
        public bool isDone { get; private set; }
        public bool allowSceneActivation { get; set; } = true;

        // Rises over three frames, holds at 0.9 until activation is allowed, then loads the scene.
        internal void Step()
        {
            if (progress < 0.9f)
            {
                frames++;
                progress = frames >= 3 ? 0.9f : frames * 0.3f;
            }
            else if (allowSceneActivation && !isDone)
            {
                progress = 1f;
                isDone = true;
                Player.pending = scene;
            }
        }
    }

    public static class Social
    {
        static ISocialPlatform active;

        /// <summary>Until another is activated, a local platform whose user is not signed in.</summary>
        public static ISocialPlatform Active
        {
            get { return active ?? (active = new Local()); }
            set { active = value; }
        }

        public static ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }

    /// <summary>
    /// The host side: the build's scenes in order, loading one, stepping one frame and pressing a
    /// key for one frame.
    /// </summary>
    public static class Player
    {
        /// <summary>The build's scenes by index, each with the code that lays it out.</summary>
        public static List<(string name, Action layout)> Scenes = new List<(string name, Action layout)>();
        public static int Scene { get; private set; }
        public static bool HasQuit;
        public static bool Loading => pending != null;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour who, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(MonoBehaviour who, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static int? pending;
        internal static KeyCode? key;

        public static IEnumerable<GameObject> Objects => objects.ToList();

        /// <summary>The enabled scripts on active objects.</summary>
        public static IEnumerable<MonoBehaviour> Scripts =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        /// <summary>Ends the scene that is loaded, lays out this one and wakes its active scripts.</summary>
        public static void Load(int index)
        {
            foreach (MonoBehaviour b in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList())
                Send(b, "OnDestroy");
            objects.Clear();
            invokes.Clear();
            routines.Clear();
            loads.Clear();
            pending = null;
            Scene = index;
            Scenes[index].layout();
            foreach (MonoBehaviour b in Scripts) Wake(b);
        }

        public static AsyncOperation LoadAsync(int index)
        {
            AsyncOperation operation = new AsyncOperation(index);
            loads.Add(operation);
            return operation;
        }

        /// <summary>One frame of the given seconds: Start, Update, due Invokes, scene loads, then coroutines.</summary>
        public static void Frame(float seconds)
        {
            if (pending != null) Load(pending.Value);
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            var waiting = routines.ToList();
            foreach (MonoBehaviour b in Scripts.Where(b => !b.started))
            {
                Wake(b);
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in Scripts) Send(b, "Update");
            foreach (var call in invokes.Where(i => i.at <= Time.time).OrderBy(i => i.at).ToList())
            {
                invokes.Remove(call);
                Send(call.who, call.method);
            }
            foreach (AsyncOperation operation in loads.ToList()) operation.Step();
            foreach (var r in waiting.Where(routines.Contains))
            {
                if (!r.who.gameObject.activeInHierarchy || !r.routine.MoveNext()) routines.Remove(r);
            }
            key = null;
        }

        /// <summary>Holds the key down for one frame.</summary>
        public static void Press(KeyCode down, float seconds)
        {
            key = down;
            Frame(seconds);
        }

        static void Wake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        // Unity sends its messages to private methods too.
        static void Send(MonoBehaviour b, string method)
        {
            // Only parameterless methods are found, and a returned IEnumerator is dropped without
            // being run, so a Start written as a coroutine does nothing here, while Unity runs it
            // as one.
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Player.LoadAsync(sceneBuildIndex); }
        public static Scene GetActiveScene() { return new Scene { name = Application.loadedLevelName }; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
    public class Slider : Behaviour { public float value; }
    public class Image : Behaviour { }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }

    /// <summary>The platform in force before another is activated: nobody signs in, nothing is sent.</summary>
    public class Local : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser => this;
        public bool authenticated => false;
        /// <summary>
        /// Unity's own local platform signs its user in; this one always answers false.
        /// </summary>
        public void Authenticate(Action<bool> callback) { callback(false); }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
        public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
        public void ShowLeaderboardUI() { }
        public void ShowAchievementsUI() { }
    }
}
