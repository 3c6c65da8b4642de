// Stand-in for the Unity engine: objects, game objects, components and transforms.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Models engine objects, game objects, components and a transform hierarchy. World position,
    /// rotation and scale are composed from each parent's local values, and creating, waking and
    /// enabling components is handed to EngineHost.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        internal virtual bool Dead => destroyed;
        static bool IsDead(Object o) => ReferenceEquals(o, null) || o.Dead;

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || IsDead(a) && IsDead(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// Returns the bare name, whereas Unity's ToString adds the type in parentheses after it.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object o, float t = 0) => EngineHost.destroyQueue.Add((o, Time.time + t));

        public static void DontDestroyOnLoad(Object o) => (o as GameObject ?? ((Component)o).gameObject).kept = true;

        /// <summary>
        /// Only a GameObject can be passed here; Unity can also instantiate a component, cloning
        /// its object and returning the copied component.
        /// </summary>
        public static Object Instantiate(Object original) => EngineHost.Clone((GameObject)original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            EngineHost.Clone((GameObject)original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept, asset = EngineHost.buildingAssets;
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name = "GameObject", params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            foreach (var t in types.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            EngineHost.components.Add(c);
            return c;
        }

        public Component AddComponent(Type t)
        {
            var c = Attach((Component)Activator.CreateInstance(t, true));
            EngineHost.Wake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type t) => components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            void Walk(GameObject g)
            {
                if (!g.activeInHierarchy) return;
                found.AddRange(g.GetComponents<T>());
                foreach (var child in g.transform.children) Walk(child.gameObject);
            }
            Walk(this);
            return found.ToArray();
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // No OnDisable is sent when an object is deactivated, unlike Unity.
            if (activeInHierarchy) EngineHost.Activate(this);
        }

        /// <summary>
        /// A message that no component receives is silently ignored here, whereas Unity's
        /// SendMessage by default logs an error.
        /// </summary>
        public void SendMessage(string method, object value = null)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour) EngineHost.Send(c, method, value == null ? new object[0] : new[] { value });
        }

        /// <summary>
        /// Matches the whole name only; Unity's Find also accepts a path such as "Parent/Child".
        /// </summary>
        public static GameObject Find(string name) =>
            EngineHost.components.OfType<Transform>().Select(t => t.gameObject)
                .FirstOrDefault(g => !g.Dead && !g.asset && g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool Dead => destroyed || gameObject.destroyed;

        public Component GetComponent(Type t) => gameObject.GetComponent(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        // Called when the component becomes enabled on an active object (engine parts start playing here).
        internal virtual void OnEnabled() { }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                // Turning a behaviour off sends no OnDisable here, unlike Unity.
                if (value && awoken && gameObject.activeInHierarchy) EngineHost.Enable(this);
            }
        }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        /// <summary>
        /// Looks only for a direct child with exactly that name; Unity's child lookup also follows
        /// slash-separated paths.
        /// </summary>
        public Transform FindChild(string n) => children.FirstOrDefault(c => c.name == n);

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (_parent != null) _parent.children.Remove(this);
            _parent = p;
            if (p != null) p.children.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            Vector3 ps = p == null ? Vector3.one : p.lossyScale;
            localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
        }

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return _parent == null ? local : _parent.TransformPoint(local);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = (_parent == null ? p : _parent.InverseTransformPoint(p)) - localPosition;
            Vector3 v = Quaternion.Inverse(localRotation) * inParent;
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.Self ? rotation * translation : translation;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }
}
