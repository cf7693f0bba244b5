// Stand-in for Unity's player loop and its static services (Time, Application, Input, Debug,
// Resources). The class Engine is the stand-in's own: the host and the tests register scenes, run
// frames, press the button and read what a person would see and hear through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pendingLevel;
        internal static bool building;
        internal static int frame;
        internal static double time;
        internal static int pressFrame = -1;

        /// <summary>Where the printed lines go (the stand-in's own).</summary>
        public static TextWriter Out = Console.Out;

        /// <summary>The folder Resources.Load reads (the stand-in's own).</summary>
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Registers the code that builds a scene, standing in for its scene file.</summary>
        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

        /// <summary>Prints one line of what a person would see or hear, prefixed with the game time.</summary>
        public static void Print(string line)
        {
            Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:0.00} {1}", time, line));
        }

        /// <summary>Presses the A button and mouse button 0 for the next frame.</summary>
        public static void Press() { pressFrame = frame + 1; }

        /// <summary>Runs frames of 1/60 s for this many seconds (game time at a time scale of 1).</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60f); i > 0; i--) Frame();
        }

        /// <summary>Forgets every object, coroutine and clock reading, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) Kill(go);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            doomed.Clear();
            scenes.Clear();
            pendingLevel = null;
            frame = 0;
            time = 0;
            pressFrame = -1;
            Time.timeScale = 1f;
            Random.generator = new System.Random(0);
        }

        internal static object Guard(Func<object> call)
        {
            try { return call(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
                Print("exception: " + e.GetType().Name + ": " + e.Message + " " + at);
                return null;
            }
        }

        internal static IEnumerable<Component> Components()
        {
            return objects.ToArray().Where(go => !go.destroyed).SelectMany(go => go.components.ToArray()).Where(c => !c.destroyed);
        }

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        public static void Frame()
        {
            frame++;
            time += Time.deltaTime;
            List<MonoBehaviour> waiting;
            while ((waiting = behaviours.Where(b => b.awoken && !b.started && Live(b)).ToList()).Count > 0)
                foreach (MonoBehaviour b in waiting.Where(Live))
                {
                    b.started = true;
                    b.Call("Start");
                }
            foreach (MonoBehaviour b in behaviours.ToArray()) if (b.started && Live(b)) b.Call("Update");
            foreach (Coroutine c in coroutines.ToArray()) Step(c);
            coroutines.RemoveAll(c => c.done);
            foreach (MonoBehaviour b in behaviours.ToArray()) if (b.started && Live(b)) b.Call("LateUpdate");
            foreach (var d in doomed.ToArray())
                if (d.Value <= time + 1e-6)
                {
                    doomed.Remove(d);
                    Kill(d.Key);
                }
            if (pendingLevel != null) LoadScene(pendingLevel);
        }

        /// <summary>Destroys every object that is not kept, then builds the named scene.</summary>
        public static void LoadScene(string name)
        {
            pendingLevel = null;
            foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null && !go.kept) Kill(go);
            if (!scenes.TryGetValue(name, out Action builder))
            {
                Print("scene: " + name + " is not built by this host");
                return;
            }
            Print("scene: " + name);
            building = true;
            try { Guard(() => { builder(); return null; }); }
            finally { building = false; }
            foreach (MonoBehaviour b in behaviours.ToArray()) if (!b.destroyed && b.gameObject.activeInHierarchy) b.CallAwake();
        }

        internal static void LoadLevel(string name) { pendingLevel = name; }

        internal static void Destroy(Object obj, float t) { doomed.Add(new KeyValuePair<Object, double>(obj, time + t)); }

        static void Kill(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                go.destroyed = true;
                foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
                foreach (Component c in go.components.ToArray()) Kill(c);
                go.transform.SetParentLocal(null);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour b) behaviours.Remove(b);
                if (c is Transform) Kill(c.gameObject);
            }
            else obj.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, methodName = methodName };
            if (routine == null) { c.done = true; return c; }
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.done) return;
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
            if (frame < c.resumeFrame || time + 1e-6 < c.resumeTime || (c.waitFor != null && !c.waitFor.done)) return;
            Advance(c);
        }

        static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more = false;
                Guard(() => more = top.MoveNext());
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                object y = top.Current;
                c.resumeFrame = frame + 1;
                c.resumeTime = y is WaitForSeconds w ? time + w.seconds : 0;
                c.waitFor = y as Coroutine;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                return;
            }
            c.done = true;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// A frame always lasts 1/60 s of real time, scaled, while Unity measures how long each
        /// frame actually took.
        /// </summary>
        public static float deltaTime { get { return timeScale / 60f; } }
        public static float time { get { return (float)Engine.time; } }
    }

    public static class Application
    {
        public static bool runInBackground;
        public static void LoadLevel(string name) { Engine.LoadLevel(name); }
        /// <summary>
        /// Loads at the end of the current frame, like LoadLevel, and returns nothing, while Unity
        /// loads in the background and returns an AsyncOperation.
        /// </summary>
        public static void LoadLevelAsync(string name) { Engine.LoadLevel(name); }
    }

    public static class Input
    {
        /// <summary>
        /// Only the "A" button can be pressed, so any other button name always gives false.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return buttonName == "A" && Engine.frame == Engine.pressFrame; }
        /// <summary>
        /// Only mouse button 0 can be pressed, so any other button always gives false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.frame == Engine.pressFrame; }
    }

    public static class Debug
    {
        /// <summary>
        /// Goes through Engine.Print, so the line carries the game time and the "log: " prefix.
        /// </summary>
        public static void Log(object message) { Engine.Print("log: " + message); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> found = new Dictionary<string, Object>();
        static Dictionary<string, Type> componentTypes;

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!found.TryGetValue(path, out Object asset))
            {
                string dir = Path.Combine(Engine.ResourcesPath, Path.GetDirectoryName(path) ?? "");
                string file = Directory.Exists(dir)
                    ? Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                    : null;
                found[path] = asset = file == null ? null : LoadFile(file);
            }
            // The asset found for a path is cached by path alone, so a file added after the first
            // lookup is not seen.
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Engine.ResourcesPath, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(LoadFile).OfType<T>().ToArray();
        }

        static Object LoadFile(string file)
        {
            if (loaded.TryGetValue(file, out Object cached)) return cached;
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset;
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".xml": case ".txt": asset = new TextAsset { text = File.ReadAllText(file) }; break;
                // Sound and picture files give blank objects, and their bytes are never read.
                case ".wav": case ".ogg": case ".mp3": asset = new AudioClip(); break;
                case ".png": case ".jpg": asset = new Sprite(); break;
                case ".prefab": asset = ReadPrefab(name, File.ReadAllLines(file)); break;
                default: return null;
            }
            asset.name = name;
            loaded[file] = asset;
            return asset;
        }

        // A view: "Comp Comp" gives the root components, "child/path: Comp Comp" a child's, and
        // "AudioSource=Sound/path" an AudioSource playing that clip.
        static GameObject ReadPrefab(string name, string[] lines)
        {
            var root = new GameObject(name, true);
            foreach (string line in lines.Where(l => l.Trim().Length > 0))
            {
                int colon = line.IndexOf(':');
                Transform target = root.transform;
                if (colon >= 0)
                    foreach (string part in line.Substring(0, colon).Trim().Split('/'))
                    {
                        Transform next = target.Find(part);
                        if (next == null)
                        {
                            next = new GameObject(part, true).transform;
                            next.SetParentLocal(target);
                        }
                        target = next;
                    }
                foreach (string token in line.Substring(colon + 1).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] kv = token.Split('=');
                    Component c = target.gameObject.AddComponent(ComponentType(kv[0]));
                    if (kv.Length > 1) ((AudioSource)c).clip = Load(kv[1], typeof(AudioClip)) as AudioClip;
                }
            }
            return root;
        }

        static Type ComponentType(string name)
        {
            if (componentTypes == null)
            {
                componentTypes = new Dictionary<string, Type>();
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException) { continue; }
                    foreach (Type t in types.Where(t => typeof(Component).IsAssignableFrom(t))) componentTypes[t.Name] = t;
                }
            }
            return componentTypes[name];
        }
    }
}
