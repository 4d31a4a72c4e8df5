// Stand-in for the Unity engine's player loop: Awake/Start/Update/LateUpdate messages, deferred
// Destroy, Instantiate that copies an object tree with its serialized fields, 2D triggers and
// scene loading. Host.cs is the face that the host program drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Runtime
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<Object> DestroyQueue = new List<Object>();
        internal static string PendingLevel;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject root in Roots.ToArray())
                foreach (GameObject g in Tree(root)) yield return g;
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }

        internal static bool InScene(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent != null) t = t.parent;
            return Roots.Contains(t.gameObject);
        }

        /// <summary>The message on the runtime type or its bases, public or not, the most derived first.</summary>
        static MethodInfo Find(Type type, string name)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name), out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        internal static void Call(Component c, string name, params object[] args)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Host.Errors.Add(c.GetType().Name + "." + name + ": " + e.InnerException);
                Console.Error.WriteLine("error in " + c.GetType().Name + "." + name + ": " + e.InnerException);
            }
        }

        /// <summary>
        /// Only Awake is sent when a behaviour first comes alive here. This runtime never sends
        /// OnEnable, which Unity calls right after Awake on an enabled behaviour of an active
        /// object.
        /// </summary>
        internal static void Awake(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        internal static void AwakeTree(GameObject root)
        {
            foreach (GameObject g in Tree(root).ToArray())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray()) Awake(c);
        }

        static List<MonoBehaviour> Running()
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static void Frame(Action input)
        {
            List<MonoBehaviour> running = Running();
            foreach (MonoBehaviour b in running)
                if (!b.started && Runs(b)) { b.started = true; Call(b, "Start"); }
            Triggers();
            foreach (MonoBehaviour b in running) if (b.started && Runs(b)) Call(b, "Update");
            foreach (MonoBehaviour b in running) if (b.started && Runs(b)) Call(b, "LateUpdate");
            if (input != null) input();
            EndOfFrame();
        }

        /// <summary>
        /// Pairs are found by overlap and isTrigger alone. Unity sends a 2D trigger message only
        /// when one of the two colliders has a Rigidbody2D, and this stub asks for none.
        /// OnTriggerStay2D is never sent here, while Unity sends it on each physics step that a
        /// pair stays in contact.
        /// </summary>
        static void Triggers()
        {
            Collider2D[] all = Physics2D.Live().ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Overlaps(b)) now.Add((a, b));
                }
            foreach (var pair in now)
                if (!touching.Contains(pair)) Send(pair, "OnTriggerEnter2D");
            foreach (var pair in touching)
                if (!now.Contains(pair) && pair.Item1 && pair.Item2) Send(pair, "OnTriggerExit2D");
            touching = now;
        }

        static void Send((Collider2D, Collider2D) pair, string message)
        {
            foreach (Component c in pair.Item1.gameObject.components.ToArray())
                if (c is MonoBehaviour && pair.Item1 && pair.Item2) Call(c, message, pair.Item2);
            foreach (Component c in pair.Item2.gameObject.components.ToArray())
                if (c is MonoBehaviour && pair.Item1 && pair.Item2) Call(c, message, pair.Item1);
        }

        static void EndOfFrame()
        {
            foreach (Object o in DestroyQueue.ToArray())
            {
                if (o.destroyed) continue;
                GameObject go = o as GameObject;
                if (go == null) { ((Component)o).gameObject.components.Remove((Component)o); o.destroyed = true; continue; }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                else Roots.Remove(go);
                MarkDestroyed(go);
            }
            DestroyQueue.Clear();
            if (PendingLevel != null) Load();
        }

        /// <summary>
        /// Destruction here only sets the flags and never sends OnDisable or OnDestroy, which Unity
        /// calls on destroyed behaviours that had been awoken.
        /// </summary>
        static void MarkDestroyed(GameObject go)
        {
            foreach (GameObject g in Tree(go).ToArray())
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
        }

        internal static void Load()
        {
            string level = PendingLevel;
            PendingLevel = null;
            foreach (GameObject root in Roots.ToArray())
                if (!root.keepOnLoad) { Roots.Remove(root); MarkDestroyed(root); }
            Action builder;
            if (!Host.Scenes.TryGetValue(level, out builder)) throw new ArgumentException("no scene named " + level);
            Host.Building = true;
            try { builder(); } finally { Host.Building = false; }
            Application.loadedLevelName = level;
            foreach (GameObject root in Roots.ToArray()) AwakeTree(root);
            if (Host.SceneLoaded != null) Host.SceneLoaded(level);
        }

        internal static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool prefabMode = Host.PrefabMode;
            Host.PrefabMode = true;
            GameObject copy;
            try { copy = CloneTree(source, map); } finally { Host.PrefabMode = prefabMode; }
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            if (!prefabMode) { Roots.Add(copy); if (copy.activeInHierarchy) AwakeTree(copy); }
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            Transform t = copy.transform, s = source.transform;
            t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
            map[source] = copy;
            map[s] = t;
            foreach (Component c in source.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in s.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parentTransform = t;
                t.children.Add(cc.transform);
            }
            return copy;
        }

        /// <summary>Copies what Unity serializes: public or [SerializeField] fields, not delegates.</summary>
        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != null && type != typeof(Object); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!Serialized(f.FieldType)) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map));
                }
        }

        static bool Serialized(Type type)
        {
            if (type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsArray) return Serialized(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(type.GetGenericArguments()[0]);
            return type.IsSerializable && !(type.Namespace ?? "").StartsWith("System");
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            Object o = value as Object;
            if (!ReferenceEquals(o, null)) { Object r; return map.TryGetValue(o, out r) ? r : o; }
            Type type = value.GetType();
            if (type.IsValueType || value is string) return value;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (Serialized(type))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
