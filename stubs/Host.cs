// Stand-in for Unity, not Unity's code: the frame loop, scenes, input, time, screen, saved
// preferences and network state. Host is the side that the Unity player itself runs: the program
// that loads the scripts registers its scenes, feeds input and runs frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        class Routine
        {
            public IEnumerator body;
            public GameObject owner;
            public double wakeAt;
            public int lastFrame;
        }

        public static string[] layers = { "Default" };
        public static int frame;
        internal static double time;
        internal static string scene;
        internal static string pending;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<Action> input = new List<Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Object target, double due)> doomed = new List<(Object, double)>();

        public static void Register(string sceneName, Action build)
        {
            builders[sceneName] = build;
        }

        // Destroys every object of the old scene, then builds the new one.
        public static void Load(string sceneName)
        {
            pending = null;
            if (!builders.ContainsKey(sceneName))
            {
                Console.WriteLine("Scene '" + sceneName + "' couldn't be loaded: it is not in the build");
                return;
            }
            foreach (GameObject obj in objects) obj.destroyed = true;
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            Physics2D.contacts.Clear();
            scene = sceneName;
            builders[sceneName]();
        }

        // One frame of 0.02 s: input, FixedUpdate and the physics step, Start and Update,
        // coroutines, due destroys, then a pending scene load.
        public static void Frame()
        {
            frame++;
            time += Time.deltaTime;
            Input.down.Clear();
            Input.up.Clear();
            Input.touches.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < Input.touches.Count; i++) SetPhase(i, TouchPhase.Stationary);
            input.ForEach(apply => apply());
            input.Clear();
            StartAll();
            Each("FixedUpdate");
            Physics2D.Step(Time.deltaTime);
            StartAll();
            Each("Update");
            foreach (Routine routine in routines.ToList())
            {
                // Only destruction stops an owner's coroutines here. A deactivated owner's
                // coroutines keep running, whereas Unity stops them when the object is
                // deactivated.
                if (routine.owner.destroyed) routines.Remove(routine);
                else if (routine.lastFrame != frame && time + 1e-6 >= routine.wakeAt) Advance(routine);
            }
            foreach (var d in doomed.ToList().Where(d => time + 1e-6 >= d.due))
            {
                doomed.Remove(d);
                Kill(d.target);
            }
            if (pending != null) Load(pending);
        }

        public static void Press(KeyCode key)
        {
            input.Add(() => Input.down.Add(key));
        }

        public static void Release(KeyCode key)
        {
            input.Add(() => Input.up.Add(key));
        }

        // A touch that begins clears the UI selection, as a tap on empty screen does.
        public static void BeginTouch(int fingerId, float x)
        {
            input.Add(() =>
            {
                Input.touches.Add(new Touch { fingerId = fingerId, position = new Vector2(x, Screen.height / 2f), phase = TouchPhase.Began });
                if (EventSystem.current) EventSystem.current.currentSelectedGameObject = null;
            });
        }

        public static void EndTouch(int fingerId)
        {
            input.Add(() =>
            {
                int i = Input.touches.FindIndex(t => t.fingerId == fingerId);
                if (i >= 0) SetPhase(i, TouchPhase.Ended);
            });
        }

        static void SetPhase(int index, TouchPhase phase)
        {
            Touch touch = Input.touches[index];
            touch.phase = phase;
            Input.touches[index] = touch;
        }

        internal static IEnumerable<T> Active<T>()
        {
            return objects.ToList().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>().ToList());
        }

        internal static void Send(GameObject target, string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList()) behaviour.Send(message, args);
        }

        static void StartAll()
        {
            // Start is sent here whether or not the behaviour is enabled, while Unity runs Start
            // only once a script is enabled.
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start", null);
            }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => b.started && b.enabled)) behaviour.Send(message, null);
        }

        // Runs a coroutine up to its first yield; it resumes in later frames, after Update.
        internal static void StartCoroutine(IEnumerator body, GameObject owner)
        {
            Routine routine = new Routine { body = body, owner = owner, lastFrame = frame };
            routines.Add(routine);
            Advance(routine);
        }

        internal static void StopCoroutines(GameObject owner)
        {
            routines.RemoveAll(r => r.owner == owner);
        }

        static void Advance(Routine routine)
        {
            routine.lastFrame = frame;
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.wakeAt = wait == null ? 0 : time + wait.seconds;
        }

        internal static void Destroy(Object target, float delay)
        {
            doomed.Add((target, time + delay));
        }

        static void Kill(Object target)
        {
            target.destroyed = true;
            if (target is Component component)
            {
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject obj = (GameObject)target;
            objects.Remove(obj);
            obj.transform.parent?.children.Remove(obj.transform);
            foreach (Transform child in obj.transform) Kill(child.gameObject);
        }
    }

    /// <summary>
    /// Only seven keys exist here. Unity's KeyCode has many more.
    /// </summary>
    public enum KeyCode { A, D, G, W, UpArrow, LeftArrow, RightArrow }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        internal static readonly List<Touch> touches = new List<Touch>();
        public static bool multiTouchEnabled;
        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s every frame, while Unity's deltaTime follows the real time between
        /// frames.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 × 720, while Unity reports the actual screen or window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Saved as key=value lines in a file under the user's home, loaded on the first read.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath
        {
            // One plain text file in the user's home folder. Unity keeps preferences in a
            // per-platform store such as the registry on Windows.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-standin-playerprefs"); }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string[] pair in File.ReadAllLines(FilePath).Select(line => line.Split('='))) values[pair[0]] = int.Parse(pair[1]);
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key)
        {
            int value;
            Values.TryGetValue(key, out value);
            return value;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(pair => pair.Key + "=" + pair.Value));
        }

        public static void DeleteAll()
        {
            values = new Dictionary<string, int>();
            File.Delete(FilePath);
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static NetworkReachability? setting;

        // Read from the machine: reachable while a network interface other than loopback is up.
        // A test may set it.
        public static NetworkReachability internetReachability
        {
            get
            {
                bool up = NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
                return setting ?? (up ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);
            }
            set { setting = value; }
        }
    }
}
