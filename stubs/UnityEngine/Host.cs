// Not Unity's API: the stand-in engine's host calls, with which a console program or a test does
// Unity's part: it registers the scenes, opens one, steps frames, sends keys, clicks and drags, and
// tells where an object stands.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public static bool QuitRequested => Application.sQuit;
        public static int Errors => World.Errors;

        // A fresh world: no objects, time 0, and saved preferences kept in the given folder.
        public static void Reset(string persistentDataPath)
        {
            World.Reset();
            Time.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            SceneManager.Reset();
            Resources.Prefabs.Clear();
            Animator.Events.Clear();
            Application.persistentDataPath = persistentDataPath;
            Application.sQuit = false;
            Random.InitState(0);
        }

        // What a prefab of the game's Resources holds, made when it is first loaded.
        public static void AddPrefab(string path, Action<GameObject> fill) => Resources.Prefabs[path] = fill;
        // An event that an animation clip calls on its object's scripts, that long after its state starts.
        public static void AddAnimationEvent(string state, float time, string method) => Animator.Events[state] = new System.Collections.Generic.KeyValuePair<string, float>(method, time);
        public static void AddScene(string name, Action build) => SceneManager.BuildList.Add(new System.Collections.Generic.KeyValuePair<string, Action>(name, build));
        public static void OpenScene(string name) => SceneManager.Load(name);
        // Each frame runs as a task on the frame scheduler, so continuations made in it come back to the loop.
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                var frame = new System.Threading.Tasks.Task(World.Step);
                frame.RunSynchronously(World.Scheduler);
                if (frame.IsFaulted) throw frame.Exception.InnerException;
            }
        }
        public static void Wait(float seconds) => Step(Math.Max(1, (int)Math.Ceiling(seconds / Time.Step - 1e-3)));
        public static void PressKey(KeyCode key) { Input.Press(key); Step(); }

        // The active object of that name drawn last (the topmost), without making a placeholder.
        public static GameObject FindActive(string name) => World.AllObjects(false).LastOrDefault(g => g.name == name);

        static GameObject Target(string name, out string why)
        {
            GameObject go = FindActive(name);
            Graphic graphic = go == null ? null : go.GetComponents<Graphic>().FirstOrDefault();
            why = go == null ? "no active object '" + name + "'"
                : graphic == null || !graphic.enabled || !graphic.raycastTarget ? "'" + name + "' takes no pointer" : null;
            return why == null ? go : null;
        }

        static void Send(GameObject target, EventTriggerType type, PointerEventData data)
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                bool handled = false;
                foreach (EventTrigger trigger in t.gameObject.GetComponents<EventTrigger>().Where(e => e.enabled))
                {
                    handled = true;
                    trigger.Handle(type, data);
                }
                if (type == EventTriggerType.PointerClick)
                    foreach (Button button in t.gameObject.GetComponents<Button>().Where(b => b.enabled && b.interactable))
                    {
                        handled = true;
                        button.onClick.Invoke();
                    }
                if (handled) return;
            }
        }

        public static string Click(string name)
        {
            GameObject go = Target(name, out string why);
            if (go == null) return why;
            Input.mousePosition = go.transform.position;
            var data = new PointerEventData { pointerPress = go, pointerEnter = go, rawPointerPress = go, position = go.transform.position, pressPosition = go.transform.position, pressEventCamera = Camera.main };
            Send(go, EventTriggerType.PointerDown, data);
            Send(go, EventTriggerType.PointerUp, data);
            Send(go, EventTriggerType.PointerClick, data);
            Step();
            return null;
        }

        // The topmost active object that takes the pointer at a screen point (its rect around its position).
        static GameObject At(Vector2 point) => World.AllObjects(false).LastOrDefault(g =>
        {
            Graphic graphic = g.GetComponents<Graphic>().FirstOrDefault();
            var t = (RectTransform)g.transform;
            Vector2 half = new Vector2(t.sizeDelta.x * t.localScale.x, t.sizeDelta.y * t.localScale.y) / 2;
            Vector2 p = point - (Vector2)t.position;
            return graphic != null && graphic.enabled && graphic.raycastTarget && Math.Abs(p.x) <= half.x && Math.Abs(p.y) <= half.y;
        });

        public static string Drag(string name, float x, float y)
        {
            GameObject go = Target(name, out string why);
            if (go == null) return why;
            Vector2 start = go.transform.position, end = new Vector2(x, y);
            var data = new PointerEventData { pointerPress = go, pointerDrag = go, pointerEnter = go, position = start, pressPosition = start, pressEventCamera = Camera.main, dragging = true };
            Input.mousePosition = start;
            Send(go, EventTriggerType.PointerDown, data);
            Send(go, EventTriggerType.BeginDrag, data);
            const int steps = 5;
            GameObject hover = go;
            for (int i = 1; i <= steps; i++)
            {
                Step();
                Vector2 p = Vector2.Lerp(start, end, i / (float)steps);
                data.delta = p - data.position;
                data.position = p;
                Input.mousePosition = p;
                Send(go, EventTriggerType.Drag, data);
                GameObject under = At(p);
                if (under != hover)
                {
                    if (hover != null) Send(hover, EventTriggerType.PointerExit, data);
                    if (under != null) Send(under, EventTriggerType.PointerEnter, data);
                    hover = under;
                }
            }
            Send(go, EventTriggerType.EndDrag, data);
            Send(go, EventTriggerType.PointerUp, data);
            Step();
            return null;
        }

        // Where the named object stands on the screen (the point a drag takes), as a player would see it.
        public static string Where(string name)
        {
            GameObject go = FindActive(name);
            if (go == null) return "no active object '" + name + "'";
            Vector3 p = go.transform.position;
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} at {1} {2}", name, p.x, p.y);
        }

        // A public method of a component on the named object, as a scene's button event would call it.
        public static string Call(string objectName, string method, string argument)
        {
            GameObject go = FindActive(objectName);
            if (go == null) return "no active object '" + objectName + "'";
            int count = argument == null ? 0 : 1;
            foreach (Component c in go.mComponents.ToList())
            {
                MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(x => x.Name == method &&
                    x.GetParameters().Length >= count && x.GetParameters().Skip(count).All(p => p.IsOptional));
                if (m == null) continue;
                object[] args = m.GetParameters().Select(p => p.DefaultValue).ToArray();
                if (count == 1)
                {
                    Type pt = m.GetParameters()[0].ParameterType;
                    args[0] = pt.IsEnum ? Enum.Parse(pt, argument) : Convert.ChangeType(argument, pt, System.Globalization.CultureInfo.InvariantCulture);
                }
                World.Call(c, () => m.Invoke(c, args.Length == 0 ? null : args));
                Step();
                return null;
            }
            return "no public method " + method + " on '" + objectName + "'";
        }
    }
}
