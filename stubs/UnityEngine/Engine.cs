// Stand-in for the Unity engine's player loop and for the host's side of it: the loaded scene's
// objects, the lifecycle called by method name (Awake, Start, FixedUpdate, Update, OnDestroy),
// a fixed 0.02 s frame with coroutines, InvokeRepeating, tweens and animation time, end-of-frame
// destroys and scene loads. The public members are what the engine's host does: load the first
// scene, step frames, click an active button, type into a field, send a message by method name
// (as native code does) and show the active tree.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> World = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Repeat> Repeats = new List<Repeat>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        internal static string PendingScene;
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Repeat
        {
            public MonoBehaviour owner;
            public string method;
            public float next, rate;
        }

        /// <summary>Everything logged, one entry a line.</summary>
        public static readonly List<string> Logs = new List<string>();

        /// <summary>What was logged as an error or exception.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>Also print the log to standard output.</summary>
        public static bool Echo { get; set; } = true;

        internal static void Write(string prefix, object message, bool error = false)
        {
            string line = prefix + message;
            Logs.Add(line);
            if (error) Errors.Add(line);
            if (Echo) Console.WriteLine(line);
        }

        internal static void AddToWorld(GameObject go)
        {
            go.m_InWorld = true;
            World.Add(go);
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb) Behaviours.Add(mb);
        }

        /// <summary>Awake for every component of the subtree that is active and not awake yet.</summary>
        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy || go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Awoken && !mb.m_Destroyed)
                {
                    mb.m_Awoken = true;
                    // Unity calls OnEnable right after Awake for each active component, but this
                    // stub calls only Awake, so an OnEnable method never runs.
                    Call(mb, "Awake");
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                Wake(child.gameObject);
        }

        /// <summary>Calls a lifecycle method by name, private ones of base classes too; an exception is logged.</summary>
        internal static void Call(object target, string method, params object[] args)
        {
            MethodInfo m = Method(target.GetType(), method, args.Length);
            if (m == null) return;
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        private static MethodInfo Method(Type type, string name, int argc)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
                if (found != null) break;
            }
            return s_Methods[(type, name)] = found;
        }

        internal static bool StepCoroutine(Coroutine co)
        {
            try
            {
                return co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }

        // ----- the frame -----

        /// <summary>One fixed 0.02 s frame.</summary>
        public static void Step()
        {
            Time.time += Time.deltaTime;
            // Each step here runs exactly one FixedUpdate per Update with a fixed deltaTime. Unity
            // instead runs FixedUpdate zero or more times per frame, depending on how much time
            // has passed.
            MonoBehaviour[] live = Behaviours.Where(b => b && b.m_Awoken && b.gameObject.activeInHierarchy).ToArray();
            foreach (MonoBehaviour b in live)
            {
                if (!b.m_Started && b)
                {
                    b.m_Started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in live)
                if (b && b.gameObject.activeInHierarchy) Call(b, "FixedUpdate");
            foreach (MonoBehaviour b in live)
                if (b && b.gameObject.activeInHierarchy) Call(b, "Update");
            foreach (Coroutine co in Coroutines.ToArray())
            {
                if (!co.owner || !co.owner.gameObject.activeInHierarchy || !StepCoroutine(co))
                    Coroutines.Remove(co);
            }
            foreach (Repeat r in Repeats.ToArray())
            {
                if (!r.owner) { Repeats.Remove(r); continue; }
                if (Time.time + 0.0001f >= r.next && Repeats.Contains(r))
                {
                    r.next += r.rate;
                    Call(r.owner, r.method);
                }
            }
            DG.Tweening.DOTween.Tick(Time.deltaTime);
            DestroyPending();
            if (PendingScene != null)
            {
                string scene = PendingScene;
                PendingScene = null;
                foreach (GameObject go in World.Where(g => g.m_Transform.m_Parent == null && !g.m_DontDestroy).ToArray())
                    DestroyNow(go);
                Layout.LoadScene(scene);
            }
        }

        /// <summary>Steps as many frames as the seconds take.</summary>
        public static void Wait(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames; i++) Step();
        }

        private static void DestroyPending()
        {
            while (PendingDestroy.Count > 0)
            {
                Object[] list = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        private static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.m_Transform.m_Children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
                go.m_Destroyed = true;
                go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
                World.Remove(go);
            }
            else if (o is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.m_Components.Remove(c);
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.m_Awoken) Call(mb, "OnDestroy");
                Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
        }

        // ----- instantiate -----

        /// <summary>Deep copy of a hierarchy; references into the copied tree point into the copy.</summary>
        internal static GameObject Clone(GameObject original, Vector3? position = null)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, null, map);
            foreach (var pair in map)
                if (pair.Key is Component src) CopyFields(src, (Component)pair.Value, map);
            copy.name = original.name + "(Clone)";
            if (position.HasValue) copy.m_Transform.position = position.Value;
            else copy.m_Transform.localPosition = original.m_Transform.localPosition;
            foreach (Component c in map.Values.OfType<Component>()) Register(c);
            Wake(copy);
            return copy;
        }

        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.m_Transform is RectTransform, true) { m_ActiveSelf = src.m_ActiveSelf };
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = go;
                go.m_Components.Add(nc);
                map[c] = nc;
            }
            if (parent != null)
            {
                go.m_Transform.m_Parent = parent;
                parent.m_Children.Add(go.m_Transform);
            }
            foreach (Transform child in src.m_Transform.m_Children) CloneTree(child.gameObject, go.m_Transform, map);
            return go;
        }

        /// <summary>Copies the serialized fields: public ones and those marked [SerializeField].</summary>
        private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A public field marked [NonSerialized] is still copied here, while Unity's
                    // Instantiate leaves it out.
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Events.UnityEvent e:
                    var ne = (Events.UnityEvent)Activator.CreateInstance(e.GetType());
                    foreach (var (target, method) in e.m_Persistent) ne.m_Persistent.Add(((Object)Remap(target, map), method));
                    return ne;
                case Array a:
                    // The array is copied shallowly. Elements that are plain class instances stay
                    // shared between the copy and the original, whereas Unity's Instantiate would
                    // copy them.
                    var na = (Array)a.Clone();
                    for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
                    return na;
                // A List or a [Serializable] plain class is handed over by reference here, so the
                // copy and the original share one instance; Unity's Instantiate gives the copy its
                // own copy instead. A public field of a type Unity does not serialize, such as a
                // dictionary, keeps its constructor value in Unity but receives the original's
                // reference here.
                default:
                    return value;
            }
        }

        // ----- the host's side -----

        /// <summary>Clears everything, loads the first scene, wakes it and runs its first frame.</summary>
        public static void Start(string scene)
        {
            Reset();
            Layout.LoadScene(scene);
            Step();
        }

        /// <summary>Destroys every object, kept ones too, and forgets running tweens and the log.</summary>
        public static void Reset()
        {
            PendingScene = null;
            foreach (GameObject go in World.Where(g => g.m_Transform.m_Parent == null).ToArray()) DestroyNow(go);
            PendingDestroy.Clear();
            Coroutines.Clear();
            Repeats.Clear();
            DG.Tweening.DOTween.KillAll();
            Logs.Clear();
            Errors.Clear();
            Time.time = 0;
        }

        /// <summary>An object of the loaded scenes by name or by a path ending in its name ("a/b").</summary>
        public static GameObject Node(string path)
        {
            GameObject hidden = null;
            foreach (GameObject go in World)
            {
                if (!PathMatches(go.m_Transform, path)) continue;
                if (go.activeInHierarchy) return go;
                hidden ??= go;
            }
            return hidden;
        }

        private static bool PathMatches(Transform t, string path)
        {
            string[] parts = path.Split('/');
            for (int i = parts.Length - 1; i >= 0; i--, t = t.m_Parent)
                if (t == null || t.name != parts[i]) return false;
            return true;
        }

        /// <summary>Clicks a button the way a player does: only when it is active in the hierarchy.</summary>
        public static string Click(string path)
        {
            GameObject go = Node(path);
            if (go == null) return "no node " + path;
            if (!go.activeInHierarchy) return path + " is hidden";
            Button button = go.GetComponent<Button>();
            if (button == null) return path + " is not a button";
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException t ? t.InnerException : e);
            }
            return "clicked " + path;
        }

        /// <summary>Types text into an input field (its Text child) or a Text node.</summary>
        public static string Type(string path, string text)
        {
            GameObject go = Node(path);
            if (go == null || !go.activeInHierarchy) return "no active node " + path;
            Text target = go.m_Transform.Find("Text")?.GetComponent<Text>() ?? go.GetComponent<Text>();
            if (target == null) return path + " takes no text";
            target.text = text;
            return "typed into " + path;
        }

        /// <summary>Sends a message by method name to every component of the object, as native code does.</summary>
        public static string Send(string objectName, string method, string payload)
        {
            GameObject go = Node(objectName);
            if (go == null) return "no object " + objectName;
            bool found = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (Method(c.GetType(), method, 1) == null) continue;
                found = true;
                Call(c, method, payload);
            }
            return found ? "sent " + method + " to " + objectName : objectName + " has no method " + method;
        }

        /// <summary>The active tree (or one node's) with texts, sprites and the part of a bar left in its mask: the screen.</summary>
        public static string Show(string path = null)
        {
            var sb = new StringBuilder();
            if (path != null)
            {
                GameObject go = Node(path);
                if (go == null || !go.activeInHierarchy) return "no active node " + path + Environment.NewLine;
                Print(go, 0, sb);
            }
            else
            {
                foreach (GameObject go in World.Where(g => g.m_Transform.m_Parent == null && g.activeInHierarchy).ToArray())
                    Print(go, 0, sb);
            }
            return sb.ToString();
        }

        private static void Print(GameObject go, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(go.name);
            foreach (Component c in go.m_Components)
            {
                switch (c)
                {
                    case Text t: sb.Append(" \"").Append(t.text).Append('"'); break;
                    case TextMesh t: sb.Append(" \"").Append(t.text).Append('"'); break;
                    case Image i when i.sprite: sb.Append(" [").Append(i.sprite.name).Append(']'); break;
                    case SpriteRenderer s when s.sprite: sb.Append(" [").Append(s.sprite.name).Append(']'); break;
                }
            }
            // A node pushed partly out of its parent's rect (a bar in its mask) shows the part left inside.
            if (go.m_Transform is RectTransform r && r.m_Parent is RectTransform p && r.sizeDelta.x > 0)
            {
                float x = r.localPosition.x, half = r.sizeDelta.x / 2, parentHalf = p.sizeDelta.x / 2;
                float part = Math.Max(0, Math.Min(x + half, parentHalf) - Math.Max(x - half, -parentHalf)) / r.sizeDelta.x;
                if (part < 1) sb.Append(" (").Append(part.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)).Append(" shown)");
            }
            sb.AppendLine();
            foreach (Transform child in go.m_Transform.m_Children)
                if (child.gameObject.m_ActiveSelf) Print(child.gameObject, depth + 1, sb);
        }
    }
}
