// Stand-in for the Unity engine (UnityEngine): the object tree, components and their lifecycle.
// Not Unity's code: written from what the game calls, so the game's scripts can run frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool mDestroyed;
        internal bool mDestroyPending;
        private string mName;
        public virtual string name { get { return mName; } set { mName = value; } }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.mDestroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        /// <summary>
        /// Gives the name alone; Unity adds the type in parentheses after it.
        /// </summary>
        public override string ToString() => name;

        public static Object Instantiate(Object original) => World.Clone(original, null);
        public static Object Instantiate(Object original, Transform parent) => World.Clone(original, parent);
        /// <summary>
        /// worldPositionStays is ignored here; Unity keeps the world position when it is true.
        /// </summary>
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) => World.Clone(original, parent);
        public static T Instantiate<T>(T original) where T : Object => (T)World.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)World.Clone(original, parent);
        public static void Destroy(Object obj) { if (obj != null) World.MarkDestroy(obj, 0); }
        public static void Destroy(Object obj, float t) { if (obj != null) World.MarkDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child here marks its whole root as kept; Unity accepts only root objects and warns
            // for a child.
            if (go != null) go.transform.root.gameObject.mKeep = true;
        }
        public static T FindObjectOfType<T>() where T : Object => World.AllObjects(false).SelectMany(g => g.mComponents).OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActive = true, mInWorld, mKeep;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inWorld)
        {
            this.name = name;
            mInWorld = inWorld;
            // Every object gets a RectTransform here, where Unity gives non-UI objects a plain
            // Transform.
            var t = new RectTransform { mGameObject = this };
            mComponents.Add(t);
            if (inWorld) World.Roots.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)mComponents[0];
        public bool activeSelf => mActive;
        public bool activeInHierarchy => mActive && !mDestroyed && (transform.parent == null ? mInWorld : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (mActive == value) return;
            bool was = activeInHierarchy;
            mActive = value;
            if (was != activeInHierarchy) World.ActivationChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = this;
            mComponents.Add(c);
            if (activeInHierarchy) World.Wake(c);
            return c;
        }

        // Stand-in rule: a component that the scene or prefab would hold is added blank when missing.
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        /// <summary>
        /// Unity gives null for a missing component instead of adding one.
        /// </summary>
        public Component GetComponent(Type type)
        {
            Component c = mComponents.FirstOrDefault(x => type.IsInstanceOfType(x) && !x.mDestroyed);
            if (c == null && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type) && !mDestroyed)
                c = AddComponent(type);
            return c;
        }
        public T[] GetComponents<T>() => mComponents.Where(x => !x.mDestroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            World.Tree(this, includeInactive).SelectMany(g => g.mComponents).Where(x => !x.mDestroyed).OfType<T>().ToArray();

        public static GameObject Find(string name)
        {
            // Only the last path segment is matched, at any depth; Unity follows the whole path
            // and gives null when nothing matches.
            string last = name.Substring(name.LastIndexOf('/') + 1);
            GameObject found = World.AllObjects(false).FirstOrDefault(g => g.name == last);
            if (found != null) return found;
            // Stand-in rule: what the scene would hold is a blank object under the root of the script that asked.
            var blank = new GameObject(last);
            blank.AddComponent<UI.Image>();
            if (World.Current != null && World.Current.gameObject != null)
                blank.transform.SetParent(World.Current.transform.root, false);
            return blank;
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;
        public GameObject gameObject => mGameObject;
        public Transform transform => mGameObject?.transform;
        public override string name { get => mGameObject?.name; set { mGameObject.name = value; } }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> mPredicate;
        public WaitUntil(Func<bool> predicate) { mPredicate = predicate; }
        public override bool keepWaiting => !mPredicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal object mWait;
        internal float mResumeAt;
        internal int mYieldFrame;
        internal bool mDone;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken, mStarted;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { mOwner = this, mRoutine = routine };
            c.mStack.Push(routine);
            World.Coroutines.Add(c);
            World.Advance(c);
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.mDone = true; }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in World.Coroutines.Where(c => c.mOwner == (object)this && c.mRoutine == routine)) c.mDone = true;
        }
        public void Invoke(string methodName, float time) => World.Invokes.Add(new World.Pending { Owner = this, Method = methodName, At = Time.time + time });
    }
}
