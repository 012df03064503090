// Stand-in for the Unity player loop: the live scene, the callback order, frames in simulated
// time, coroutines, Invoke, input delivery and scene loading. The host (player/) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Behaviour> pendingStart = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static int sceneToLoad = -1;

        public static bool QuitRequested { get; internal set; }

        /// <summary>Exceptions thrown by the game's callbacks; as in a player they are logged and the frame goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static void Fail(Exception ex)
        {
            Errors.Add(ex);
            Debug.LogException(ex);
        }

        static readonly List<KeyValuePair<double, Action>> later = new List<KeyValuePair<double, Action>>();

        /// <summary>Runs an action on the main loop once the time has passed (never in the current frame).</summary>
        public static void Later(float seconds, Action action)
        {
            later.Add(new KeyValuePair<double, Action>(Time.timeAsDouble + seconds, action));
        }

        class Invocation
        {
            public MonoBehaviour owner; public string method; public double due; public float repeat;
        }

        /// <summary>Registers the code that builds a scene, as the build settings list scenes.</summary>
        public static void RegisterScene(int buildIndex, Action build)
        {
            scenes[buildIndex] = build;
            Application.buildAssembly = Assembly.GetCallingAssembly();
        }

        /// <summary>Makes a root object part of the live scene; it wakes when it is active.</summary>
        public static void AddToScene(GameObject root)
        {
            if (!roots.Contains(root)) roots.Add(root);
            bool was = root.activeInHierarchy;
            foreach (var g in root.transform.SelfAndDescendants()) g.isLive = true;
            if (!was && root.activeInHierarchy) Activate(root);
        }

        public static void LoadScene(int buildIndex)
        {
            foreach (var root in roots.ToArray())
            {
                if (!root.keepOnLoad) DestroyObject(root);
            }
            QuitRequested = false;
            scenes[buildIndex]();
        }

        internal static void RequestLoad(int buildIndex) { sceneToLoad = buildIndex; }

        public static IEnumerable<GameObject> LiveObjects()
        {
            var list = new List<GameObject>();
            foreach (var r in roots.ToArray()) list.AddRange(r.transform.SelfAndDescendants());
            return list;
        }

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue(type, out var byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
            if (!byName.TryGetValue(name, out var found)) byName[name] = found = LookUp(type, name);
            return found;
        }

        static MethodInfo LookUp(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                if (m != null) return m;
            }
            return null;
        }

        internal static object Call(Component c, string method, params object[] args)
        {
            var m = FindMethod(c.GetType(), method);
            if (m == null) return null;
            if (m.GetParameters().Length != args.Length) return null;
            try
            {
                var result = m.Invoke(c, args.Length == 0 ? null : args);
                if (result is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, null);
                return result;
            }
            catch (TargetInvocationException ex)
            {
                Fail(ex.InnerException);
                return null;
            }
        }

        static IEnumerable<MonoBehaviour> ActiveBehaviours(GameObject go)
        {
            if (!go.activeInHierarchy) yield break;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) yield return mb;
            foreach (var child in go.transform.children.ToArray())
                foreach (var mb in ActiveBehaviours(child.gameObject)) yield return mb;
        }

        internal static void Activate(GameObject go)
        {
            foreach (var mb in ActiveBehaviours(go).ToList())
            {
                if (mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                Wake(mb);
            }
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                Call(mb, "OnEnable");
                if (!mb.started && !pendingStart.Contains(mb)) pendingStart.Add(mb);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var g in go.transform.SelfAndDescendants().ToList())
            {
                foreach (var c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || !mb.awoken) continue;
                    StopCoroutines(mb, x => true);
                    if (mb.enabled) Call(mb, "OnDisable");
                }
            }
        }

        internal static void DestroyObject(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Deactivate(go);
            foreach (var g in go.transform.SelfAndDescendants().ToList())
            {
                foreach (var c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                    Forget(c);
                    c.destroyed = true;
                }
                g.destroyed = true;
            }
            var parent = go.transform.parentTransform;
            if (parent != null) parent.children.Remove(go.transform);
            roots.Remove(go);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (mb.isActiveAndEnabled) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
            }
            Forget(c);
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        static void Forget(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, x => true);
                invokes.RemoveAll(i => i.owner == mb);
                pendingStart.Remove(mb);
            }
        }

        #region coroutines and Invoke
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
                throw new InvalidOperationException("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
            var co = new Coroutine { owner = owner, methodName = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in coroutines.Where(c => c.owner == owner && which(c)).ToList())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitingFor)
            {
                case null: return true;
                case double resumeAt: return Time.timeAsDouble >= resumeAt - 1e-6;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                default: return true;
            }
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex)
                {
                    co.done = true;
                    coroutines.Remove(co);
                    Fail(ex);
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); return; }
                    continue;
                }
                // A yielded null, WaitForEndOfFrame or WaitForFixedUpdate resumes on the next
                // frame after Update here. Unity resumes WaitForEndOfFrame at the end of the same
                // frame and WaitForFixedUpdate after the next physics step.
                var cur = top.Current;
                if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (cur is WaitForSeconds w) co.waitingFor = Time.timeAsDouble + w.seconds;
                else if (cur is Coroutine || cur is AsyncOperation || cur is CustomYieldInstruction) co.waitingFor = cur;
                else co.waitingFor = null;
                return;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.timeAsDouble + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Any(i => i.owner == owner && i.method == method);
        }
        #endregion

        #region the frame
        /// <summary>Runs one frame: Start for new behaviours, due Invokes, Update, coroutines, tweens.</summary>
        public static void Frame()
        {
            Time.Advance();
            foreach (var mb in pendingStart.ToList())
            {
                if (!pendingStart.Remove(mb)) continue;
                if (mb.destroyed || !mb.isActiveAndEnabled) { if (!mb.destroyed) mb.started = false; continue; }
                mb.started = true;
                Call(mb, "Start");
            }
            foreach (var inv in invokes.Where(i => i.due <= Time.timeAsDouble + 1e-6).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.repeat > 0) inv.due += inv.repeat; else invokes.Remove(inv);
                if (!inv.owner.destroyed) Call(inv.owner, inv.method);
            }
            foreach (var item in later.Where(l => l.Key <= Time.timeAsDouble + 1e-6).ToList())
            {
                later.Remove(item);
                try { item.Value(); } catch (Exception ex) { Fail(ex is TargetInvocationException t ? t.InnerException : ex); }
            }
            foreach (var mb in LiveObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                if (FindMethod(mb.GetType(), "Update") == null || mb.destroyed || !mb.started || !mb.isActiveAndEnabled) continue;
                Call(mb, "Update");
            }
            foreach (var co in coroutines.ToList())
            {
                if (co.done || !Ready(co)) continue;
                Step(co);
            }
            DG.Tweening.DOTween.Step(Time.deltaTime);
            Input.EndFrame();
            Debug.Flush();
            if (sceneToLoad >= 0)
            {
                int index = sceneToLoad;
                sceneToLoad = -1;
                LoadScene(index);
            }
        }

        /// <summary>Runs the frames of the given simulated time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        /// <summary>Sends a message to every behaviour of the live scene, as the player does for app events.</summary>
        public static void Broadcast(string method, params object[] args)
        {
            foreach (var mb in LiveObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                if (!mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy) Call(mb, method, args);
            }
        }

        /// <summary>The app closes: OnApplicationQuit, then every object is destroyed.</summary>
        public static void Shutdown()
        {
            Broadcast("OnApplicationQuit");
            foreach (var root in roots.ToArray()) DestroyObject(root);
            roots.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            invokes.Clear();
            later.Clear();
            DG.Tweening.DOTween.KillAll();
            Debug.Flush();
        }
        #endregion

        #region input
        /// <summary>
        /// A hit here needs only an active object that no CanvasGroup on it or its parents stops
        /// from blocking raycasts. Unity's event system also needs something on the object that a
        /// raycaster can hit, and gives the tap to whatever lies on top.
        /// </summary>
        static bool Hit(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            for (var t = go.transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && !group.blocksRaycasts) return false;
            }
            return true;
        }

        static GameObject Handler<T>(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
                if (t.gameObject.components.Any(c => c is T && !(c is Behaviour b && !b.enabled))) return t.gameObject;
            return null;
        }

        /// <summary>A tap on the object, as the event system delivers it. False when the object cannot be hit.</summary>
        public static bool Tap(GameObject go)
        {
            if (!Hit(go)) return false;
            Input.Press(go.transform.position);
            var data = new PointerEventData(null) { pointerEnter = go, pointerPress = go, position = go.transform.position };
            // Only click handlers hear the tap here, whereas Unity's event system also sends
            // OnPointerDown and OnPointerUp to their handlers.
            var handler = Handler<IPointerClickHandler>(go);
            if (handler != null)
            {
                foreach (var h in handler.components.OfType<IPointerClickHandler>().ToList()) h.OnPointerClick(data);
            }
            // OnMouseDown reaches every behaviour of the tapped object that declares it, with no
            // collider needed. Unity sends it only to objects whose Collider the mouse hits.
            foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (FindMethod(c.GetType(), "OnMouseDown") != null) Call(c, "OnMouseDown");
            }
            return true;
        }

        /// <summary>Drags the object and drops it on another.</summary>
        public static bool Drag(GameObject go, GameObject onto)
        {
            if (!Hit(go) || onto == null) return false;
            var data = new PointerEventData(null) { pointerDrag = go, position = go.transform.position };
            var handler = Handler<IBeginDragHandler>(go);
            if (handler == null) return false;
            foreach (var h in handler.components.OfType<IBeginDragHandler>().ToList()) h.OnBeginDrag(data);
            Input.Press(onto.transform.position);
            data.position = onto.transform.position;
            data.pointerEnter = onto;
            foreach (var h in handler.components.OfType<IDragHandler>().ToList()) h.OnDrag(data);
            // No IDropHandler on the target is called, and OnDrag runs once. Unity's event system
            // calls OnDrag on each pointer move and sends OnDrop to the object under the pointer
            // before OnEndDrag.
            foreach (var h in handler.components.OfType<IEndDragHandler>().ToList()) h.OnEndDrag(data);
            return true;
        }
        #endregion
    }
}
