// A stand-in for the Unity engine: objects, game objects, components, scripts and transforms.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The base of everything the engine holds; it makes copies of game objects and removes them.
    /// </summary>
    public class Object
    {
        public string name;

        /// <summary>
        /// True for an object that is there, as in "if (GameObject.Find(...))".
        /// </summary>
        public static implicit operator bool(Object obj) => !(obj is null);

        /// <summary>
        /// Puts a copy of original, with its own copies of its components, into the scene.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.SetActive(original.activeSelf);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component component in original.components)
            {
                copy.components.Add(component.CopyFor(copy));
            }
            return copy;
        }

        /// <summary>
        /// Takes the object out of the scene; nothing happens for null.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            if (obj != null)
            {
                Engine.scene.Remove(obj);
            }
        }
    }

    /// <summary>
    /// A thing in the scene: a name, a tag, its one Transform and its components.
    /// </summary>
    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        /// <summary>
        /// A new object joins the scene.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            Engine.scene.Add(this);
        }

        public bool activeSelf => active;

        public void SetActive(bool value)
        {
            active = value;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// The first component of type T, or of a type derived from it; null where there is none.
        /// </summary>
        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// The first active object in the scene with that name.
        /// </summary>
        public static GameObject Find(string name) => Engine.scene.Find(o => o.active && o.name == name);

        /// <summary>
        /// The first active object in the scene with that tag.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.scene.Find(o => o.active && o.tag == tag);

        /// <summary>
        /// Calls the method of that name on each of the object's scripts that has one.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in components.ToArray())
            {
                (component as MonoBehaviour)?.Call(methodName, value);
            }
        }

        internal bool live => active && Engine.scene.Contains(this);
    }

    /// <summary>
    /// A part of a game object.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal virtual Component CopyFor(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    /// <summary>
    /// A script; the player loop calls its messages (Awake, Start, Update, ...) by name.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Calls the method of that name, private or public, where the object is active and in
        /// the scene.
        /// </summary>
        internal void Call(string methodName, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && gameObject.live)
            {
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }

        internal override Component CopyFor(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.CopyFor(owner);
            copy.awoken = false;
            copy.started = false;
            return copy;
        }
    }

    public enum Space
    {
        World,
        Self
    }

    /// <summary>
    /// Where an object stands and how it is turned.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        /// <summary>
        /// Moves along the object's own axes.
        /// </summary>
        public void Translate(float x, float y, float z)
        {
            position += rotation * new Vector3(x, y, z);
        }

        /// <summary>
        /// Turns by Euler angles about the object's own axes, or the world's.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            Quaternion turn = Quaternion.Euler(xAngle, yAngle, zAngle);
            rotation = relativeTo == Space.World ? turn * rotation : rotation * turn;
        }

        /// <summary>
        /// Turns the object about an axis through point, moving it round that point.
        /// </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        /// <summary>
        /// Turns the object's forward towards the point, with its up leaning to the world's.
        /// </summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.magnitude > 0)
            {
                rotation = Quaternion.LookRotation(direction, Vector3.up);
            }
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }
    }
}
