// Stand-in for the Unity engine's player loop and services. The host (example/ or a test) calls
// Engine.Frame(); it does Awake/OnEnable on activation, Start before the first Update, then FixedUpdate,
// Update, LateUpdate and one OnGUI pass, and runs due Destroy calls. Methods are found by name, as Unity does.
// Physics, audio, rendering and the device are not simulated: their components only hold what scripts set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static List<Action> nextFrame = new List<Action>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        /// <summary>Everything the stand-ins printed: log lines, URLs opened, the activity's calls, ads shown.</summary>
        public static List<string> output = new List<string>();
        /// <summary>Exceptions thrown by scripts; Unity logs them and goes on.</summary>
        public static List<Exception> errors = new List<Exception>();
        public static bool printToConsole = true;

        /// <summary>A new run of the program: an empty scene, time at zero, saved data read again from dataFolder.</summary>
        public static void Reset(string dataFolder)
        {
            objects.Clear();
            destroyQueue.Clear();
            lock (nextFrame) nextFrame.Clear();
            output.Clear();
            errors.Clear();
            Resources.assets.Clear();
            PlayerPrefs.Open(dataFolder);
            Time.time = 0f;
            Time.timeScale = 1f;
            Input.Clear();
            GUIUtility.hasModalWindow = false;
            AudioListener.pause = false;
            Application.isQuitting = false;
            SynchronizationContext.SetSynchronizationContext(new FrameContext());
        }

        /// <summary>Unity runs the completions of async calls (WebClient's) on the main thread; here, at the next frame.</summary>
        class FrameContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) { Later(delegate { d(state); }); }
            public override void Send(SendOrPostCallback d, object state) { Later(delegate { d(state); }); }
        }

        static void Later(Action action)
        {
            lock (nextFrame) nextFrame.Add(action);
        }

        /// <summary>The objects of the scene, active or not, for the host to look up.</summary>
        public static GameObject[] SceneObjects() { return objects.FindAll(go => go.inScene).ToArray(); }

        public static void Print(string line)
        {
            output.Add(line);
            if (printToConsole) Console.WriteLine(line);
        }

        /// <summary>A message from outside the scripts (the Android plugin's UnitySendMessage), delivered next frame.</summary>
        public static void SendMessageLater(string objectName, string method, string value)
        {
            Later(delegate
            {
                GameObject go = GameObject.Find(objectName);
                if (go != null) go.SendMessage(method, value);
            });
        }

        public static void Frame()
        {
            // Each frame advances a fixed Time.step scaled by timeScale, so step 0.02 at timeScale
            // 0.5 gives deltaTime 0.01. Unity's deltaTime is the real length of the last frame.
            Time.deltaTime = Time.step * Time.timeScale;
            Time.time += Time.deltaTime;
            List<Action> messages;
            lock (nextFrame)
            {
                messages = new List<Action>(nextFrame);
                nextFrame.Clear();
            }
            foreach (Action a in messages) a();

            List<MonoBehaviour> list = Running();
            foreach (MonoBehaviour b in list)
            {
                if (!b.started && IsRunning(b))
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
            // FixedUpdate runs exactly once per frame here. Unity runs it zero or more times per
            // frame, as many fixed steps as fit in the elapsed time.
            foreach (string message in new[] { "FixedUpdate", "Update", "LateUpdate" })
            {
                foreach (MonoBehaviour b in list)
                {
                    if (IsRunning(b)) Call(b, message, null);
                }
            }
            GUI.BeginFrame();
            foreach (MonoBehaviour b in list)
            {
                if (IsRunning(b)) Call(b, "OnGUI", null);
            }
            GUI.EndFrame();
            RunDestroys();
            Input.EndFrame();
        }

        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.inScene || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
                }
            }
            return list;
        }

        static bool IsRunning(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy;
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> pair in destroyQueue.ToArray())
            {
                if (pair.Value > Time.time + 1e-4f) continue;
                destroyQueue.Remove(pair);
                if (pair.Key.destroyed) continue;
                GameObject go = pair.Key as GameObject;
                if (go != null) DestroyTree(go, go.activeInHierarchy);
                else DestroyComponent((Component)pair.Key, ((Component)pair.Key).gameObject.activeInHierarchy);
            }
        }

        static void DestroyTree(GameObject go, bool active)
        {
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            go.transform.parentField = null;
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject, active && child.gameObject.activeSelf);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c, active);
        }

        static void DestroyComponent(Component c, bool active)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            bool awoken = mb != null && mb.awoken;
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            if (awoken)
            {
                if (active && mb.enabled) Call(mb, "OnDisable", null);
                Call(mb, "OnDestroy", null);
            }
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeSelf || !go.inScene) return;
            foreach (Component c in go.components.ToArray()) Awaken(c);
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        internal static void Awaken(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
            }
            if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable", null);
        }

        internal static void Deactivate(GameObject go)
        {
            if (!go.activeSelf) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken && mb.enabled) Call(mb, "OnDisable", null);
            }
            foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void Call(MonoBehaviour target, string name, object value)
        {
            Type type = target.GetType();
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                {
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (candidate.Name == name && candidate.GetParameters().Length <= 1) { m = candidate; break; }
                    }
                }
                methods[key] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                errors.Add(e.InnerException);
                Print("exception: " + e.InnerException);
            }
        }
    }

    public static class Time
    {
        /// <summary>The fixed step of one frame, in seconds.</summary>
        public static float step = 0.02f;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum KeyCode { None, Escape, Home, F12 }

    public static class Input
    {
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 acceleration { get; set; }

        internal static void Clear() { keys.Clear(); acceleration = Vector3.zero; Event.Set(EventType.Repaint, new Vector2()); }
        internal static void EndFrame() { keys.Clear(); Event.Set(EventType.Repaint, Event.current.mousePosition); }

        /// <summary>The host presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) { keys.Add(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        /// <summary>The editor's keyboard axes; a device has none.</summary>
        public static float GetAxis(string axis) { return 0f; }
    }

    public enum EventType { MouseDown, MouseUp, MouseDrag, Repaint, Used }

    public class Event
    {
        public static Event current { get; private set; }
        public EventType type;
        public Vector2 mousePosition;
        internal static Vector2 pressPosition;

        /// <summary>The host sets the mouse event of the next frame.</summary>
        public static void Set(EventType type, Vector2 position)
        {
            current = new Event { type = type, mousePosition = position };
            if (type == EventType.MouseDown) pressPosition = position;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 800 screen. In Unity these report the current display or window.
        /// </summary>
        public static int width = 1280;
        public static int height = 800;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum RuntimePlatform { Android, WindowsEditor, OSXEditor }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool isQuitting;
        /// <summary>
        /// Only records the URL; Unity opens it in a browser.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("Application.OpenURL " + url); }
        /// <summary>
        /// Only sets isQuitting and records the call, and frames go on; Unity closes the
        /// application.
        /// </summary>
        public static void Quit() { isQuitting = true; Engine.Print("Application.Quit"); }
    }

    public static class Debug
    {
        public static bool isDebugBuild = false;
        public static void Log(object message) { Engine.Print("log: " + message); }
        public static void LogError(object message) { Engine.Print("error: " + message); }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The same identifier on every run, where Unity reports one particular to the device.
        /// </summary>
        public static string deviceUniqueIdentifier = "stand-in-device";
    }

    public class TextAsset : Object
    {
        public string text;
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>The game's Resources folder, copied beside the built assembly.</summary>
        static readonly string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>The host registers a prefab or an asset under its Resources path; a prefab leaves the scene.</summary>
        public static void Register(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go != null) go.isAsset = true;
            assets[path] = asset;
        }

        public static Object Load(string path)
        {
            Object asset;
            if (assets.TryGetValue(path, out asset)) return asset;
            string file = Path.Combine(folder, path);
            string dir = Path.GetDirectoryName(file);
            // A path that is not registered is looked up as a file of any extension under the
            // Resources folder and read as a TextAsset, whatever its kind. When no file matches, a
            // blank 160 by 80 Texture2D is made and cached, whereas Unity's Resources.Load returns
            // null for a missing asset.
            string[] found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*") : new string[0];
            if (found.Length > 0) asset = new TextAsset { name = path, text = File.ReadAllText(found[0]) };
            else asset = new Texture2D(160, 80) { name = path };
            assets[path] = asset;
            return asset;
        }

        public static void UnloadUnusedAssets() { }
    }

    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, string> values = new Dictionary<string, string>();

        internal static void Open(string folder)
        {
            Directory.CreateDirectory(folder);
            // Values sit in a text file, one URI-escaped key and value per line split by a tab,
            // and are written only by Save. Unity also saves PlayerPrefs when the application
            // quits.
            file = Path.Combine(folder, "PlayerPrefs.txt");
            values.Clear();
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
            }
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void SetInt(string key, int value) { values[key] = value.ToString(); }
        public static void SetString(string key, string value) { values[key] = value; }
        public static int GetInt(string key, int defaultValue) { int v; return values.ContainsKey(key) && int.TryParse(values[key], out v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue) { return values.ContainsKey(key) ? values[key] : defaultValue; }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values) lines.Add(Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(pair.Value));
            File.WriteAllLines(file, lines);
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Font : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        Material instance;
        /// <summary>
        /// Gives a blank Material made on first use, unlike Unity, which copies the renderer's
        /// shared material.
        /// </summary>
        public Material material { get { if ((object)instance == null) instance = new Material(); return instance; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 centerOfMass;
        public bool isKinematic;
        public bool useGravity = true;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class WheelCollider : Collider
    {
        public float brakeTorque;
        public float motorTorque;
        public float steerAngle;
        /// <summary>Set by the host, as the physics engine would when the wheel touches the road.</summary>
        public bool isGrounded;
    }

    public class Collision
    {
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> found = new List<Collider>();
            foreach (GameObject go in Engine.objects)
            {
                if (!go.inScene || !go.activeInHierarchy) continue;
                // Only one Collider per object is found, and it counts when the object's position
                // lies within radius, whatever the collider's shape. Unity returns every collider
                // touching or inside the sphere.
                Collider c = go.GetComponent<Collider>();
                if (c != null && Vector3.Distance(go.transform.position, position) <= radius) found.Add(c);
            }
            return found.ToArray();
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = transform.InverseTransformPoint(p);
            // Uses only fieldOfView and the full screen, ignoring the viewport rect that Unity's
            // WorldToScreenPoint applies.
            float f = Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            float z = Math.Abs(local.z) < 1e-4f ? 1e-4f : local.z;
            return new Vector3(Screen.width / 2f + local.x / z * f, Screen.height / 2f + local.y / z * f, local.z);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop is called, even for a clip that does not loop. In Unity
        /// it turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
    }

    public static class AudioListener
    {
        public static bool pause;
    }
}
