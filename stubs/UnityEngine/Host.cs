// Stand-in for the Unity engine's player loop (Unity engine): the scene's objects, fixed 1/30 s
// frames (Start, Update, coroutines, LateUpdate, triggers, deferred destroys), input fed from
// outside, and what the game opened or played. Used by stubs/Player and the tests.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace StandIn
{
    public static class Host
    {
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<string> opened = new List<string>(), sounds = new List<string>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static string assets;

        public static readonly List<string> Errors = new List<string>();   // exceptions thrown by game messages
        public static bool QuitRequested;                                 // Application.Quit was called
        public static bool TouchInput;                                    // mouse presses also appear as touches
        public static int FrameCount { get; private set; }

        // The Assets folder: $ASSETS, else the first folder holding Assets/Scene.json found walking up
        // from the current directory or from the program's directory.
        public static string AssetsPath
        {
            get
            {
                if (assets != null) return assets;
                string env = System.Environment.GetEnvironmentVariable("ASSETS");
                if (!string.IsNullOrEmpty(env))
                    return assets = System.IO.File.Exists(System.IO.Path.Combine(env, "Scene.json")) ? env : System.IO.Path.Combine(env, "Assets");
                foreach (string start in new[] { System.IO.Directory.GetCurrentDirectory(), System.AppContext.BaseDirectory })
                    for (var d = new System.IO.DirectoryInfo(start); d != null; d = d.Parent)
                        if (System.IO.File.Exists(System.IO.Path.Combine(d.FullName, "Assets", "Scene.json")))
                            return assets = System.IO.Path.Combine(d.FullName, "Assets");
                throw new System.IO.DirectoryNotFoundException("no Assets/Scene.json above " + System.IO.Directory.GetCurrentDirectory() + "; set ASSETS");
            }
        }

        public static IReadOnlyList<GameObject> Objects { get { return scene.FindAll(g => !g.destroyed); } }

        // Drops every object and all state, so a test can start afresh in the same process.
        public static void Reset()
        {
            foreach (GameObject g in scene) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            scene.Clear(); pendingDestroy.Clear(); coroutines.Clear(); opened.Clear(); sounds.Clear(); touching.Clear(); Errors.Clear();
            Resources.cache.Clear();
            PluginState.Reset();
            Input.Clear();
            Time.now = 0f;
            FrameCount = 0;
            QuitRequested = false;
            string seed = System.Environment.GetEnvironmentVariable("SEED");
            UnityEngine.Random.rng = new System.Random(int.TryParse(seed, out int s) ? s : 1);
        }

        public static void LoadScene() { Descriptions.BuildScene(System.IO.Path.Combine(AssetsPath, "Scene.json")); }

        // One frame of 1/30 s.
        public static void Frame()
        {
            // Every frame here advances time by the same fixed step, and no FixedUpdate or
            // OnEnable is ever sent, unlike Unity.
            Time.now += Time.Step;
            FrameCount++;
            Triggers();
            var live = LiveBehaviours();
            foreach (MonoBehaviour mb in live)
                if (mb.awoken && !mb.started && Runs(mb)) { mb.started = true; Messages.Send(mb, "Start"); }
            foreach (MonoBehaviour mb in live) if (mb.started && Runs(mb)) Messages.Send(mb, "Update");
            StepCoroutines();
            foreach (MonoBehaviour mb in live) if (mb.started && Runs(mb)) Messages.Send(mb, "LateUpdate");
            DestroyPending();
            Input.down.Clear(); Input.up.Clear();
            Input.mouseDown = Input.mouseUp = false;
            Input.touches.RemoveAll(t => t.ph == TouchPhase.Ended);
            for (int i = 0; i < Input.touches.Count; i++) { Touch t = Input.touches[i]; t.ph = TouchPhase.Stationary; Input.touches[i] = t; }
        }

        public static void Run(float seconds)
        {
            int n = (int)System.Math.Round(seconds / Time.Step);
            for (int i = 0; i < n && !QuitRequested; i++) Frame();
        }

        // OnApplicationQuit to every active object's scripts.
        public static void Quit()
        {
            foreach (MonoBehaviour mb in LiveBehaviours()) Messages.Send(mb, "OnApplicationQuit");
            QuitRequested = true;
        }

        // Input: keys and mouse button 0 at a screen pixel (also a touch when TouchInput is on).
        public static void KeyDown(KeyCode k) { if (Input.held.Add(k)) Input.down.Add(k); }
        public static void KeyUp(KeyCode k) { if (Input.held.Remove(k)) Input.up.Add(k); }
        public static void MousePress(float x, float y) { Input.mousePos = new Vector3(x, y, 0f); Input.mouseHeld = Input.mouseDown = true; SetTouch(TouchPhase.Began); }
        public static void MouseMove(float x, float y) { Input.mousePos = new Vector3(x, y, 0f); if (Input.mouseHeld) SetTouch(TouchPhase.Moved); }
        public static void MouseRelease(float x, float y) { Input.mousePos = new Vector3(x, y, 0f); Input.mouseHeld = false; Input.mouseUp = true; SetTouch(TouchPhase.Ended); }
        static void SetTouch(TouchPhase phase)
        {
            if (!TouchInput) return;
            var t = new Touch { id = 0, ph = phase, pos = Input.mousePos };
            if (Input.touches.Count == 0) Input.touches.Add(t); else Input.touches[0] = t;
        }

        // What was opened (URLs, external calls) and which sounds started since the last read.
        public static List<string> TakeOpened() { var l = new List<string>(opened); opened.Clear(); return l; }
        public static List<string> TakeSounds() { var l = new List<string>(sounds); sounds.Clear(); return l; }

        // The clip a source is playing (started on awake), or null; for the player's screen.
        public static string Playing(AudioSource a) { return a.playing && a.clip != null ? a.clip.name : null; }

        internal static void Opened(string what) { opened.Add(what); Debug.Log("open " + what); }
        internal static void Sound(string clip) { sounds.Add(clip); }
        internal static void Error(string text) { Errors.Add(text); Debug.Log(text); }

        internal static void Register(GameObject g) { scene.Add(g); }
        internal static IEnumerable<GameObject> SceneObjects()
        {
            for (int i = 0; i < scene.Count; i++) if (!scene[i].destroyed) yield return scene[i];
        }

        static bool Runs(MonoBehaviour mb) { return mb.enabled && !mb.destroyed && mb.go.active && !mb.go.destroyed; }

        static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in SceneObjects())
                if (g.active) foreach (Component c in g.components) if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
            return list;
        }

        // Awake for the not yet awoken components of an active scene object.
        internal static void AwakeObject(GameObject g)
        {
            if (g.isAsset || !g.active || g.destroyed) return;
            foreach (Component c in g.components.ToArray())
                if (!c.awoken && !c.destroyed)
                {
                    c.awoken = true;
                    if (c is AudioSource a) a.Wake(); else Messages.Send(c, "Awake");
                }
        }

        internal static void AwakeTree(GameObject g)
        {
            AwakeObject(g);
            foreach (Transform child in g.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        internal static void QueueDestroy(Object o)
        {
            if (!ReferenceEquals(o, null) && !o.destroyed && !pendingDestroy.Contains(o)) pendingDestroy.Add(o);
        }

        static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                if (o.destroyed) continue;
                if (o is GameObject g)
                {
                    DestroyTree(g);
                    g.transform.SetParentLocal(null);
                }
                else if (o is Component c && !(c is Transform))
                {
                    // Only OnDestroy is sent here, without the OnDisable that Unity sends first. A
                    // Transform given to Destroy is skipped without a word, where Unity logs an
                    // error.
                    if (c.awoken) Messages.Send(c, "OnDestroy");
                    c.destroyed = true;
                    c.go.components.Remove(c);
                }
                else if (!(o is Component)) o.destroyed = true;
            }
            scene.RemoveAll(x => x.destroyed);
        }

        static void DestroyTree(GameObject g)
        {
            foreach (Component c in g.components.ToArray()) if (c.awoken) Messages.Send(c, "OnDestroy");
            foreach (Transform child in g.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in g.components) c.destroyed = true;
            g.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, frame = FrameCount };
            co.stack.Push(routine);
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void StepCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                MonoBehaviour o = co.owner;
                if (o.destroyed || o.go.destroyed || !o.go.active) co.done = true;   // Unity stops them
                else if (co.frame != FrameCount) { co.frame = FrameCount; Step(co); }   // once a frame
            }
            coroutines.RemoveAll(c => c.done);
        }

        // Runs a coroutine until it waits: null = next frame, WaitForSeconds, a started Coroutine, or a
        // nested IEnumerator (run inside it).
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (co.waitFor != null && !co.waitFor.done) return;
                co.waitFor = null;
                if (Time.now + 1e-4f < co.waitUntil) return;
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (System.Exception ex) { Error("coroutine " + co.owner.GetType().Name + ": " + ex); co.done = true; return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is WaitForSeconds w) { co.waitUntil = Time.now + w.seconds; return; }
                if (y is Coroutine c) { co.waitFor = c; continue; }
                if (y is IEnumerator e) { co.stack.Push(e); continue; }
                return;   // null or anything else: next frame
            }
        }

        // OnTriggerStay every frame for overlapping box colliders where one is a trigger, and
        // OnTriggerExit when they part; both objects' scripts get the other collider. Boxes are
        // compared in x and y (the game is 2D; its colliders sit at different depths).
        static void Triggers()
        {
            // No OnTriggerEnter is sent here, and neither collider needs a Rigidbody. Unity sends
            // OnTriggerEnter on the first frame of contact and sends trigger messages only when
            // one of the pair has a Rigidbody.
            var boxes = new List<Collider>();
            foreach (GameObject g in SceneObjects())
                if (g.active) foreach (Component c in g.components) if (c is Collider col && !col.destroyed) boxes.Add(col);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Collider a = boxes[i], b = boxes[j];
                    if (!(a.isTrigger || b.isTrigger) || a.go == b.go) continue;
                    if (!a.WorldBox(out Vector3 amin, out Vector3 amax) || !b.WorldBox(out Vector3 bmin, out Vector3 bmax)) continue;
                    if (amin.x > bmax.x || bmin.x > amax.x || amin.y > bmax.y || bmin.y > amax.y) continue;
                    now.Add((a, b));
                }
            foreach (var pair in new List<(Collider, Collider)>(touching))
                if (!now.Contains(pair))
                {
                    touching.Remove(pair);
                    SendTo(pair.Item1, "OnTriggerExit", pair.Item2);
                    SendTo(pair.Item2, "OnTriggerExit", pair.Item1);
                }
            foreach (var pair in now)
            {
                touching.Add(pair);
                SendTo(pair.Item1, "OnTriggerStay", pair.Item2);
                SendTo(pair.Item2, "OnTriggerStay", pair.Item1);
            }
        }

        static void SendTo(Collider target, string message, Collider other)
        {
            if (target.destroyed || target.go.destroyed) return;
            foreach (Component c in target.go.components.ToArray()) Messages.Send(c, message, other);
        }
    }
}
