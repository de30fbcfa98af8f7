// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{

    public partial class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        internal bool destroyed;
        string objName;
        public virtual string name { get { return objName; } set { objName = value; } }
        public override string ToString() => name + " (" + GetType().Name + ")";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
        public override int GetHashCode() => instanceId;

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (IsNull(obj)) return;
            obj.DestroyNow();
        }
        internal virtual void DestroyNow() { destroyed = true; }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // The root of whatever object is passed is kept, child or not; Unity applies
            // DontDestroyOnLoad only to root GameObjects and to components on them, and warns
            // otherwise.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (GameObject go in EngineLoop.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (Component c in go.components) if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) list.Add(c);
            }
            return list.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)InstantiateCore(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)InstantiateCore(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)InstantiateCore(original, parent, worldPositionStays, null, null);

        static Object InstantiateCore(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = srcGo.CloneHierarchy(map);
            clone.name = srcGo.name + "(Clone)";
            foreach (var pair in map) if (pair.Value is Component) CopyFields(pair.Key, pair.Value, map);
            if (parent != null) clone.transform.SetParent(parent, worldStays);
            if (pos.HasValue) clone.transform.position = pos.Value;
            if (rot.HasValue) clone.transform.rotation = rot.Value;
            clone.EnterWorld(srcGo.activeSelf);
            return map[original];
        }

        /// <summary>Copies a non-GameObject asset (a ScriptableObject, a material, a sprite).</summary>
        internal virtual Object CloneAsset() => (Object)MemberwiseClone();

        /// <summary>
        /// A script's serialized fields (public or [SerializeField]); an engine component (of the
        /// UnityEngine or TMPro namespaces) keeps all its state but what is [NonSerialized].
        /// </summary>
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly && t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace == "TMPro");
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly && !engine) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    // Any public or [SerializeField] field is copied whatever its type; Unity
                    // copies only types it serializes, so in Unity a Dictionary field keeps the
                    // clone's own initial value rather than sharing the original's.
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            if (value is Events.UnityEventBase ev) return ev.Copy(x => (Object)Remap(x, map));
            if (value is Array arr)
            {
                Array copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object e in list) copy.Add(Remap(e, map));
                return copy;
            }
            // Any other reference, such as an instance of a [Serializable] class, is shared
            // between original and clone here; Unity serializes such a value inline and gives the
            // clone its own copy.
            return value;
        }
    }

    public partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        internal bool inWorld;
        bool active = true;
        public Transform transform { get; private set; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public GameObject gameObject => this;

        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, bool inWorld)
        {
            this.name = name;
            // Every GameObject gets a RectTransform here, where a new GameObject in Unity gets a
            // plain Transform.
            transform = new RectTransform();
            transform.Attach(this);
            components.Add(transform);
            this.inWorld = inWorld;
            if (inWorld) EngineLoop.Register(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (was != now && inWorld) ActivationChanged(now);
        }

        internal void ActivationChanged(bool now)
        {
            foreach (Component c in components.ToArray())
                if (c is Behaviour b) b.HierarchyActivation(now);
            foreach (Transform child in transform.Children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.ActivationChanged(now);
        }

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in r.types) if (GetComponent(t) == null) AddComponent(t);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            if (inWorld && c is Behaviour b && activeInHierarchy) b.HierarchyActivation(true);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(this, type, includeInactive, list);
            return list.ToArray();
        }
        static void Collect(GameObject go, Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !go.activeSelf) return;
            list.AddRange(go.GetComponents(type));
            foreach (Transform child in go.transform.Children) Collect(child.gameObject, type, includeInactive, list);
        }
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                // Components on inactive parents are found here too; Unity's GetComponentInParent
                // without includeInactive looks only at active GameObjects.
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }


        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (name.Contains("/"))
                {
                    string path = name.TrimStart('/');
                    string first = path.Split('/')[0];
                    if (go.transform.parent == null && go.name == first)
                    {
                        Transform t = path == first ? go.transform : go.transform.Find(path.Substring(first.Length + 1));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                }
                else if (go.name == name) return go;
            }
            return null;
        }

        /// <summary>Makes an asset object (a prefab): not part of any scene, never updated.</summary>
        internal static GameObject CreateAsset(string name) => new GameObject(name, false);

        internal GameObject CloneHierarchy(Dictionary<Object, Object> map)
        {
            var go = new GameObject(name, false) { tag = tag, layer = layer, active = active };
            map[this] = go;
            map[transform] = go.transform;
            go.transform.CopyLocal(transform);
            foreach (Component c in components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.Attach(go);
                if (c is Behaviour b) ((Behaviour)n).SetEnabledSilently(b.enabled);
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in transform.Children)
            {
                GameObject cc = child.gameObject.CloneHierarchy(map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        /// <summary>Registers a hierarchy built off-world and wakes its components, as Unity does for a new instance.</summary>
        internal void EnterWorld(bool activeSelf)
        {
            var all = new List<GameObject>();
            void Walk(GameObject g) { all.Add(g); foreach (Transform c in g.transform.Children) Walk(c.gameObject); }
            Walk(this);
            foreach (GameObject g in all) { g.inWorld = true; EngineLoop.Register(g); }
            if (activeInHierarchy) ActivationChanged(true);
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (inWorld && activeInHierarchy)
                foreach (Component c in components.ToArray()) if (c is Behaviour b) b.HierarchyActivation(false);
            foreach (Transform child in transform.Children.ToArray()) child.gameObject.DestroyNow();
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken) EngineLoop.Message(mb, "OnDestroy");
                c.destroyed = true;
            }
            transform.SetParent(null, false);
            destroyed = true;
            EngineLoop.Unregister(this);
        }
    }

    public partial class Component : Object
    {
        GameObject owner;
        internal void Attach(GameObject go) { owner = go; }
        public GameObject gameObject => owner;
        public Transform transform => owner?.transform;
        public override string name { get { return owner?.name; } set { if (owner != null) owner.name = value; } }
        public bool CompareTag(string t) => owner.CompareTag(t);
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();

        internal override void DestroyNow()
        {
            if (destroyed) return;
            // Destroying a Transform destroys its whole GameObject here; Unity refuses to destroy
            // a Transform and logs an error instead.
            if (this is Transform) { owner.DestroyNow(); return; }
            if (this is Behaviour b && owner.inWorld && owner.activeInHierarchy) b.HierarchyActivation(false);
            if (this is MonoBehaviour mb && mb.awoken) EngineLoop.Message(mb, "OnDestroy");
            destroyed = true;
            owner.components.Remove(this);
        }
    }

    public partial class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started, live;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject != null && gameObject.inWorld && gameObject.activeInHierarchy && awoken)
                    EngineLoop.Message(this, value ? "OnEnable" : "OnDisable");
                live = value && awoken && gameObject != null && gameObject.activeInHierarchy;
            }
        }
        public bool isActiveAndEnabled => !destroyed && isEnabled && gameObject.activeInHierarchy;
        internal void SetEnabledSilently(bool value) { isEnabled = value; }

        internal void HierarchyActivation(bool now)
        {
            if (now)
            {
                if (!awoken) { awoken = true; EngineLoop.Message(this, "Awake"); }
                if (destroyed || !isEnabled || !gameObject.activeInHierarchy) return;
                live = true;
                EngineLoop.Message(this, "OnEnable");
            }
            else
            {
                if (!live) return;
                live = false;
                if (this is MonoBehaviour mb) EngineLoop.StopCoroutinesOf(mb);
                if (isEnabled) EngineLoop.Message(this, "OnDisable");
            }
        }
    }

    public partial class MonoBehaviour : Behaviour
    {

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => EngineLoop.StopCoroutine(this, routine);

        public void Invoke(string methodName, float time) => EngineLoop.Invoke(this, methodName, time, -1);
        public void CancelInvoke(string methodName) => EngineLoop.CancelInvoke(this, methodName);
    }

    public partial class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            // No Awake or OnEnable is sent here, whereas Unity's CreateInstance calls both on the
            // new object.
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }
    }
}
