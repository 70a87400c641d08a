// Stand-in for the Unity engine's player loop: it runs the frames (Start, physics and FixedUpdate,
// Update, coroutines and invokes, LateUpdate, OnGUI, then destroys and level loads), delivers
// messages by name, instantiates objects and loads levels. Host.Frame, Host.Run and Host.Reset
// are the host's side: the example and the tests call them in place of the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static readonly List<string> levels = new List<string>();
        internal static string pendingLevel;

        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Runs one frame of the game.</summary>
        public static void Frame(float deltaTime = 0.02f)
        {
            Time.Advance(deltaTime);
            RunStarts();
            Physics.Step();
            // FixedUpdate runs exactly once per frame here, after Physics.Step, whatever deltaTime
            // is; Unity calls it on its fixed time step, zero or more times a frame, before its
            // physics update.
            Broadcast("FixedUpdate");
            Broadcast("Update");
            foreach (Component c in components.ToArray())
                if (!c.destroyed && c.go.activeInHierarchy) c.Tick();
            RunRoutines();
            RunInvokes();
            Broadcast("LateUpdate");
            // OnGUI is called once per frame here, while Unity calls it once for each GUI event,
            // so usually several times a frame.
            Broadcast("OnGUI");
            EndOfFrame();
        }

        /// <summary>Runs frames for that many seconds of game time.</summary>
        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            int frames = (int)Math.Round(seconds / deltaTime);
            for (int i = 0; i < frames; i++) Frame(deltaTime);
        }

        /// <summary>Destroys every object and clears PlayerPrefs, time, input, assets and levels.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.Clear();
            components.Clear();
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
            levels.Clear();
            pendingLevel = null;
            Application.Reset();
            PlayerPrefs.Reset();
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            Random.Reset();
            Screen.width = 1024;
            Screen.height = 768;
            Physics.Reset();
        }

        static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (Component c in components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.started || !mb.awoken || !Live(mb)) continue;
                    mb.started = any = true;
                    Call(mb, "Start");
                }
            }
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.go.activeInHierarchy; }

        static void Broadcast(string message)
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.started && Live(mb)) Call(mb, message);
            }
        }

        /// <summary>Calls a parameterless message method, if the behaviour has one.</summary>
        internal static void Call(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, null);
            if (m != null) Invoke(mb, m, null);
        }

        /// <summary>Sends a physics message to every script on the object that takes it.</summary>
        internal static void Message(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed || !go.activeInHierarchy) continue;
                foreach (MethodInfo m in Methods(c.GetType(), message))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(arg)) { Invoke(c, m, new[] { arg }); break; }
                    if (ps.Length == 0) { Invoke(c, m, null); break; }
                }
            }
        }

        internal static void SendMessage(GameObject go, string message, object value, bool hasValue)
        {
            bool received = false;
            if (go.activeInHierarchy)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c.destroyed) continue;
                    bool named = false, called = false;
                    foreach (MethodInfo m in Methods(c.GetType(), message))
                    {
                        named = true;
                        ParameterInfo[] ps = m.GetParameters();
                        object arg = null;
                        if (ps.Length == 1 && !(hasValue && Fit(value, ps[0].ParameterType, out arg))) continue;
                        if (ps.Length > 1) continue;
                        Invoke(c, m, ps.Length == 0 ? null : new[] { arg });
                        called = received = true;
                        break;
                    }
                    if (named && !called)
                        Debug.Log("Failed to call function " + message + " of class " + c.GetType().Name
                            + (hasValue ? " with the value " + (value ?? "null") : ": it needs a value and none was sent"));
                    received |= named;
                }
            }
            if (!received) Debug.Log("SendMessage " + message + " has no receiver!");
        }

        static bool Fit(object value, Type type, out object arg)
        {
            arg = value;
            if (value == null) return !type.IsValueType;
            if (type.IsInstanceOfType(value)) return true;
            if (value is IConvertible && IsNumber(value.GetType()) && IsNumber(type))
            {
                arg = Convert.ChangeType(value, type);
                return true;
            }
            return false;
        }

        static bool IsNumber(Type t)
        {
            return t == typeof(int) || t == typeof(float) || t == typeof(double) || t == typeof(long)
                || t == typeof(short) || t == typeof(byte);
        }

        static void Invoke(Component target, MethodInfo m, object[] args)
        {
            object result;
            try { result = m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return; }
            IEnumerator routine = result as IEnumerator;
            if (routine != null && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, routine);
        }

        static void LogException(Exception e)
        {
            // Only the exception's type, message and first stack line reach the log, through
            // Debug.Log; Unity logs a script's uncaught exception as an error with its whole stack
            // trace.
            string at = (e.StackTrace ?? string.Empty).Split('\n')[0].Trim();
            Debug.Log(e.GetType().Name + ": " + e.Message + " " + at);
        }

        /// <summary>Instance methods of that name declared by the script's own classes, most derived first.</summary>
        static IEnumerable<MethodInfo> Methods(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Declared))
                    if (m.Name == name) yield return m;
        }

        /// <summary>The parameterless instance method of that name; with returns, only one returning that type.</summary>
        internal static MethodInfo FindMethod(Type type, string name, Type returns)
        {
            string key = type.FullName + "." + name + ":" + returns;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            foreach (MethodInfo m in Methods(type, name))
                if (m.GetParameters().Length == 0 && (returns == null || returns.IsAssignableFrom(m.ReturnType)))
                {
                    found = m;
                    break;
                }
            methods[key] = found;
            return found;
        }

        // ---- components coming and going ----

        internal static void Added(Component c)
        {
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && c.go.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (Live(mb)) Call(mb, "OnEnable");
        }

        internal static void Enabled(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null && mb.awoken && Live(mb)) Call(mb, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool before)
        {
            bool now = go.activeInHierarchy;
            if (before == now) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                // Deactivation here only stops the script's coroutines and sends no OnDisable, and
                // reactivation sends OnEnable; Unity sends OnDisable to each enabled script when
                // its object goes inactive.
                if (now) Wake(mb);
                else StopCoroutines(mb);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
        }

        static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, double> d in destroys.ToArray())
            {
                if (Time.now + 1e-4 < d.Value) continue;
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                foreach (GameObject g in objects.ToArray())
                    if (!g.asset && g.transform.parent == null && !g.keep) DestroyNow(g);
                Application.Loaded(level);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                List<GameObject> all = new List<GameObject>();
                go.transform.Descendants(all);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                foreach (GameObject g in all)
                {
                    g.destroyed = true;
                    objects.Remove(g);
                    foreach (Component c in g.components) Gone(c);
                }
            }
            else if (comp != null && !(comp is Transform))
            {
                comp.go.components.Remove(comp);
                Gone(comp);
            }
            else if (comp == null) obj.destroyed = true;
        }

        static void Gone(Component c)
        {
            c.destroyed = true;
            components.Remove(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (ReferenceEquals(mb, null)) return;
            // Destroying sends OnDestroy without OnDisable first; Unity calls OnDisable before
            // OnDestroy on a script that is enabled on an active object.
            StopCoroutines(mb);
            CancelInvoke(mb);
            if (mb.awoken) Call(mb, "OnDestroy");
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            Component comp = original as Component;
            GameObject source = comp != null ? comp.go : original as GameObject;
            // Unity can instantiate any UnityEngine.Object, such as a ScriptableObject or another
            // asset; this stub throws for anything but a GameObject or a component.
            if (source == null) throw new ArgumentException("Only GameObjects and components can be instantiated here.");
            Dictionary<object, object> map = new Dictionary<object, object>();
            List<GameObject> made = new List<GameObject>();
            GameObject clone = Clone(source, null, map, made);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            clone.name = source.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (GameObject g in made)
                foreach (Component c in g.components.ToArray())
                    if (!(c is Transform)) Added(c);
            return comp != null ? (Object)map[comp] : clone;
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<object, object> map, List<GameObject> made)
        {
            GameObject g = new GameObject(source.name);
            g.activeSelf = source.activeSelf;
            g.tag = source.tag == "Untagged" ? null : source.tag;
            g.layer = source.layer;
            made.Add(g);
            map[source] = g;
            map[source.transform] = g.transform;
            if (parent != null)
            {
                g.transform.parentTransform = parent;
                parent.children.Add(g.transform);
            }
            for (int i = 1; i < source.components.Count; i++)
            {
                Component c = (Component)Activator.CreateInstance(source.components[i].GetType(), true);
                c.go = g;
                g.components.Add(c);
                map[source.components[i]] = c;
            }
            foreach (Transform child in source.transform.children.ToArray()) Clone(child.go, g.transform, map, made);
            return g;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            object mapped;
            if (map.TryGetValue(value, out mapped)) return mapped;
            if (value is Object) return value;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(Remap(item, map));
                return list;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false) || type.Namespace == "System"
                || (type.Namespace ?? string.Empty).StartsWith("System.") || type.Assembly == typeof(object).Assembly)
                return value;
            object instance = Activator.CreateInstance(type, true);
            // Recording the copy in the map makes fields that shared one [Serializable] object
            // share one copy in the clone; Unity's serialization copies such a plain object into
            // each field separately, so the clone's fields would not share it.
            map[value] = instance;
            CopyFields(value, instance, map);
            return instance;
        }

        // ---- coroutines and invokes ----

        sealed class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal Coroutine handle;
            internal int resumeFrame;
            internal double resumeTime;
            internal Coroutine waitFor;
        }

        sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal MethodInfo method;
            internal double due;
            internal float repeat;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Coroutine handle = new Coroutine();
            if (body == null || !owner.go.activeInHierarchy)
            {
                if (body != null) Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                handle.done = true;
                return handle;
            }
            Routine r = new Routine { owner = owner, body = body, handle = handle };
            if (Step(r)) routines.Add(r);
            return handle;
        }

        /// <summary>Runs the routine to its next yield; false once it has ended.</summary>
        static bool Step(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more)
            {
                r.handle.done = true;
                return false;
            }
            object current = r.body.Current;
            r.resumeFrame = Time.frameCount + 1;
            r.resumeTime = 0;
            r.waitFor = current as Coroutine;
            WaitForSeconds wait = current as WaitForSeconds;
            // Only WaitForSeconds and Coroutine yields are told apart; any other value, null
            // included, resumes on the next frame, whereas in Unity WaitForEndOfFrame resumes at
            // the end of the same frame and WaitForFixedUpdate at the next fixed step.
            if (wait != null) r.resumeTime = Time.now + wait.seconds;
            return true;
        }

        static void RunRoutines()
        {
            HashSet<Routine> stepped = new HashSet<Routine>();
            for (bool progress = true; progress;)
            {
                progress = false;
                foreach (Routine r in routines.ToArray())
                {
                    if (stepped.Contains(r) || !routines.Contains(r)) continue;
                    if (r.owner.destroyed || !r.owner.go.activeInHierarchy) { routines.Remove(r); r.handle.done = true; continue; }
                    if (Time.frameCount < r.resumeFrame || Time.now + 1e-4 < r.resumeTime) continue;
                    if (r.waitFor != null && !r.waitFor.done) continue;
                    stepped.Add(r);
                    if (!Step(r)) { routines.Remove(r); progress = true; }
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Routine r in routines.ToArray())
                if (r.owner == (object)owner) { routines.Remove(r); r.handle.done = true; }
        }

        internal static void Invoke(MonoBehaviour owner, string name, float time, float repeat)
        {
            MethodInfo m = FindMethod(owner.GetType(), name, null);
            if (m == null) { Debug.Log("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called."); return; }
            invokes.Add(new Invocation { owner = owner, method = m, due = Time.now + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner) { invokes.RemoveAll(i => i.owner == (object)owner); }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i)) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (Time.now + 1e-4 < i.due) continue;
                if (i.repeat < 0) invokes.Remove(i);
                else i.due = Math.Max(i.due + i.repeat, Time.now + 1e-3);
                Invoke(i.owner, i.method, null);
            }
        }
    }
}
