// Stand-in for UnityEngine.GameObject (Unity engine): a named, tagged object holding components,
// active or not (Unity 3.5: each object has its own active flag), found by name or tag.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;      // a loaded description: not in the scene, gets no messages
        bool activeFlag = true;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            AddComponentQuiet(typeof(Transform));
            if (!asset) StandIn.Host.Register(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        /// <summary>
        /// Activating sends only Awake, and only to components not yet awoken, and deactivating
        /// sends nothing, where Unity would also send OnEnable and OnDisable to the scripts.
        /// </summary>
        public bool active
        {
            get { return activeFlag; }
            set
            {
                bool wake = value && !activeFlag;
                activeFlag = value;
                if (wake && !isAsset) StandIn.Host.AwakeObject(this);
            }
        }

        internal bool ActiveFlagQuiet { set { activeFlag = value; } }

        public void SetActiveRecursively(bool state)
        {
            SetFlags(state);
            if (state && !isAsset) StandIn.Host.AwakeTree(this);
        }
        void SetFlags(bool state)
        {
            activeFlag = state;
            foreach (Transform child in transform.children) child.gameObject.SetFlags(state);
        }

        public Component GetComponent(System.Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public T[] GetComponents<T>() where T : Component
        {
            var list = new List<T>();
            foreach (Component c in components) if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        // Unity 3.5: only components on active objects are returned, depth first from this one.
        public T GetComponentInChildren<T>() where T : Component
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var list = new List<T>();
            Collect(this, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> list) where T : Component
        {
            if (!g.activeFlag || g.destroyed) return;
            foreach (Component c in g.components) if (!c.destroyed && c is T t) list.Add(t);
            foreach (Transform child in g.transform.children) Collect(child.gameObject, list);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(System.Type type)
        {
            Component c = AddComponentQuiet(type);
            if (activeFlag && !isAsset) StandIn.Host.AwakeObject(this);
            return c;
        }

        // Adds a component with the serializer's defaults and the ones it requires, without Awake.
        internal Component AddComponentQuiet(System.Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponentQuiet(req.m_Type0);
            var c = (Component)System.Activator.CreateInstance(type, true);
            c.go = this;
            StandIn.Serializer.ApplyDefaults(c);
            components.Add(c);
            return c;
        }

        public void SendMessage(string methodName)
        {
            bool any = false;
            foreach (Component c in components.ToArray())
                if (!c.destroyed && StandIn.Messages.Send(c, methodName)) any = true;
            // A missing receiver gives only a plain log line here, where Unity reports it as an
            // error.
            if (!any) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Only the whole name is compared here, where Unity also accepts a path with slashes that
        /// walks down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in StandIn.Host.SceneObjects())
                if (g.activeFlag && g.name == name) return g;
            return null;
        }

        /// <summary>
        /// A tag that is not defined just gives an empty array here, where Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject g in StandIn.Host.SceneObjects())
                if (g.activeFlag && g.tag == tag) list.Add(g);
            return list.ToArray();
        }
    }
}
