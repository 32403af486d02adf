// A plain stand-in for the Unity engine: objects, components and transforms.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        static bool Alive(Object o)
        {
            return (object)o != null && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return Alive(a) ? (object)a == b : !Alive(b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return Alive(o);
        }

        public static void Destroy(Object obj, float t = 0)
        {
            Engine.destroys.Add((obj, Time.time + t));
        }

        internal virtual void Kill()
        {
            destroyed = true;
        }

        public static GameObject Instantiate(GameObject original)
        {
            var copy = original.Copy();
            copy.name = original.name + "(Clone)";
            // Unity gives the clone the original's active state; this stub always makes the clone
            // active.
            copy.activeSelf = true;
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static T FindObjectOfType<T>()
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>()
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public Transform transform { get; private set; }
        public int layer;
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;

        internal bool activeInHierarchy => activeSelf && !destroyed && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// This stub only sets the flag, while Unity also sends OnEnable or OnDisable to the
        /// object's scripts when its activity changes.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            foreach (var f in typeof(T).GetFields())
            {
                if (typeof(UnityEventBase).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null)
                {
                    f.SetValue(c, System.Activator.CreateInstance(f.FieldType));
                }
            }
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Unity's GetComponentInChildren skips inactive objects by default; this stub also
        /// searches inactive children, and the object itself when it is inactive.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            return components.OfType<T>().Concat(transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()))
                .FirstOrDefault(c => c != null);
        }

        internal override void Kill()
        {
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            transform.children.ToList().ForEach(c => c.gameObject.Kill());
            transform.parent?.children.Remove(transform);
            Engine.objects.Remove(this);
        }

        internal GameObject Copy()
        {
            var copy = new GameObject(name) { layer = layer, activeSelf = activeSelf };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (var c in components.Where(c => c != transform))
            {
                var k = c.Copy();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            foreach (var child in transform.children)
            {
                var k = child.gameObject.Copy().transform;
                k.parent = copy.transform;
                copy.transform.children.Add(k);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            if (destroyed)
            {
                // Unity reports this case with its MissingReferenceException; this stub throws
                // InvalidOperationException instead.
                throw new System.InvalidOperationException("The " + GetType().Name + " has been destroyed but is still accessed.");
            }
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        internal Component Copy()
        {
            var c = (Component)MemberwiseClone();
            if (c is MonoBehaviour b)
            {
                b.started = false;
            }
            return c;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so changing it sends no OnEnable or OnDisable, which setting Unity's
        /// enabled property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal void Send(string method, params object[] args)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Repeat { target = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }
    }

    public enum Space
    {
        Self,
    }

    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get; internal set; }

        public Vector3 position
        {
            get => (object)parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = (object)parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => (object)parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = (object)parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value);
        }

        public Vector3 right => rotation * Vector3.right;

        public void SetParent(Transform p)
        {
            var pos = position;
            var rot = rotation;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position);
        }
    }

    public class RectTransform : Transform
    {
    }
}
