// A plain stand-in for the Unity engine: objects, components, scripts and the attributes the scripts use.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static void DestroyObject(Object obj)
        {
            // Destroys the object at once here, children included, while Unity defers destruction
            // to the end of the frame.
            if (obj != null) obj.Destroy();
        }

        /// <summary>
        /// A component passed here throws InvalidCastException, while Unity keeps the component's
        /// GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        internal virtual void Destroy() => destroyed = true;

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool activeSelfValue = true;
        public string tag;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => activeSelfValue;
        // Active in the hierarchy: the object and all its parents are active.
        public bool active => activeSelfValue && (transform.parent == null || transform.parent.gameObject.active);
        /// <summary>
        /// Only sets the flag here; Unity also sends OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => activeSelfValue = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component, new() => (T)Add(typeof(T));

        Component Add(System.Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(need.type.IsInstanceOfType)) Add(need.type);
            var component = (Component)System.Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            // Awake runs at once here, even on an inactive object, while Unity waits until the
            // object is active.
            if (component is MonoBehaviour) Engine.Call(component, "Awake");
            return component;
        }

        internal override void Destroy()
        {
            base.Destroy();
            Engine.objects.Remove(this);
            foreach (var component in components) component.destroyed = true;
            foreach (var child in transform.children.ToList()) child.gameObject.Destroy();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        // What the engine itself does to this component on each fixed step.
        internal virtual void Step(float dt) { }

        internal override void Destroy()
        {
            base.Destroy();
            gameObject.components.Remove(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.Schedule(this, methodName, time);
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPosition;
        Quaternion localRotation = Quaternion.identity;

        // Host side: the current position and rotation become the offsets from the parent.
        public void SetParent(Transform newParent)
        {
            parent = newParent;
            // A null parent throws, and the old parent keeps this child in its list, while Unity
            // accepts null and detaches the child from its old parent.
            newParent.children.Add(this);
        }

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

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        public void LookAt(Transform target)
        {
            Vector3 to = target.position - position;
            if (to.sqrMagnitude == 0) return;
            rotation = Quaternion.Euler(-System.MathF.Asin(to.y / to.magnitude) * Mathf.Rad2Deg, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg, 0);
        }

        public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);
    }

    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : System.Attribute
    {
        public readonly System.Type type;
        public RequireComponent(System.Type type) => this.type = type;
    }

    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : System.Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspector : System.Attribute { }
}
