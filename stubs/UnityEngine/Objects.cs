// Stand-in for the Unity engine: objects, components and scripts, with only the members that src/ and the example use.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original) =>
            Instantiate(original, original.transform.position, original.transform.rotation);

        // Clones the object with its children and components, their field values copied, and wakes the clone.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = Clone(original, original.name + "(Clone)");
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Wake(clone.Tree());
            return clone;
        }

        static GameObject Clone(GameObject original, string name)
        {
            var clone = new GameObject(name) { tag = original.tag, active = original.active };
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                copy.awake = copy.started = false;
                clone.components.Add(copy);
            }
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, child.gameObject.name).transform.SetParent(clone.transform);
            }
            return clone;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            if (!(obj is null))
            {
                Engine.doomed.Add((obj, Time.time + t));
            }
        }

        /// <summary>
        /// This stub takes only a GameObject, so a component passed as target fails the cast,
        /// whereas Unity accepts a component and keeps its object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept, prefab;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.Objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only Awake runs when an object is shown; unlike Unity, the stub calls neither OnEnable
        /// nor OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value)
            {
                Engine.Wake(Tree());
            }
        }

        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.Wake(new[] { this });
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// An undefined tag gives an empty array in this stub; Unity throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.Objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        // Calls the method on every script of this object, as Unity's buttons and animation events do.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
            {
                received |= Engine.Call(script, methodName, value);
            }
            // This stub throws when no script receives the message; Unity by default only logs an
            // error and carries on.
            if (!received)
            {
                throw new System.MissingMethodException(name + " has no receiver for " + methodName);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal bool awake, started;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        /// <summary>
        /// This stub includes components on inactive children, whereas Unity's default skips them.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component =>
            gameObject.Tree().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class MonoBehaviour : Component
    {
        // Runs the coroutine to its first yield now; the engine resumes it after Update.
        public void StartCoroutine(string methodName)
        {
            var routine = (IEnumerator)GetType().GetMethod(methodName, Engine.Any).Invoke(this, null);
            Engine.Resume(this, routine);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public void LookAt(Transform target)
        {
            Vector3 forward = (target.position - position).normalized;
            Vector3 right = Vector3.Cross(Vector3.up, forward).normalized;
            rotation = new Quaternion(right, Vector3.Cross(forward, right), forward);
        }
    }

    public class RectTransform : Transform
    {
    }
}
