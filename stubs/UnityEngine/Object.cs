// Stands in for the engine's scripting API (UnityEngine): objects, components and their hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Gone(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Gone(o);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Copy(original, null);
        /// <summary>
        /// The rotation is ignored here, unlike Unity, which gives the copy that rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Copy(original, position);

        // Copies the whole GameObject; fields that point into the original point into the copy.
        static T Copy<T>(T original, Vector3? position) where T : Object
        {
            var root = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = root.Copy(null, map);
            copy.transform.position = position ?? root.transform.position;
            // The copy is always made active here; Unity keeps the original's active state, so an
            // inactive prefab gives an inactive copy.
            copy.SetActive(true);
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mine)) f.SetValue(c, mine);
            foreach (var b in map.Values.OfType<MonoBehaviour>())
                if (b.gameObject.activeInHierarchy) b.Wake();
            return (T)map[original];
        }

        public static void Destroy(Object obj, float t = 0) => PlayerLoop.Destroy(obj, t);
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => PlayerLoop.Live().SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public int layer;
        /// <summary>
        /// Any string is taken as a tag here, unlike Unity, which throws for a tag the project does
        /// not define.
        /// </summary>
        public string tag;
        internal bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        internal bool activeInHierarchy => activeSelf && !destroyed && (transform.parent?.gameObject.activeInHierarchy ?? true);
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component, new()
        {
            // Unity runs Awake at once when a component is added to an active object; here it
            // waits for the next frame's Wake.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Tree().SelectMany(g => g.components).OfType<T>().ToArray();
        IEnumerable<GameObject> Tree() => transform.children.Where(t => t.gameObject.activeSelf).SelectMany(t => t.gameObject.Tree()).Prepend(this);
        public static GameObject FindGameObjectWithTag(string tag) => PlayerLoop.Live().FirstOrDefault(g => g.tag == tag);

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(name) { layer = layer, tag = tag, activeSelf = activeSelf };
            map[this] = go;
            map[transform] = go.transform;
            go.transform.Place(parent, transform.local, transform.localAngle);
            foreach (var c in components.Where(c => !(c is Transform)))
                go.components.Add((Component)(map[c] = c.Copy(go)));
            foreach (var t in transform.children) t.gameObject.Copy(go.transform, map);
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        internal virtual Component Copy(GameObject go)
        {
            // All fields, private ones too, are copied here; Unity's Instantiate copies only
            // serialized fields.
            var c = (Component)MemberwiseClone();
            c.gameObject = go;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;
        internal List<IEnumerator> routines = new List<IEnumerator>();

        public void StartCoroutine(string methodName)
        {
            var routine = (IEnumerator)Call(methodName);
            if (routine.MoveNext()) routines.Add(routine);
        }
        public void StopAllCoroutines() => routines.Clear();

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
        }

        // Calls the named method, private ones too, where the behaviour has it.
        internal object Call(string method, params object[] args)
        {
            var key = (GetType(), method);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal override Component Copy(GameObject go)
        {
            var c = (MonoBehaviour)base.Copy(go);
            c.awoken = c.started = false;
            c.routines = new List<IEnumerator>();
            return c;
        }
    }

    public class Transform : Component
    {
        internal Vector3 local;
        internal float localAngle;
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        float angle => localAngle + (_parent?.angle ?? 0);

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double a = degrees * Math.PI / 180, cos = Math.Cos(a), sin = Math.Sin(a);
            return new Vector3((float)(v.x * cos - v.y * sin), (float)(v.x * sin + v.y * cos), v.z);
        }

        public Vector3 position
        {
            get => _parent is null ? local : _parent.position + Turn(local, _parent.angle);
            set => local = _parent is null ? value : Turn(value - _parent.position, -_parent.angle);
        }

        public Vector3 up
        {
            get => Turn(new Vector3(0, 1), angle);
            set => localAngle += (float)(Math.Atan2(-value.x, value.y) * 180 / Math.PI) - angle;
        }

        public Transform parent
        {
            get => _parent;
            set
            {
                for (var t = value; !(t is null); t = t._parent)
                    if (t == this)
                    {
                        Debug.Log("Error: " + gameObject.name + " can't be a child of its own child " + value.gameObject.name);
                        return;
                    }
                var (p, a) = (position, angle);
                _parent?.children.Remove(this);
                Place(value, p, a - (value?.angle ?? 0));
                position = p;
            }
        }

        internal void Place(Transform parent, Vector3 position, float angle)
        {
            _parent = parent;
            parent?.children.Add(this);
            local = position;
            localAngle = angle;
        }

        /// <summary>
        /// Only a direct child's name matches here; Unity's Find also takes a path such as a/b.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(t => t.gameObject.name == name);
        public Transform GetChild(int index) => children[index];
        public void Translate(float x, float y, float z) => position += Turn(new Vector3(x, y, z), angle);
        public void Translate(Vector3 translation) => Translate(translation.x, translation.y, translation.z);
        /// <summary>
        /// Only the z angle is kept here; Unity also turns about x and y.
        /// </summary>
        public void Rotate(float x, float y, float z) => localAngle += z;
        public void Rotate(Vector3 eulers) => localAngle += eulers.z;
    }
}
