// Stand-in for the Unity engine (UnityEngine): the player loop, scenes, input, prefs and the
// other engine services the scripts call. Not Unity's code. `engine` is what the host program
// (example/) uses to play the engine's part: build scenes, run frames, feed input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public static class engine {
        internal class routine {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double until;
            public int frame;
            public bool stopped;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<routine> routines = new List<routine>();
        internal static List<GameObject> destroyQueue = new List<GameObject>();
        internal static routine running;
        internal static bool loading;
        internal static int nextScene = -1;
        internal static long made;

        public static TextWriter output = Console.Out;
        public static readonly float frameTime = 0.02f;
        public static int frameCount { get; private set; }
        public static double time => frameCount * (double)frameTime;
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static int scene { get; private set; }
        public static bool quit { get; internal set; }
        public static bool online { set => Application.internetReachability = value ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }

        public static IEnumerable<GameObject> all => objects.Where(g => !g.destroyed);

        // A new launch: nothing left of the last one, prefs kept in the given file.
        public static void reset(string prefsFile, int seed) {
            foreach (GameObject g in objects) g.destroyed = true;
            objects.Clear();
            routines.Clear();
            destroyQueue.Clear();
            Resources.assets.Clear();
            Social.Active = null;
            quit = false;
            online = true;
            Random.InitState(seed);
            PlayerPrefs.open(prefsFile);
        }

        // Registers a prefab or other asset: an object kept out of the scene.
        public static void addResource(string path, Object asset) {
            if (asset is GameObject go) {
                foreach (GameObject g in go.tree()) objects.Remove(g);
            }
            Resources.assets[path] = asset;
        }

        public static void load(int number) {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) remove(g);
            scene = number;
            loading = true;
            try {
                scenes[number]();
            } finally {
                loading = false;
            }
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) g.wake();
        }

        static void remove(GameObject go) {
            foreach (GameObject g in go.tree().ToList()) {
                g.destroyed = true;
                objects.Remove(g);
                routines.RemoveAll(r => r.owner.gameObject == (object)g);
            }
            go.transform.setParent(null);
        }

        // One frame: Start, the host's part (button clicks), Update, coroutines, then destroys and scene loads.
        public static void frame(Action beforeUpdate = null) {
            frameCount++;
            List<MonoBehaviour> live = behaviours();
            foreach (MonoBehaviour mb in live.Where(b => !b.started)) {
                if (!mb.gameObject.activeInHierarchy || mb.destroyed) continue;
                mb.started = true;
                mb.call("Start");
            }
            beforeUpdate?.Invoke();
            foreach (MonoBehaviour mb in behaviours()) {
                if (mb.started && mb.gameObject.activeInHierarchy && !mb.destroyed) mb.call("Update");
            }
            foreach (routine r in routines.ToList()) {
                if (!r.stopped && routines.Contains(r) && r.frame < frameCount && time + 1e-6 >= r.until) {
                    routines.Remove(r);
                    step(r);
                }
            }
            Input.touches.Clear();
            Input.keys.Clear();
            foreach (GameObject g in destroyQueue.ToList()) remove(g);
            destroyQueue.Clear();
            if (nextScene >= 0) {
                int number = nextScene;
                nextScene = -1;
                load(number);
            }
        }

        static List<MonoBehaviour> behaviours() {
            return objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awoken).OrderBy(b => b.order).ToList();
        }

        internal static void step(routine r) {
            routine outer = running;
            running = r;
            bool more = r.body.MoveNext();
            running = outer;
            if (!more || r.stopped || r.owner.destroyed) return;
            r.frame = frameCount;
            // In this stub, any yielded value other than WaitForSeconds resumes on the next frame.
            // In Unity, yielding a started Coroutine waits for it to finish, and WaitForEndOfFrame
            // resumes within the same frame.
            r.until = time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
            routines.Add(r);
        }
    }

    public static class Debug {
        public static void Log(object message) => engine.output.WriteLine(message);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application {
        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void Quit() {
            Debug.Log("application quit");
            engine.quit = true;
        }
    }

    public static class Screen {
        /// <summary>
        /// Fixed at 1080 by 1920 in this stub, where Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { Escape }

    public struct Touch {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public int fingerId { get; set; }
    }

    // The host sets the touches and keys of the next frame; they last that frame.
    public static class Input {
        public static List<Touch> touches = new List<Touch>();
        public static List<KeyCode> keys = new List<KeyCode>();
        public static bool multiTouchEnabled;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    public static class Random {
        static System.Random source = new System.Random(0);
        public static void InitState(int seed) => source = new System.Random(seed);
        public static int Range(int min, int max) => min >= max ? min : source.Next(min, max);
    }

    public static class PlayerPrefs {
        static Dictionary<string, int> values = new Dictionary<string, int>();
        static string file;

        internal static void open(string path) {
            file = path;
            values = File.Exists(path)
                ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                : new Dictionary<string, int>();
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;

        /// <summary>
        /// This stub writes the file on every SetInt. Unity keeps changes in memory until
        /// PlayerPrefs.Save or until the application quits.
        /// </summary>
        public static void SetInt(string key, int value) {
            values[key] = value;
            save();
        }

        static void save() {
            if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Resources {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path) => assets.TryGetValue(path, out Object o) ? o : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        public static void LoadScene(int sceneBuildIndex) => engine.nextScene = sceneBuildIndex;
    }
}
