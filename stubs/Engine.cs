// Stand-in for the Unity engine: the scene, the frame loop that the host runs, and the input it sets.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> waking = new List<MonoBehaviour>();
        internal static readonly List<(Object obj, double at)> destroying = new();
        static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        static readonly List<(IEnumerator routine, MonoBehaviour owner, double at)> coroutines = new();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static double time;

        // Runs frames: Awake then Start for new scripts, Update, due coroutines, trigger messages, destruction.
        public static void Step(int frames = 1)
        {
            for (; frames > 0; frames--)
            {
                time += Time.deltaTime;
                var woken = waking.ToList();
                waking.Clear();
                // Awake runs here, at the next frame and just before Start, whereas Unity calls
                // Awake as soon as the component is added.
                woken.ForEach(script => Call(script, "Awake"));
                woken.ForEach(script => Call(script, "Start"));
                scripts.AddRange(woken);
                foreach (MonoBehaviour script in scripts.ToList())
                    Call(script, "Update");
                // The snapshot is taken after Update. So a coroutine started during this frame's
                // Update with a zero wait resumes again in the same frame, whereas Unity resumes
                // it in the next frame.
                foreach (var coroutine in coroutines.ToList())
                    if (coroutine.at <= time && coroutines.Remove(coroutine))
                        Resume(coroutine.routine, coroutine.owner);
                SendTriggers();
                Input.mouseDown = false;
                foreach (var item in destroying.Where(item => item.at <= time).ToList())
                {
                    destroying.Remove(item);
                    if (item.obj is GameObject obj)
                        Remove(obj);
                    else if (item.obj is Component component)
                        component.gameObject.components.Remove(component);
                }
                scripts.RemoveAll(script => script.gameObject.destroyed);
                coroutines.RemoveAll(coroutine => coroutine.owner.gameObject.destroyed);
            }
        }

        // Empties the scene and resets the input.
        public static void Clear()
        {
            objects.Clear();
            waking.Clear();
            destroying.Clear();
            scripts.Clear();
            coroutines.Clear();
            touching.Clear();
            Input.axes.Clear();
            Input.mouseDown = false;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        internal static void Resume(IEnumerator routine, MonoBehaviour owner)
        {
            if (routine.MoveNext())
                coroutines.Add((routine, owner, time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
        }

        // OnTriggerEnter goes to both objects once, when a trigger and another collider begin to overlap.
        static void SendTriggers()
        {
            var now = new HashSet<(Collider, Collider)>();
            List<Collider> colliders = Physics.Colliders().ToList();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Overlaps(b, a.transform.position)
                        && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        Send(a.gameObject, b);
                        Send(b.gameObject, a);
                    }
                }
            touching = now;
        }

        static void Send(GameObject obj, Collider other) =>
            obj.components.OfType<MonoBehaviour>().ToList().ForEach(script => Call(script, "OnTriggerEnter", other));

        static void Call(MonoBehaviour script, string message, params object[] args)
        {
            if (!script.gameObject.destroyed)
                script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static void Remove(GameObject obj)
        {
            obj.components.OfType<MonoBehaviour>().ToList().ForEach(script => Call(script, "OnDestroy"));
            obj.destroyed = true;
            objects.Remove(obj);
            obj.transform.children.ToList().ForEach(child => Remove(child.gameObject));
            obj.transform.SetParent(null);
        }
    }

    // Keyboard and mouse, as the host sets them.
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        // A left click, seen in the next frame only.
        public static bool mouseDown;

        /// <summary>
        /// An axis that was never set reads 0 here, whereas Unity throws for an axis that is not
        /// set up. There is no smoothing either.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }
}
