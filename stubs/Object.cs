// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1 }

    public class Object
    {
        string _name;
        internal bool destroyed;
        public virtual string name { get => _name; set => _name = value; }
        public HideFlags hideFlags;

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        public static Object Instantiate(Object original) => EngineLoop.Clone(original);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = (GameObject)EngineLoop.Clone(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>Removes the object at the end of the frame; a GameObject takes its children with it.</summary>
        public static void Destroy(Object obj) { if (obj) EngineLoop.pendingDestroy.Add(obj); }

        /// <summary>
        /// Only components are searched, so asking for GameObject gives an empty array, while Unity
        /// returns the active GameObjects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            EngineLoop.components.Where(c => c is T && c.gameObject.activeInHierarchy).Cast<T>().ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool _inactive;
        public Transform transform { get; private set; }
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            EngineLoop.objects.Add(this);
            foreach (var t in components.Where(t => t != typeof(RectTransform) && t != typeof(Transform)))
                AddComponent(t);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            EngineLoop.components.Add(c);
        }

        public bool activeSelf => !_inactive;
        public bool activeInHierarchy => !_inactive && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes here. Unity's SetActive also runs OnEnable or OnDisable on the
        /// object's components, and Awake on first activation, which this stub does not.
        /// </summary>
        public void SetActive(bool value) { _inactive = !value; }
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the required components first, then fills null serialized fields as Unity's serializer does.</summary>
        public Component AddComponent(Type type)
        {
            // This method calls no Awake or OnEnable itself, whereas Unity's AddComponent runs
            // Awake at once when the object is active.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (components.All(c => !r.m_Type0.IsInstanceOfType(c)))
                    AddComponent(r.m_Type0);
            var ctor = type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, Type.EmptyTypes);
            var c = (Component)(ctor != null ? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type));
            EngineLoop.FillSerializedFields(c);
            Attach(c);
            return c;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        /// <summary>
        /// This stub returns components found on inactive objects, this one included, whereas
        /// Unity's default returns a component only from an active GameObject.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>Calls the named method, public or not, on every MonoBehaviour of the object.</summary>
        public void SendMessage(string methodName)
        {
            if (!EngineLoop.Send(this, methodName))
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        /// <summary>Clips carry no curves in the stand-in, so sampling changes nothing.</summary>
        public void SampleAnimation(AnimationClip clip, float time) { }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        internal virtual void EngineAwake() { }
    }

    public class Behaviour : Component
    {
        internal bool disabled;
        /// <summary>
        /// Setting enabled only flips the flag, while Unity's setter also calls OnEnable or
        /// OnDisable.
        /// </summary>
        public bool enabled { get => !disabled; set => disabled = !value; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal override void EngineAwake() => EngineLoop.Call(this, "Awake");

        public void Invoke(string methodName, float time) => EngineLoop.invokes.Add(new EngineLoop.Scheduled(this, methodName, Time.time + time, -1));
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.invokes.Add(new EngineLoop.Scheduled(this, methodName, Time.time + time, repeatRate));
        public void CancelInvoke(string methodName) => EngineLoop.invokes.RemoveAll(s => s.owner == this && s.method == methodName);

        /// <summary>Runs at once to the first yield.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            EngineLoop.Resume(co);
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var co = StartCoroutine((IEnumerator)EngineLoop.Find(GetType(), methodName, 0).Invoke(this, null));
            co.name = methodName;
            return co;
        }

        public void StopCoroutine(string methodName) => EngineLoop.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal float resumeAt;
        internal int resumeFrame;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform() { }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Transform parent => _parent;

        /// <summary>Keeps the world position and rotation.</summary>
        public void SetParent(Transform p)
        {
            // Only world position and rotation are kept. Unity's SetParent also adjusts localScale
            // to keep the world scale, which this stub leaves unchanged.
            var pos = position; var rot = rotation;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            position = pos; rotation = rot;
        }

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition);
            set
            {
                if (_parent == null) { localPosition = value; return; }
                var s = _parent.lossyScale;
                var v = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
                localPosition = new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        /// <summary>A zero direction leaves the rotation as it is.</summary>
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);

        void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(dir, worldUp);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>Centred on the transform's position.</summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
