// Stand-in for the Unity engine: objects, the transform hierarchy, components and behaviours.
// Nothing is drawn; the hierarchy, the callbacks and the references behave as in a Unity player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name
        {
            // Ignoring the camera here gives the same answer as Unity only when world units equal
            // screen pixels; Unity converts the screen point through cam, or treats it as screen
            // space when cam is null.
            get { return this is Component c && !ReferenceEquals(c.gameObject, null) ? c.gameObject.name : objectName; }
            set { if (this is Component c && !ReferenceEquals(c.gameObject, null)) c.gameObject.name = value; else objectName = value; }
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) && IsNull(b)) return true;
            if (IsNull(a) || IsNull(b)) return false;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        /// <summary>
        /// Here an object that is neither a GameObject nor a Component is marked destroyed at once,
        /// so it equals null straight away. Unity destroys objects only after the current Update
        /// loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go) Engine.DestroyObject(go);
            else if (obj is Component c) Engine.DestroyComponent(c);
            else obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            GameObject clone = Cloner.Clone(source, parent);
            if (original is GameObject) return clone as T;
            int index = source.components.IndexOf((Component)(object)original);
            return clone.components[index] as T;
        }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keepOnLoad;
        internal bool isLive;
        public string tag = "Untagged";

        /// <summary>
        /// Every GameObject here starts with a RectTransform as components[0]. In Unity a new
        /// GameObject gets a plain Transform unless a RectTransform is asked for.
        /// </summary>
        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            AddComponentInternal(typeof(RectTransform));
        }
        public GameObject(string name, params Type[] types) : this(name)
        {
            foreach (var t in types) AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null ? isLive : transform.parent.gameObject.activeInHierarchy); } }
        public int layer;

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (!was && now) Engine.Activate(this);
            else if (was && !now) Engine.Deactivate(this);
        }

        internal Component AddComponentInternal(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            }
            var c = AddComponentInternal(type);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { foreach (var c in components) if (!c.destroyed && c is T t) return t; return default(T); }
        public Component[] GetComponents() { return components.Where(c => !c.destroyed).ToArray(); }
        /// <summary>
        /// This searches inactive objects too. Unity's GetComponentInChildren without
        /// includeInactive returns only components on active GameObjects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            foreach (var go in transform.SelfAndDescendants()) { var t = go.GetComponent<T>(); if (t != null) return t; }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return transform.SelfAndDescendants().Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.components).Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        /// <summary>
        /// With no receiver this throws MissingMethodException. Unity's default RequireReceiver
        /// option logs an error and does not throw.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            bool found = false;
            foreach (var c in components.ToArray())
            {
                if (c.destroyed) continue;
                var m = Engine.FindMethod(c.GetType(), methodName);
                if (m == null) continue;
                found = true;
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { ConvertArg(value, ps[0].ParameterType) };
                m.Invoke(c, args);
            }
            if (!found) throw new MissingMethodException(name + " has no receiver for " + methodName);
        }

        static object ConvertArg(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (value is string s)
            {
                if (type.IsEnum) return Enum.Parse(type, s);
                return Convert.ChangeType(s, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            return Convert.ChangeType(value, type);
        }

        /// <summary>
        /// Only an exact name match counts here, so "A/B" never matches. Unity's GameObject.Find
        /// treats a name containing '/' as a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public bool CompareTag(string t) { return tag == t; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
        public bool CompareTag(string t) { return gameObject.CompareTag(t); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour && gameObject.activeInHierarchy && awoken)
                    Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }

        public Vector3 position
        {
            // The parent's rotation is ignored here: a child at local (1,0,0) under an unrotated
            // parent with scale (2,2,2) at (5,0,0) sits at (7,0,0) whatever the parent's rotation.
            // Unity rotates the local offset by the parent's rotation.
            get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 s = parentTransform.lossyScale, d = value - parentTransform.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }
        public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }
        public Quaternion rotation
        {
            // Rotations combine by adding Euler angles. Unity multiplies quaternions, which agrees
            // with this only for rotations about a single axis.
            get { return parentTransform == null ? localRotation : Quaternion.Euler(parentTransform.rotation.eulerAngles + localRotation.eulerAngles); }
            set { localRotation = parentTransform == null ? value : Quaternion.Euler(value.eulerAngles - parentTransform.rotation.eulerAngles); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            Vector3 scale = lossyScale;
            bool was = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            gameObject.isLive = newParent != null ? newParent.gameObject.isLive : gameObject.isLive;
            foreach (var go in SelfAndDescendants()) go.isLive = gameObject.isLive;
            if (worldPositionStays)
            {
                position = world;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            bool now = gameObject.activeInHierarchy;
            if (!was && now) Engine.Activate(gameObject);
            else if (was && !now) Engine.Deactivate(gameObject);
        }

        public Transform GetChild(int index) { return children[index]; }
        public int GetSiblingIndex() { return parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null) return;
            var list = parentTransform.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
        /// <summary>
        /// The rotation adds Euler angles to localRotation. Unity's Rotate multiplies quaternions
        /// in the object's own space by default.
        /// </summary>
        public void Rotate(Vector3 eulers) { localRotation = Quaternion.Euler(localRotation.eulerAngles + eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        /// <summary>
        /// This moves by d in world axes. Unity's Translate(Vector3) moves along the object's local
        /// axes by default.
        /// </summary>
        public void Translate(Vector3 d) { position += d; }

        internal List<GameObject> SelfAndDescendants()
        {
            var list = new List<GameObject>();
            Collect(list);
            return list;
        }

        void Collect(List<GameObject> list)
        {
            list.Add(gameObject);
            foreach (var c in children) c.Collect(list);
        }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        /// <summary>
        /// The rect is always centred on the pivot and sized by sizeDelta. In Unity, rect depends
        /// on the pivot and on the anchors as well as on sizeDelta.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal string methodName;
        internal object waitingFor;
        internal bool done;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, new[] { value }), methodName);
        }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.stack.Contains(routine)); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Invoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Both overloads only construct the object. Unity's CreateInstance also calls Awake and
        /// OnEnable on the new instance.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }

    /// <summary>Clones a hierarchy as Instantiate does and points references inside it at the clone.</summary>
    static class Cloner
    {
        public static GameObject Clone(GameObject source, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = CopyTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                if (pair.Key is Transform t)
                {
                    var ct = (Transform)pair.Value;
                    ct.localPosition = t.localPosition; ct.localScale = t.localScale; ct.localRotation = t.localRotation;
                    if (t is RectTransform rt) ((RectTransform)ct).sizeDelta = rt.sizeDelta;
                }
            }
            clone.isLive = false;
            clone.active = false;
            bool wantActive = source.active;
            clone.transform.SetParent(parent, false);
            if (parent == null) clone.isLive = true;
            foreach (var g in clone.transform.SelfAndDescendants()) g.isLive = clone.isLive;
            clone.SetActive(wantActive);
            return clone;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.active = source.active;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components.Skip(1))
            {
                if (c.destroyed) continue;
                var copy = go.AddComponentInternal(c.GetType());
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.parentTransform = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        /// <summary>
        /// Public and [SerializeField] fields, as Unity's serializer sees them; with engineState, also
        /// the engine components' own state, which Instantiate copies too.
        /// </summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type, bool engineState = false)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = engineState && (t.Namespace == "UnityEngine" || t.Namespace == "UnityEngine.UI");
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || f.IsLiteral) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || engine) yield return f;
                }
            }
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType(), true))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            // UnityEvent fields come out as new, empty events in the clone. Unity's Instantiate
            // copies their persistent listeners.
            if (value is Events.UnityEventBase) return Activator.CreateInstance(value.GetType());
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType && type.Namespace == "UnityEngine") return value;
            if (value is Array arr)
            {
                var copy = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(CopyValue(item, map));
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate))
            {
                var copy = type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true);
                foreach (var f in SerializedFields(type)) f.SetValue(copy, CopyValue(f.GetValue(value), map));
                return copy;
            }
            return value;
        }
    }
}
