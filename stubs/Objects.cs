// Stand-in for Unity, not Unity's code: objects, components, behaviours and the transform
// hierarchy that the game's scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed && !(obj is Component c && c.gameObject.destroyed);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = source.Clone(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T ?? (T)(Object)copy.components[source.components.IndexOf(original as Component)];
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Host.Destroy(obj, t);
        }

        internal Object Copy()
        {
            return (Object)MemberwiseClone();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        // A disabled behaviour gets no FixedUpdate or Update; its coroutines go on.
        public bool enabled = true;

        public void StartCoroutine(IEnumerator routine)
        {
            Host.StartCoroutine(routine, gameObject);
        }

        // Stops the coroutines started on this behaviour's object.
        public void StopAllCoroutines()
        {
            Host.StopCoroutines(gameObject);
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }

        // Calls the script's method of that name, public or private, as Unity sends its messages.
        internal void Send(string message, object[] args)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public int layer;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here; unlike Unity, no OnEnable or OnDisable message goes to
            // the scripts of this object or its children.
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            (component as MonoBehaviour)?.Send("Awake", null);
            return component;
        }

        // Copies this object with its components and children; a top-level copy is active.
        internal GameObject Clone(Transform parent)
        {
            // Unity gives a copy its original's activeSelf, so an inactive original yields an
            // inactive copy; this stub forces the top copy on. The copied behaviours also get no
            // Awake here, while Unity sends Awake to the scripts of an active copy.
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name) { layer = layer, activeSelf = parent == null || activeSelf };
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.rotation = transform.rotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                Component twin = (Component)component.Copy();
                twin.gameObject = copy;
                if (twin is MonoBehaviour behaviour) behaviour.started = false;
                copy.components.Add(twin);
            }
            foreach (Transform child in transform)
            {
                child.gameObject.Clone(copy.transform);
            }
            return copy;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform parent;
        internal Vector3 localPosition;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // A child's position is its parent's plus its local position.
        public Vector3 position
        {
            get
            {
                // Unlike Unity, the parent's rotation and scale play no part in this sum.
                Vector3 origin = parent == null ? new Vector3(0, 0, 0) : parent.position;
                return new Vector3(origin.x + localPosition.x, origin.y + localPosition.y, origin.z + localPosition.z);
            }
            set
            {
                Vector3 origin = parent == null ? new Vector3(0, 0, 0) : parent.position;
                localPosition = new Vector3(value.x - origin.x, value.y - origin.y, value.z - origin.z);
            }
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }
}
