// Stand-in for the Unity engine: objects, their components and transforms, and scripts.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// There is no == overload here, so a destroyed object never compares equal to null as it does
    /// in Unity.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        public override string ToString() => $"{name} ({GetType().FullName})";

        // Copies the object with its tag, its components' fields and its children.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Clone("(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        // Removed at the end of the frame t seconds on, an object with its children.
        public static void Destroy(Object obj, float t = 0) => Engine.destroying.Add((obj, Engine.time + t));

        // There is one scene and it is never unloaded.
        public static void DontDestroyOnLoad(Object target) { }
    }

    public enum PrimitiveType { Cube }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            // The Transform is kept out of the component list, so GetComponent<Transform>() gives
            // null here, whereas Unity returns the transform.
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)Add(Activator.CreateInstance<T>());

        Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour script)
                Engine.waking.Add(script);
            return component;
        }

        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);

        // A cube of one unit with a box collider.
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var primitive = new GameObject(type.ToString());
            primitive.AddComponent<BoxCollider>();
            return primitive;
        }

        internal GameObject Clone(string suffix)
        {
            var copy = new GameObject(name + suffix) { tag = tag };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (Component component in components)
                copy.Add(component.Copy());
            foreach (Transform child in transform.children)
                child.gameObject.Clone("").transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // Looks on this object first, then down its children.
        public T GetComponentInChildren<T>() where T : class
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                found ??= child.GetComponentInChildren<T>();
            return found;
        }

        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        internal Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * new Vector3(1, 0, 0);

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        // Turns about its own axes.
        public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 oldPosition = position;
            Quaternion oldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = oldPosition;
                rotation = oldRotation;
            }
        }
    }

    public class MonoBehaviour : Component
    {
        // Runs at once up to the first yield.
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine, this);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        // Nothing is drawn.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
