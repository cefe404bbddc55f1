// Stand-in for the Unity engine (UnityEngine): the one world of objects and its frame loop
// (Awake/Start/Update, Invoke, coroutines, destruction at the end of a frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    // Runs task continuations (ContinueWith) on the frame loop, as the game's callbacks expect.
    internal sealed class FrameScheduler : TaskScheduler
    {
        readonly List<Task> mQueue = new List<Task>();
        protected override void QueueTask(Task task) { lock (mQueue) mQueue.Add(task); }
        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) => !taskWasPreviouslyQueued && TryExecuteTask(task);
        protected override IEnumerable<Task> GetScheduledTasks() { lock (mQueue) return mQueue.ToArray(); }
        internal void RunQueued()
        {
            Task[] run;
            lock (mQueue) { run = mQueue.ToArray(); mQueue.Clear(); }
            foreach (Task t in run)
            {
                TryExecuteTask(t);
                if (t.IsFaulted) { World.Errors++; Debug.LogError(t.Exception.InnerException); }
            }
        }
    }

    internal static class World
    {
        internal static readonly FrameScheduler Scheduler = new FrameScheduler();
        internal class Pending { public MonoBehaviour Owner; public string Method; public float At; }

        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static List<GameObject> Roots = new List<GameObject>();
        internal static List<Coroutine> Coroutines = new List<Coroutine>();
        internal static List<Pending> Invokes = new List<Pending>();
        internal static List<KeyValuePair<Object, float>> ToDestroy = new List<KeyValuePair<Object, float>>();
        internal static Component Current;
        internal static int Frame;
        internal static int Errors;
        static readonly Dictionary<string, MethodInfo> sMessages = new Dictionary<string, MethodInfo>();

        internal static void Reset()
        {
            foreach (GameObject root in Roots)
                foreach (GameObject g in Tree(root, true).ToList())
                {
                    g.mDestroyed = true;
                    foreach (Component c in g.mComponents) c.mDestroyed = true;
                }
            Roots = new List<GameObject>();
            Coroutines = new List<Coroutine>();
            Invokes = new List<Pending>();
            ToDestroy = new List<KeyValuePair<Object, float>>();
            Current = null;
            Frame = 0;
            Errors = 0;
        }

        internal static IEnumerable<GameObject> Tree(GameObject g, bool includeInactive)
        {
            if (g.mDestroyed || (!includeInactive && !g.mActive)) yield break;
            yield return g;
            foreach (Transform child in g.transform.mChildren.ToList())
                foreach (GameObject d in Tree(child.gameObject, includeInactive)) yield return d;
        }

        internal static IEnumerable<GameObject> AllObjects(bool includeInactive) =>
            Roots.ToList().SelectMany(r => Tree(r, includeInactive));

        static MethodInfo Message(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (!sMessages.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                sMessages[key] = m;
            }
            return m;
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            MethodInfo m = Message(c.GetType(), message);
            if (m == null || c.mDestroyed) return;
            object result = Call(c, () => m.Invoke(c, m.GetParameters().Length == 0 ? null : args));
            if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
        }

        internal static object Call(Component context, Func<object> action)
        {
            Component prev = Current;
            Current = context;
            try { return action(); }
            catch (Exception e)
            {
                Errors++;
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Debug.LogError(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
                return null;
            }
            finally { Current = prev; }
        }

        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (!mb.mAwoken) { mb.mAwoken = true; Send(mb, "Awake"); }
            }
        }

        static IEnumerable<GameObject> SelfActiveTree(GameObject g)
        {
            yield return g;
            foreach (Transform child in g.transform.mChildren.ToList())
                if (child.gameObject.mActive)
                    foreach (GameObject d in SelfActiveTree(child.gameObject)) yield return d;
        }

        /// <summary>
        /// Activation only sends Awake to components not yet awoken, and deactivation only stops
        /// coroutines; no OnEnable or OnDisable is sent here, unlike Unity, which sends both.
        /// </summary>
        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            foreach (GameObject g in SelfActiveTree(go).ToList())
                foreach (Component c in g.mComponents.ToList())
                {
                    if (nowActive) Wake(c);
                    else if (c is MonoBehaviour mb)
                        foreach (Coroutine co in Coroutines.Where(x => x.mOwner == mb)) co.mDone = true;
                }
        }

        internal static void Advance(Coroutine c)
        {
            while (!c.mDone)
            {
                if (c.mOwner == null || !c.mOwner.gameObject.activeInHierarchy || c.mStack.Count == 0) { c.mDone = true; return; }
                IEnumerator top = c.mStack.Peek();
                bool moved = false, failed = true;
                Call(c.mOwner, () => { moved = top.MoveNext(); failed = false; return null; });
                if (failed) { c.mDone = true; return; }
                if (c.mDone) return;
                if (!moved) { c.mStack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.mStack.Push(nested); continue; }
                c.mWait = y;
                c.mYieldFrame = Frame;
                if (y is WaitForSeconds w) c.mResumeAt = Time.time + w.mSeconds;
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            switch (c.mWait)
            {
                case null: return Frame > c.mYieldFrame;
                case WaitForSeconds _: return Time.time >= c.mResumeAt - 1e-4f;
                case WaitForEndOfFrame _: return false;
                case Coroutine other: return other.mDone;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case AsyncOperation op: return op.isDone;
                default: return Frame > c.mYieldFrame;
            }
        }

        /// <summary>
        /// Sends only Start and Update each frame, unlike Unity, which also calls FixedUpdate and
        /// LateUpdate.
        /// </summary>
        internal static void Step()
        {
            Frame++;
            Time.Advance();
            SceneManagement.SceneManager.DoPendingLoad();
            var monos = AllObjects(false).SelectMany(g => g.mComponents.OfType<MonoBehaviour>()).Where(m => m.enabled).ToList();
            foreach (MonoBehaviour m in monos)
                if (!m.mStarted && m.isActiveAndEnabled && !m.mDestroyed) { m.mStarted = true; Send(m, "Start"); }
            foreach (MonoBehaviour m in monos)
                if (m.mStarted && m.isActiveAndEnabled && !m.mDestroyed) Send(m, "Update");
            foreach (Pending p in Invokes.Where(p => p.At <= Time.time + 1e-4f).ToList())
            {
                Invokes.Remove(p);
                if (p.Owner == null) continue;
                MethodInfo mi = p.Owner.GetType().GetMethod(p.Method, AnyInstance, null, Type.EmptyTypes, null);
                if (mi != null) Call(p.Owner, () => mi.Invoke(p.Owner, null));
            }
            foreach (Coroutine c in Coroutines.ToList())
                if (!c.mDone && Ready(c)) Advance(c);
            Scheduler.RunQueued();
            foreach (Coroutine c in Coroutines.Where(x => !x.mDone && x.mWait is WaitForEndOfFrame).ToList())
                Advance(c);
            foreach (var d in ToDestroy.Where(d => d.Value <= Time.time + 1e-4f).ToList())
            {
                ToDestroy.Remove(d);
                DestroyNow(d.Key);
            }
            Coroutines.RemoveAll(c => c.mDone);
            Input.EndFrame();
        }

        internal static void MarkDestroy(Object obj, float delay)
        {
            if (obj.mDestroyPending) return;
            obj.mDestroyPending = true;
            ToDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        /// <summary>
        /// Sends no OnDisable or OnDestroy, unlike Unity, which calls both on the behaviours it
        /// destroys.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.mDestroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) ActivationChanged(go, false);
                foreach (GameObject g in Tree(go, true).ToList())
                {
                    foreach (Component c in g.mComponents.ToList()) DestroyComponent(c);
                    g.mDestroyed = true;
                }
                Transform t = go.transform;
                if (t.mParent != null) t.mParent.mChildren.Remove(t);
                else Roots.Remove(go);
            }
            else if (obj is Component comp)
            {
                DestroyComponent(comp);
                comp.gameObject?.mComponents.Remove(comp);
            }
            else obj.mDestroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            c.mDestroyed = true;
            foreach (Coroutine co in Coroutines.Where(x => x.mOwner == c)) co.mDone = true;
            Invokes.RemoveAll(p => p.Owner == c);
        }

        static readonly MethodInfo sMemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent)
        {
            if (original is Component comp)
            {
                GameObject copy = (GameObject)Clone(comp.gameObject, parent);
                return copy.mComponents[comp.gameObject.mComponents.IndexOf(comp)];
            }
            if (!(original is GameObject source))
            {
                // A shallow copy whose reference fields are shared with the original, unlike
                // Unity's Instantiate, which copies serialized data.
                Object o = (Object)sMemberwiseClone.Invoke(original, null);
                o.mDestroyPending = false;
                return o;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CopyTree(source, map);
            clone.name = source.name + "(Clone)";
            clone.mKeep = source.mKeep;
            clone.transform.SetParent(parent, false);
            if (parent == null) { clone.mInWorld = true; Roots.Add(clone); }
            foreach (Component c in map.Values.OfType<Component>())
                foreach (FieldInfo f in AllFields(c.GetType()))
                    if (f.GetValue(c) is Object v && map.TryGetValue(v, out Object mapped)) f.SetValue(c, mapped);
            if (clone.activeInHierarchy)
                foreach (GameObject g in Tree(clone, false).ToList())
                    foreach (Component c in g.mComponents.ToList()) Wake(c);
            return clone;
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                    if (typeof(Object).IsAssignableFrom(f.FieldType) && f.Name != "mGameObject") yield return f;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false) { mActive = source.mActive };
            map[source] = copy;
            var st = source.transform;
            var ct = (RectTransform)copy.transform;
            ct.localPosition = st.localPosition; ct.localScale = st.localScale; ct.localEulerAngles = st.localEulerAngles;
            ct.sizeDelta = ((RectTransform)st).sizeDelta;
            map[st] = ct;
            foreach (Component c in source.mComponents.Skip(1))
            {
                // Fields that are not Objects, such as lists, are shared between original and
                // copy, unlike Unity, which gives the clone its own copies of serialized fields.
                var cc = (Component)sMemberwiseClone.Invoke(c, null);
                cc.mGameObject = copy;
                if (cc is MonoBehaviour mb) { mb.mAwoken = false; mb.mStarted = false; }
                cc.OnCloned();
                copy.mComponents.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.mChildren)
            {
                GameObject cg = CopyTree(child.gameObject, map);
                cg.transform.mParent = ct;
                ct.mChildren.Add(cg.transform);
            }
            return copy;
        }
    }
}
