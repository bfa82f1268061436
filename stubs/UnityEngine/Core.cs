// Stand-in for the Unity engine (not Unity's code): the object model, hierarchy, components,
// activation, Instantiate (deep copy with references remapped into the copy) and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Objects, the hierarchy and the lifecycle live only in managed memory with no native side.
    /// Instantiate builds new components and copies serialised fields by reflection instead of
    /// through Unity's serialiser.
    /// </summary>
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        static int nextId = 1;
        readonly int id = nextId++;
        internal bool destroyed;
        string objName = "";
        public virtual string name { get => objName; set => objName = value; }
        public HideFlags hideFlags { get; set; }

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object ob ? this == ob : (o == null && IsNull(this));
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object o) => Destroy(o, 0f);
        public static void Destroy(Object o, float t)
        {
            if (IsNull(o)) return;
            if (t > 0f) { Runtime.Delay(t, () => DestroyImmediate(o)); return; }
            Runtime.pendingDestroy.Add(o);
        }
        public static void DestroyImmediate(Object o) => DestroyImmediate(o, false);
        /// <summary>
        /// allowAssets is ignored, so assets are destroyed as well; Unity refuses to destroy an
        /// asset unless allowAssets is true.
        /// </summary>
        public static void DestroyImmediate(Object o, bool allowAssets)
        {
            if (IsNull(o)) return;
            if (o is GameObject go) go.DestroyNow();
            else if (o is Component c) c.DestroyComponent();
            else o.destroyed = true;
        }
        public static void DontDestroyOnLoad(Object o)
        {
            var go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            var c = Instantiate<T>(original);
            var go = c as GameObject ?? (c as Component)?.gameObject;
            go?.transform.SetParent(parent, worldPositionStays);
            return c;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var c = Instantiate<T>(original);
            var go = c as GameObject ?? (c as Component)?.gameObject;
            if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
            return c;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var c = Instantiate<T>(original, parent);
            var go = c as GameObject ?? (c as Component)?.gameObject;
            if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
            return c;
        }
        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return Cloner.Clone(go);
            if (original is Component c)
            {
                var copy = Cloner.Clone(c.gameObject);
                return copy.GetComponents(c.GetType()).ElementAtOrDefault(Array.IndexOf(c.gameObject.GetComponents(c.GetType()), c));
            }
            return original.CloneAsset();
        }
        internal virtual Object CloneAsset() => (Object)MemberwiseClone();

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type t) => FindObjectsOfType(t).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type t)
        {
            var list = new List<Object>();
            foreach (var root in SceneManagement.SceneManager.AllRoots())
                foreach (var c in root.GetComponentsInChildren(t, false)) list.Add(c);
            return list.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool dontDestroy;
        internal bool isAsset;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] types) : this(name, false)
        {
            foreach (var t in types) AddComponent(t);
        }
        internal GameObject(string name, bool asset, bool rect = false)
        {
            this.name = name;
            isAsset = asset || Runtime.buildingAsset;
            transform = rect ? new RectTransform() : new Transform();
            transform.Attach(this);
            components.Add(transform);
            if (!isAsset) SceneManagement.SceneManager.AddRoot(this);
        }
        internal void SwapTransformToRect()
        {
            if (transform is RectTransform) return;
            var rt = new RectTransform();
            var old = transform;
            rt.CopyFrom(old);
            components[components.IndexOf(old)] = rt;
            transform = rt;
            rt.Attach(this);
            old.MoveLinksTo(rt);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => !destroyed && activeSelfFlag && !isAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool ActiveInTree => !destroyed && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.ActiveInTree);
        /// <summary>
        /// This is always the active scene, not the scene the object belongs to as in Unity.
        /// </summary>
        public SceneManagement.Scene scene => SceneManagement.SceneManager.GetActiveScene();
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (destroyed || activeSelfFlag == value) return;
            bool before = activeInHierarchy;
            activeSelfFlag = value;
            bool after = activeInHierarchy;
            if (!before && after) Runtime.Activate(this);
            else if (before && !after) Runtime.Deactivate(this);
        }

        public Component AddComponent(Type t)
        {
            if (t == typeof(RectTransform)) { SwapTransformToRect(); return transform; }
            if (t.IsAbstract || t.IsInterface) throw new ArgumentException("Cannot add abstract component " + t);
            var c = (Component)Activator.CreateInstance(t, true);
            c.Attach(this);
            components.Add(c);
            foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null && !req.IsAbstract && !req.IsInterface) AddComponent(req);
            if (typeof(UI.Graphic).IsAssignableFrom(t) || typeof(UI.Selectable).IsAssignableFrom(t)) SwapTransformToRect();
            if (!Runtime.buildingAsset && activeInHierarchy) Runtime.Wake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type t) => components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));
        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => !c.destroyed && c is T);
        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        public bool TryGetComponent<T>(out T comp) { comp = GetComponent<T>(); return comp != null; }
        public Component[] GetComponents(Type t) => components.Where(c => !c.destroyed && t.IsInstanceOfType(c)).ToArray();
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public Component GetComponentInChildren(Type t) => GetComponentsInChildren(t, false).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<object>().Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type t, bool includeInactive)
        {
            var list = new List<Component>();
            // Without includeInactive nothing under an inactive parent is found, as in Unity.
            for (var p = transform.parent; p != null && !includeInactive; p = p.parent)
                if (!p.gameObject.activeSelfFlag) return list.ToArray();
            Collect(this, t, includeInactive, list);
            return list.ToArray();
        }
        static void Collect(GameObject go, Type t, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !go.activeSelfFlag) return;
            list.AddRange(go.GetComponents(t));
            foreach (var child in go.transform.children.ToArray()) Collect(child.gameObject, t, includeInactive, list);
        }
        /// <summary>
        /// Inactive ancestors are searched too, while Unity's GetComponentInParent skips inactive
        /// objects by default.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
        /// <summary>
        /// includeInactive is ignored, so inactive ancestors are always included, while Unity
        /// leaves them out when it is false.
        /// </summary>
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (var t = transform; t != null; t = t.parent) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        /// <summary>
        /// options is ignored, so a missing receiver passes silently even with RequireReceiver,
        /// where Unity logs an error.
        /// </summary>
        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var c in components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null) continue;
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
        public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            SendMessage(method, value, options);
            foreach (var child in transform.children.ToArray()) child.gameObject.BroadcastMessage(method, value, options);
        }

        public static GameObject Find(string path)
        {
            path = path.TrimStart('/');
            var parts = path.Split('/');
            foreach (var root in SceneManagement.SceneManager.AllRoots())
            {
                if (!root.activeInHierarchy) continue;
                if (parts.Length == 1)
                {
                    var hit = FindByName(root, parts[0]);
                    if (hit != null) return hit;
                }
                else if (root.name == parts[0])
                {
                    var t = root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }
        static GameObject FindByName(GameObject go, string name)
        {
            if (!go.activeSelfFlag) return null;
            if (go.name == name) return go;
            foreach (var c in go.transform.children.ToArray())
            {
                var hit = FindByName(c.gameObject, name);
                if (hit != null) return hit;
            }
            return null;
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) Runtime.Deactivate(this);
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (var c in components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken) Runtime.Call(mb, "OnDestroy");
                c.destroyed = true;
            }
            destroyed = true;
            transform.DetachFromParent();
            SceneManagement.SceneManager.RemoveRoot(this);
        }
    }

    public class Component : Object
    {
        GameObject owner;
        internal virtual void Attach(GameObject go) { owner = go; }
        public GameObject gameObject => owner;
        public Transform transform => owner?.transform;
        public override string name { get => owner?.name; set { if (owner != null) owner.name = value; } }
        public string tag { get => owner.tag; set => owner.tag = value; }
        public bool CompareTag(string t) => owner.tag == t;
        public Component GetComponent(Type t) => owner.GetComponent(t);
        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(string t) => owner.GetComponent(t);
        public bool TryGetComponent<T>(out T comp) => owner.TryGetComponent(out comp);
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public Component[] GetComponents(Type t) => owner.GetComponents(t);
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => owner.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type t) => owner.GetComponentInChildren(t);
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => owner.GetComponentsInParent<T>(includeInactive);
        public void SendMessage(string m, object v = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => owner.SendMessage(m, v, o);
        public void BroadcastMessage(string m, object v = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => owner.BroadcastMessage(m, v, o);

        internal void DestroyComponent()
        {
            if (destroyed) return;
            if (this is Transform) { owner.DestroyNow(); return; }
            if (this is Behaviour b && owner.activeInHierarchy && b.enabled && this is MonoBehaviour mb && mb.awoken) Runtime.Call(mb, "OnDisable");
            if (this is MonoBehaviour m && m.awoken) { m.StopAllCoroutines(); Runtime.Call(m, "OnDestroy"); }
            destroyed = true;
            owner.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb && gameObject != null && gameObject.activeInHierarchy && mb.awoken)
                {
                    if (value) { Runtime.Call(mb, "OnEnable"); Runtime.QueueStart(mb); }
                    else Runtime.Call(mb, "OnDisable");
                }
            }
        }
        public bool isActiveAndEnabled => enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }
        public Coroutine StartCoroutine(string method) => StartCoroutine((IEnumerator)GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
        public void StopCoroutine(Coroutine co) { if (co != null) { co.done = true; coroutines.Remove(co); } }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in coroutines.Where(c => c.root == routine).ToArray()) StopCoroutine(co);
        }
        public void StopCoroutine(string method)
        {
            foreach (var co in coroutines.Where(c => c.root.GetType().Name.Contains("<" + method + ">")).ToArray()) StopCoroutine(co);
        }
        public void StopAllCoroutines() { foreach (var co in coroutines.ToArray()) StopCoroutine(co); }

        readonly List<(string method, Timer timer)> invokes = new List<(string, Timer)>();
        internal class Timer { public float at; public float repeat; public bool cancelled; }
        public void Invoke(string method, float time) => InvokeRepeating(method, time, -1f);
        public void InvokeRepeating(string method, float time, float repeat)
        {
            var timer = new Timer { at = Time.time + time, repeat = repeat };
            invokes.Add((method, timer));
            Runtime.AddTimer(this, method, timer);
        }
        public void CancelInvoke() { foreach (var i in invokes) i.timer.cancelled = true; invokes.Clear(); }
        public void CancelInvoke(string method) { foreach (var i in invokes.Where(i => i.method == method)) i.timer.cancelled = true; invokes.RemoveAll(i => i.method == method); }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t, Type t2) { m_Type0 = t; m_Type1 = t2; }
        public RequireComponent(Type t, Type t2, Type t3) { m_Type0 = t; m_Type1 = t2; m_Type2 = t3; }
    }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class PropertyAttribute : Attribute { }
    public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    public sealed class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }

    /// <summary>Instantiate: a new instance of each component (field initialisers run), then the
    /// serialised fields copied, with references into the original tree pointed into the copy.</summary>
    internal static class Cloner
    {
        public static GameObject Clone(GameObject src)
        {
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = Runtime.buildingAsset;
            Runtime.buildingAsset = true;
            GameObject copy;
            try { copy = CloneTree(src, null, map); }
            finally { Runtime.buildingAsset = wasBuilding; }
            foreach (var pair in map)
                if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
                else if (pair.Key is Transform st) ((Transform)pair.Value).CopyFrom(st);
            copy.name = src.name + "(Clone)";
            MarkScene(copy);
            SceneManagement.SceneManager.AddRoot(copy);
            if (copy.activeInHierarchy) Runtime.Activate(copy);
            return copy;
        }
        static void MarkScene(GameObject go)
        {
            go.isAsset = false;
            foreach (var c in go.transform.children) MarkScene(c.gameObject);
        }
        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true, src.transform is RectTransform);
            go.tag = src.tag; go.layer = src.layer; go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(go);
                go.components.Add(nc);
                map[c] = nc;
            }
            if (parent != null) go.transform.SetParentRaw(parent);
            foreach (var child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }
        internal static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            for (; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || t == typeof(MonoBehaviour)) continue;
                    if (t.Assembly == typeof(Object).Assembly) yield return f;
                    else if (!f.Name.Contains("k__BackingField") && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)) yield return f;
                }
        }
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, 0));
        }
        static object CopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Events.UnityEventBase ev)
            {
                var ne = (Events.UnityEventBase)Activator.CreateInstance(v.GetType());
                foreach (var p in ev.persistent)
                    ne.persistent.Add(new Events.PersistentCall { target = p.target != null && map.TryGetValue(p.target, out var pt) ? pt : p.target, method = p.method, argument = p.argument });
                return ne;
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (depth > 6) return v;
            if (v is Array arr)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), t.GetElementType(), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) list.Add(CopyValue(e, t.GetGenericArguments()[0], map, depth + 1));
                return list;
            }
            if (t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null && !(v is Delegate))
            {
                var n = Activator.CreateInstance(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsInitOnly) f.SetValue(n, CopyValue(f.GetValue(v), f.FieldType, map, depth + 1));
                return n;
            }
            // Values of other reference types, such as a Dictionary or a delegate, are shared with
            // the original; Unity does not serialise them, so its copy keeps the new instance's
            // own value.
            return v;
        }
    }
}
