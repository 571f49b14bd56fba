// Stand-in for the Unity player's own loop: object registry, the behaviour lifecycle (Awake, OnEnable,
// Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy), coroutines, Invoke, SendMessage,
// Destroy at the end of the frame, Instantiate, scene loading, and the blank placeholders that stand
// for what scenes and art would have held. The host drives it through Host (Host.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_Destroy = new List<KeyValuePair<Object, float>>();
        internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Action<GameObject>> s_Prefabs = new Dictionary<string, Action<GameObject>>();
        internal static string s_PendingScene, s_ActiveScene = string.Empty;
        internal static int s_Frame;
        // While a scene is being built (or a clone made), lifecycle calls wait until it is complete.
        static int s_Suspend;
        static readonly List<Component> s_Built = new List<Component>();

        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        class InvokeEntry { public MonoBehaviour target; public string method; public float time, repeat; }

        // The service stand-ins' events (ads, Google Play): handed to the game in the Update phase two
        // frames on, never in the call that asked, as a plug-in hands them to Unity's main thread.
        static readonly List<KeyValuePair<int, Action>> s_Later = new List<KeyValuePair<int, Action>>();
        internal static void Later(Action action) { s_Later.Add(new KeyValuePair<int, Action>(s_Frame + 2, action)); }
        static void RunLater()
        {
            foreach (KeyValuePair<int, Action> kv in s_Later.ToArray())
                if (kv.Key <= s_Frame)
                {
                    s_Later.Remove(kv);
                    try { kv.Value(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
        }

        internal static void Register(GameObject go) { s_Objects.Add(go); }

        // ---- components and the lifecycle ----

        internal static Component AddComponent(GameObject go, Type type, bool blank)
        {
            if (type.IsAbstract)
            {
                // Unity does not add a component of an abstract type. This stub adds a
                // SpriteRenderer when asked for a Renderer and a BoxCollider when asked for a
                // Collider, and returns null for any other abstract type.
                if (type == typeof(Renderer)) type = typeof(SpriteRenderer);
                else if (type == typeof(Collider)) type = typeof(BoxCollider);
                else return null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(rc.m_Type) == null) AddComponent(go, rc.m_Type, blank);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (s_Suspend > 0) { s_Built.Add(c); return c; }
            if (blank) FillBlanks(c, 0);
            if (c is Behaviour b) RefreshBehaviour(b);
            return c;
        }

        internal static Component AddBlankComponent(GameObject go, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type)) return null;
            return AddComponent(go, type, true);
        }

        internal static void Suspend() { s_Suspend++; }
        internal static void Resume(bool blank)
        {
            if (--s_Suspend > 0) return;
            List<Component> built = new List<Component>(s_Built);
            s_Built.Clear();
            if (blank) foreach (Component c in built) FillBlanks(c, 0);
            foreach (Component c in built) if (c is Behaviour b && !c.m_Destroyed) RefreshBehaviour(b);
        }

        // After activeSelf or a parent changed: OnEnable/OnDisable (and the first Awake) down the tree.
        internal static void Refresh(GameObject go)
        {
            if (s_Suspend > 0) return;
            foreach (Component c in new List<Component>(go.m_Components)) if (c is Behaviour b) RefreshBehaviour(b);
            foreach (Transform child in new List<Transform>(go.transform.m_Children)) Refresh(child.gameObject);
        }

        internal static void RefreshBehaviour(Behaviour b)
        {
            if (b.m_Destroyed || s_Suspend > 0) return;
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.m_Awoken)
            {
                b.m_Awoken = true;
                Call(b, "Awake");
                active = b.gameObject.activeInHierarchy;
                if (b.m_Destroyed) return;
            }
            bool on = active && b.m_Enabled;
            if (on && !b.m_OnEnabled) { b.m_OnEnabled = true; Call(b, "OnEnable"); }
            else if (!on && b.m_OnEnabled) { b.m_OnEnabled = false; Call(b, "OnDisable"); }
            if (!active && b is MonoBehaviour mb) StopCoroutines(mb, null);
        }

        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        internal static MethodInfo FindMethod(Type t, string name, int args)
        {
            string key = t.FullName + ":" + name + ":" + args;
            if (s_Methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type k = t; k != null && m == null; k = k.BaseType)
                foreach (MethodInfo mi in k.GetMethods(Inst | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && (args < 0 || mi.GetParameters().Length == args)) { m = mi; break; }
            return s_Methods[key] = m;
        }

        internal static object Call(object target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name, 0);
            if (m == null) return null;
            object r = Invoke(m, target, null);
            if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
            return r;
        }

        // As in Unity, an exception in a script the engine calls is logged and the frame goes on.
        static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static object CallByName(MonoBehaviour target, string name, object arg, bool hasArg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, hasArg ? 1 : 0) ?? FindMethod(target.GetType(), name, -1);
            if (m == null) { Debug.LogError("Method " + name + " not found on " + target.GetType().Name); return null; }
            object[] args = m.GetParameters().Length == 1 ? new object[] { arg } : null;
            return Invoke(m, target, args);
        }

        internal static void SendMessage(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
        {
            if (!go.activeInHierarchy) return;
            bool received = false;
            foreach (Component c in new List<Component>(go.m_Components))
            {
                if (!(c is MonoBehaviour mb) || c.m_Destroyed) continue;
                MethodInfo m = FindMethod(c.GetType(), name, hasArg ? 1 : 0) ?? FindMethod(c.GetType(), name, -1);
                if (m == null || m.GetParameters().Length > 1) continue;
                received = true;
                object r = Invoke(m, mb, m.GetParameters().Length == 1 ? new object[] { arg } : null);
                if (r is IEnumerator e) StartCoroutine(mb, e);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver on " + go.name);
        }

        // ---- finding ----

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in new List<GameObject>(s_Objects))
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static IEnumerable<T> InTree<T>(GameObject go, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) yield break;
            foreach (Component c in new List<Component>(go.m_Components))
                if (!c.m_Destroyed && c is T t) yield return t;
            foreach (Transform child in new List<Transform>(go.transform.m_Children))
                foreach (T t in InTree<T>(child.gameObject, includeInactive)) yield return t;
        }

        internal static GameObject FindGameObject(string name)
        {
            foreach (GameObject go in s_Objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (name.Contains("/"))
                {
                    string path = go.name;
                    for (Transform p = go.transform.parent; p != null; p = p.parent) path = p.name + "/" + path;
                    if (path == name.TrimStart('/') || path.EndsWith("/" + name)) return go;
                }
                else if (go.name == name) return go;
            }
            return null;
        }

        // ---- placeholders ----

        internal static Transform Blank(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.m_Placeholder = true;
            if (parent != null) go.transform.SetParent(parent, false);
            return go.transform;
        }

        // A blank asset (Sprite, Texture2D, AnimationClip, Material...) with the asked name.
        internal static Object BlankAsset(Type type, string name)
        {
            if (type == typeof(GameObject)) { GameObject go = Blank(name, null).gameObject; go.m_IsPrefab = true; return go; }
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        // A serialized field of a scene's (or a blank prefab's) component that is still null gets what the
        // scene would have held: a blank object of its type. Only the game's own components are filled,
        // and a reference to one of the game's own components is left to the host: a blank of it would
        // run the game's code where the scene may have held nothing.
        internal static void FillBlanks(Component c, int depth)
        {
            if (depth > 6 || c.GetType().Assembly == typeof(Engine).Assembly) return;
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Inst | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || f.GetValue(c) != null) continue;
                    object v = BlankValue(f.FieldType, f.Name, c, depth);
                    if (v != null) f.SetValue(c, v);
                }
            }
        }

        static object BlankValue(Type ft, string name, Component owner, int depth)
        {
            if (ft == typeof(string)) return string.Empty;
            // Unity serializes one-dimensional arrays only, and no array of arrays or of lists
            if (ft.IsArray) return ft.GetArrayRank() == 1 && !ft.GetElementType().IsArray && !ft.GetElementType().IsGenericType ? Array.CreateInstance(ft.GetElementType(), 0) : null;
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (ft == typeof(GameObject) || ft == typeof(Transform))
            {
                Transform t = Blank(name, owner.transform);
                return ft == typeof(GameObject) ? (object)t.gameObject : t;
            }
            if (typeof(Component).IsAssignableFrom(ft))
            {
                if (ft.Assembly != typeof(Engine).Assembly) return null;
                Transform t = Blank(name, owner.transform);
                Component c = AddComponent(t.gameObject, ft, false);
                if (c != null) FillBlanks(c, depth + 1);
                return c;
            }
            if (typeof(Object).IsAssignableFrom(ft)) return ft.IsAbstract ? null : BlankAsset(ft, name);
            if (ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(ft)
                && ft.GetConstructor(Type.EmptyTypes) != null)
                return Activator.CreateInstance(ft);
            return null;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldStays)
        {
            if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, null, true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>();
            Suspend();
            GameObject go;
            try
            {
                go = CloneTree(srcGo, map);
                foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
                    if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, kv.Value, map, false);
                go.name = srcGo.name + "(Clone)";
                go.m_DontDestroy = false;
                if (parent != null) go.transform.SetParent(parent, worldStays);
            }
            finally { Resume(false); }
            Refresh(go);
            return original is Component oc ? (Object)map[oc] : go;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.m_Placeholder = src.m_Placeholder;
            go.layer = src.layer; go.tag = src.tag;
            Transform t = go.transform, st = src.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            map[src] = go; map[st] = t;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = go;
                go.m_Components.Add(nc);
                s_Built.Add(nc);
                if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                map[c] = nc;
            }
            foreach (Transform child in st.m_Children)
                CloneTree(child.gameObject, map).transform.SetParent(t, false);
            return go;
        }

        // Unity copies a component's serialized fields; the stand-ins' own components keep all their state.
        static void CopyFields(object src, object dst, Dictionary<object, object> map, bool all)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(Inst | BindingFlags.DeclaredOnly))
                {
                    if (f.IsStatic || f.IsInitOnly && !stub) continue;
                    if (!all && !stub && !Serialized(f)) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return v;
            map = map ?? new Dictionary<object, object>();
            if (map.TryGetValue(v, out object r)) return r;
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            // a listener wired to an object of the clone's tree calls the clone's (a prefab's own wiring)
            if (v is Delegate d)
                return d.GetInvocationList().Length == 1 && d.Target != null && map.TryGetValue(d.Target, out object target)
                    ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d;
            // a serialized list, or a [Serializable] object (an event and its listeners), is the clone's own, as Unity copies it
            Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (object item in (System.Collections.IList)v) list.Add(Remap(item, map));
                return list;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                return Activator.CreateInstance(t, v);
            if (t.IsClass && !(v is Object) && t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System")))
            {
                object copy = t.GetMethod("MemberwiseClone", Inst).Invoke(v, null);
                map[v] = copy;
                for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
                    foreach (FieldInfo f in k.GetFields(Inst | BindingFlags.DeclaredOnly)) f.SetValue(copy, Remap(f.GetValue(copy), map));
                return copy;
            }
            return v;
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object o, float t)
        {
            foreach (KeyValuePair<Object, float> kv in s_Destroy) if (ReferenceEquals(kv.Key, o)) return;
            s_Destroy.Add(new KeyValuePair<Object, float>(o, Time.time + t));
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            if (o is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject g in tree)
                    foreach (Component c in new List<Component>(g.m_Components))
                        if (c is Behaviour b && b.m_OnEnabled) { b.m_OnEnabled = false; Call(b, "OnDisable"); }
                foreach (GameObject g in tree)
                    foreach (Component c in new List<Component>(g.m_Components)) EndComponent(c);
                go.transform.parent?.m_Children.Remove(go.transform);
                foreach (GameObject g in tree) { g.m_Destroyed = true; s_Objects.Remove(g); }
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.m_OnEnabled) { b.m_OnEnabled = false; Call(b, "OnDisable"); }
                EndComponent(c);
                c.gameObject.m_Components.Remove(c);
            }
            else if (!(o is Component)) o.m_Destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform t in go.transform.m_Children) Collect(t.gameObject, list);
        }

        static void EndComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is MonoBehaviour mb) { StopCoroutines(mb, null); CancelInvoke(mb, null); }
            if (c is Behaviour b && b.m_Awoken) Call(b, "OnDestroy");
            c.m_Destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                co.m_WaitFrame = s_Frame; co.m_WaitTime = -1f; co.m_WaitEnd = false; co.m_WaitFor = null;
                if (y is WaitForSeconds w) { co.m_WaitTime = Time.time + w.m_Seconds; return; }
                if (y is WaitForEndOfFrame) { co.m_WaitEnd = true; return; }
                if (y is Coroutine other) { if (!other.m_Done) { co.m_WaitFor = other; return; } continue; }
                if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                // Any other yielded value, such as null, waits one frame. That includes
                // WaitForFixedUpdate or an AsyncOperation, which Unity would hold until the next
                // fixed step or until the operation is done.
                return;
            }
        }

        static void Finish(Coroutine co) { co.m_Done = true; s_Coroutines.Remove(co); }

        internal static void StopCoroutines(MonoBehaviour owner, object which)
        {
            foreach (Coroutine co in new List<Coroutine>(s_Coroutines))
            {
                if (co.m_Owner != owner) continue;
                // A string stops every routine of the owner whose iterator type name holds that
                // name in angle brackets. Unity's StopCoroutine(string) stops only the coroutines
                // that were started by that name.
                bool match = which == null || ReferenceEquals(which, co) || ReferenceEquals(which, co.m_Routine)
                    || which is string s && co.m_Routine.GetType().Name.Contains("<" + s + ">");
                if (match) Finish(co);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in new List<Coroutine>(s_Coroutines))
            {
                if (co.m_Done) continue;
                bool ready = endOfFrame ? co.m_WaitEnd
                    : !co.m_WaitEnd && (co.m_WaitFor != null ? co.m_WaitFor.m_Done
                        : co.m_WaitTime >= 0f ? Time.time >= co.m_WaitTime : co.m_WaitFrame < s_Frame);
                if (ready) Step(co);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            s_Invokes.RemoveAll(e => e.target == target && (method == null || e.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return s_Invokes.Exists(e => ReferenceEquals(e.target, target) && (method == null || e.method == method));
        }
        static void RunInvokes()
        {
            foreach (InvokeEntry e in new List<InvokeEntry>(s_Invokes))
            {
                if (!s_Invokes.Contains(e) || Time.time < e.time) continue;
                if (e.target.m_Destroyed) { s_Invokes.Remove(e); continue; }
                if (e.repeat > 0f) e.time += e.repeat; else s_Invokes.Remove(e);
                CallByName(e.target, e.method, null, false);
            }
        }

        // ---- the frame ----

        internal static void Frame(float dt)
        {
            s_Frame++;
            // Unity clamps deltaTime to Time.maximumDeltaTime after a long frame. Here dt is only
            // scaled, so a large dt moves game time, tweens and WaitForSeconds by the whole amount
            // at once.
            Time.s_DeltaTime = dt * Time.timeScale;
            Time.s_Time += Time.s_DeltaTime;
            Time.s_Unscaled += dt;

            List<Behaviour> live = new List<Behaviour>();
            foreach (GameObject go in new List<GameObject>(s_Objects))
                foreach (Component c in go.m_Components)
                    if (c is Behaviour b && b.m_OnEnabled) live.Add(b);

            foreach (Behaviour b in live)
                if (b.m_OnEnabled && !b.m_Destroyed && !b.m_Started) { b.m_Started = true; Call(b, "Start"); }
            // FixedUpdate runs exactly once per frame, just before Update, whatever dt is. Unity
            // runs it zero or more times per frame, on its fixed timestep.
            ForEach(live, "FixedUpdate");
            ForEach(live, "Update");
            RunLater();
            RunInvokes();
            RunCoroutines(false);
            ForEach(live, "LateUpdate");
            RunCoroutines(true);

            foreach (KeyValuePair<Object, float> kv in new List<KeyValuePair<Object, float>>(s_Destroy))
                if (Time.time >= kv.Value) { s_Destroy.Remove(kv); DestroyNow(kv.Key); }

            if (s_PendingScene != null) { string n = s_PendingScene; s_PendingScene = null; LoadScene(n); }
        }

        static void ForEach(List<Behaviour> live, string method)
        {
            foreach (Behaviour b in live)
                if (b.m_OnEnabled && !b.m_Destroyed && b.m_Started) Call(b, method);
        }

        // A prefab the host describes, as the prefab holds it: its references are what the host sets
        // (a prefab can't reference outside itself); else a blank.
        internal static GameObject LoadPrefab(string path)
        {
            GameObject go = (GameObject)BlankAsset(typeof(GameObject), System.IO.Path.GetFileName(path));
            if (!s_Prefabs.TryGetValue(path, out Action<GameObject> build)) return go;
            Suspend();
            try { build(go); }
            finally { Resume(false); }
            return go;
        }

        internal static void LoadScene(string name)
        {
            // A scene the host has not registered throws here, at the end of the frame that asked
            // for it. Unity would log an error for a scene missing from the build and keep
            // running.
            if (!s_Scenes.TryGetValue(name, out Action build)) throw new ArgumentException("Scene '" + name + "' is not registered by the host");
            foreach (GameObject go in new List<GameObject>(s_Objects))
                if (!go.m_Destroyed && go.transform.parent == null && !go.root().m_DontDestroy && !go.m_IsPrefab) DestroyNow(go);
            s_ActiveScene = name;
            Suspend();
            try { build(); }
            finally { Resume(true); }
        }

        internal static void Reset()
        {
            // again for what the ending made (an OnDisable asking for a singleton already gone makes a new one)
            for (int pass = 0; pass < 4 && s_Objects.Count > 0; pass++)
                foreach (GameObject go in new List<GameObject>(s_Objects))
                    if (!go.m_Destroyed && go.transform.parent == null) DestroyNow(go);
            s_Objects.Clear(); s_Coroutines.Clear(); s_Later.Clear(); s_Invokes.Clear(); s_Destroy.Clear(); s_Built.Clear();
            s_Scenes.Clear(); s_Prefabs.Clear(); s_PendingScene = null; s_ActiveScene = string.Empty; s_Suspend = 0; s_Frame = 0;
            Time.s_Time = 0f; Time.s_Unscaled = 0f; Time.s_DeltaTime = 0f; Time.timeScale = 1f;
        }

        static GameObject root(this GameObject go) { return go.transform.root.gameObject; }
    }
}
