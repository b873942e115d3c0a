// Stand-in for the Unity engine: the frame loop and host side (EngineLoop), messages, Invoke and coroutines,
// the serializer's filling and copying of fields, Time, Input, Application, Debug and Gizmos.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Not Unity API: the host's side of the engine, which the example and the tests call.</summary>
    public static class EngineLoop
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<Scheduled> invokes = new List<Scheduled>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static Dictionary<string, Action> levels = new Dictionary<string, Action>();
        internal static AsyncOperation loading;
        internal static int frame;

        internal class Scheduled
        {
            internal MonoBehaviour owner; internal string method; internal float due, rate;
            internal Scheduled(MonoBehaviour owner, string method, float due, float rate) { this.owner = owner; this.method = method; this.due = due; this.rate = rate; }
        }

        /// <summary>Forgets every object, time, input, level and gizmo record.</summary>
        public static void Reset()
        {
            objects.Clear(); components.Clear(); pendingDestroy.Clear(); invokes.Clear(); coroutines.Clear();
            levels.Clear(); loading = null; frame = 0;
            Time.time = Time.deltaTime = 0;
            Input.Clear();
            Gizmos.drawn.Clear();
            Physics.touching.Clear();
            Application.quitRequested = false;
        }

        /// <summary>The build settings: a level name and the code that creates that level's objects.</summary>
        public static void AddLevel(string name, Action build) => levels[name] = build;

        static bool Runs(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && !(c is Behaviour b && b.disabled);

        static void Each(string message)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour && c.started && Runs(c)) Call(c, message);
        }

        /// <summary>Runs one frame.</summary>
        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.TakeEdges();
            for (int i = 0; i < components.Count; i++)
            {
                var c = components[i];
                if (!c.awoken && !c.destroyed && c.gameObject.activeInHierarchy) { c.awoken = true; c.EngineAwake(); }
            }
            for (int i = 0; i < components.Count; i++)
            {
                var c = components[i];
                if (c.awoken && !c.started && Runs(c)) { c.started = true; if (c is MonoBehaviour) Call(c, "Start"); }
            }
            // FixedUpdate is sent exactly once per Step, whatever deltaTime is, and bodies move
            // right after it. Unity runs FixedUpdate and physics on its fixed timestep instead,
            // zero or more times per frame.
            Each("FixedUpdate");
            foreach (var body in components.OfType<Rigidbody>().Where(Runs).ToArray())
                body.transform.position += body.velocity * deltaTime;
            Physics.SendTriggers();
            Each("Update");
            foreach (var s in invokes.ToArray())
            {
                if (s.owner.destroyed) { invokes.Remove(s); continue; }
                if (s.due > Time.time + 1e-4f) continue;
                if (s.rate < 0) invokes.Remove(s); else s.due += s.rate;
                // A message method that throws has its exception rethrown through Call, which ends
                // the whole Step. Unity logs such an exception and goes on with the other
                // behaviours.
                Call(s.owner, s.method);
            }
            foreach (var co in coroutines.ToArray())
                if (co.resumeFrame < frame && co.resumeAt <= Time.time + 1e-4f) Resume(co);
            foreach (var anim in components.OfType<Animation>().Where(Runs).ToArray())
                anim.Advance(deltaTime);
            Each("LateUpdate");
            loading?.Advance();
            foreach (var o in pendingDestroy.ToArray()) Remove(o);
            pendingDestroy.Clear();
        }

        internal static void Remove(Object o)
        {
            if (o.destroyed) return;
            if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                components.Remove(c);
                return;
            }
            var go = (GameObject)o;
            foreach (Transform child in go.transform) Remove(child.gameObject);
            foreach (var comp in go.components.ToArray()) Remove(comp);
            go.destroyed = true;
            go.transform._parent?.children.Remove(go.transform);
            objects.Remove(go);
        }

        /// <summary>Resumes a coroutine; it ends when its object is destroyed or deactivated.</summary>
        internal static void Resume(Coroutine co)
        {
            coroutines.Remove(co);
            if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy || !co.routine.MoveNext()) return;
            co.resumeFrame = frame;
            // Anything yielded other than WaitForSeconds, such as a nested coroutine or an
            // AsyncOperation, only waits for the next frame. Unity waits for such an object to
            // finish.
            co.resumeAt = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            coroutines.Add(co);
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        internal static bool Call(Component c, string name, params object[] args)
        {
            var m = Find(c.GetType(), name, args.Length);
            if (m == null) return false;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }

        internal static bool Send(GameObject go, string name, params object[] args)
        {
            bool any = false;
            foreach (var c in go.components.OfType<MonoBehaviour>().ToArray())
                any |= Call(c, name, args);
            return any;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static bool IsSerializableClass(Type t) => t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);

        /// <summary>As Unity's serializer: null serialized fields of a [Serializable] class, list, array or string type get a new empty one.</summary>
        internal static void FillSerializedFields(object target)
        {
            foreach (var f in Fields(target.GetType()))
            {
                if (f.IsInitOnly || f.GetValue(target) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if ((t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || (IsSerializableClass(t) && t.GetConstructor(Type.EmptyTypes) != null))
                    f.SetValue(target, Activator.CreateInstance(t));
            }
        }

        /// <summary>Copies a GameObject with its children and components; references into the copy point at the copies.</summary>
        internal static Object Clone(Object original)
        {
            var root = (GameObject)original;
            var map = new Dictionary<Object, Object>();
            void Map(GameObject go)
            {
                map[go] = go.ShallowCopy();
                foreach (var c in go.components) map[c] = c.ShallowCopy();
                foreach (Transform child in go.transform) Map(child.gameObject);
            }
            Map(root);
            foreach (var copy in map.Values.ToList())
            {
                // Every field, serialized or not, is remapped here, so references into the copied
                // hierarchy point at the copies. Unity's Instantiate carries over only serialized
                // fields and leaves the others at their initial values.
                foreach (var f in Fields(copy.GetType())) f.SetValue(copy, Copy(f.GetValue(copy), map));
                if (copy is GameObject g) objects.Add(g);
                else
                {
                    var c = (Component)copy;
                    c.awoken = c.started = false;
                    components.Add(c);
                }
            }
            var rootCopy = (GameObject)map[root];
            rootCopy.name = root.name + "(Clone)";
            rootCopy.transform._parent = null;
            rootCopy.transform.localPosition = root.transform.position;
            rootCopy.transform.localRotation = root.transform.rotation;
            return rootCopy;
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map), i);
                    return arr;
                case IList l when value.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in l) list.Add(Copy(item, map));
                    return list;
                case IDictionary d:
                    var dict = (IDictionary)Activator.CreateInstance(value.GetType());
                    foreach (DictionaryEntry e in d) dict[e.Key] = Copy(e.Value, map);
                    return dict;
            }
            if (!IsSerializableClass(value.GetType())) return value;
            var clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            foreach (var f in Fields(clone.GetType())) f.SetValue(clone, Copy(f.GetValue(clone), map));
            return clone;
        }

        /// <summary>Calls OnDrawGizmos on every active behaviour and OnDrawGizmosSelected on the selected object's.</summary>
        public static void DrawGizmos(GameObject selected = null)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour && Runs(c)) Call(c, "OnDrawGizmos");
            if (selected != null) Send(selected, "OnDrawGizmosSelected");
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Input
    {
        static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>(), keys = new Dictionary<string, bool>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> down = new HashSet<string>(), up = new HashSet<string>(), keysDown = new HashSet<string>();
        static readonly HashSet<string> buttonsHeld = new HashSet<string>(), keysHeld = new HashSet<string>();
        static string[] joysticks = new string[0];

        internal static void Clear()
        {
            buttons.Clear(); keys.Clear(); axes.Clear(); down.Clear(); up.Clear(); keysDown.Clear();
            buttonsHeld.Clear(); keysHeld.Clear(); joysticks = new string[0];
        }

        /// <summary>Host side: a button's held state; any name is accepted.</summary>
        public static void SetButton(string name, bool held) => buttons[name] = held;
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetKey(string name, bool held) => keys[name] = held;
        public static void SetJoystickNames(params string[] names) => joysticks = names;

        static void Edges(Dictionary<string, bool> states, HashSet<string> held, HashSet<string> pressed, HashSet<string> released)
        {
            pressed.Clear(); released?.Clear();
            foreach (var s in states)
            {
                if (s.Value && held.Add(s.Key)) pressed.Add(s.Key);
                if (!s.Value && held.Remove(s.Key)) released?.Add(s.Key);
            }
        }

        internal static void TakeEdges()
        {
            Edges(buttons, buttonsHeld, down, up);
            Edges(keys, keysHeld, keysDown, null);
        }

        /// <summary>
        /// GetAxis returns the value exactly as the host set it, and 0 for a name never set. Unity
        /// smooths key-driven axes by their sensitivity and throws ArgumentException for an axis or
        /// button that is not in the input settings.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
        public static bool GetButtonDown(string name) => down.Contains(name);
        public static bool GetButtonUp(string name) => up.Contains(name);
        public static bool GetKeyDown(string name) => keysDown.Contains(name);
        public static string[] GetJoystickNames() => joysticks;
    }

    public class AsyncOperation
    {
        internal Action build;
        public float progress { get; private set; }
        public bool isDone { get; private set; }

        /// <summary>Progress rises to 0.9 over three frames; then the current scene goes and the level is built.</summary>
        internal void Advance()
        {
            // Loading here runs at a fixed pace: progress goes 0.3, 0.6, about 0.9 on the first
            // three Advance calls, and the fourth call replaces the scene. Unity's progress
            // follows the actual loading.
            if (progress < 0.89f) { progress += 0.3f; return; }
            EngineLoop.loading = null;
            // Every root object is removed, with no exception for objects that Unity would keep
            // through DontDestroyOnLoad.
            foreach (var go in EngineLoop.objects.Where(o => o.transform.parent == null).ToArray()) EngineLoop.Remove(go);
            EngineLoop.coroutines.Clear();
            EngineLoop.invokes.Clear();
            build();
            progress = 1;
            isDone = true;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Fixed here: isPlaying is always true and isEditor always false. Unity reports whether
        /// play mode is on and whether the code runs inside the editor.
        /// </summary>
        public static bool isPlaying => true;
        public static bool isEditor => false;
        /// <summary>Not Unity API: set by Quit for the host to read.</summary>
        public static bool quitRequested { get; internal set; }
        public static void Quit() => quitRequested = true;

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            if (!EngineLoop.levels.TryGetValue(levelName, out var build))
            {
                Debug.LogError($"Level '{levelName}' is not in the build settings");
                return null;
            }
            return EngineLoop.loading = new AsyncOperation { build = build };
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class Gizmos
    {
        /// <summary>Not Unity API: what was drawn, for the host to read.</summary>
        public struct Shape { public string kind; public Vector3 from, to; public float radius; public Color color; }
        internal static readonly List<Shape> drawn = new List<Shape>();
        public static IReadOnlyList<Shape> Drawn => drawn;
        public static Color color = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) => drawn.Add(new Shape { kind = "Line", from = from, to = to, color = color });
        public static void DrawSphere(Vector3 center, float radius) => drawn.Add(new Shape { kind = "Sphere", from = center, to = center, radius = radius, color = color });
    }
}
