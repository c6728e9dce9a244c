// Stands in for the Unity player itself: the object registry, player loop, coroutines, scenes and placeholders, driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxFillDepth = 3;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Tuple<string, bool, AsyncOperation>> pendingLoads = new List<Tuple<string, bool, AsyncOperation>>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo[]> methods = new Dictionary<Tuple<Type, string>, MethodInfo[]>();
        static readonly List<Type> filling = new List<Type>();
        static int suspendAwake;
        static bool quitSent;
        internal static string loadedSceneName = "";

        public static Func<Component, FieldInfo, object> FieldFiller { get; set; }

        public static string DataPath { get; set; } = "";

        public static bool QuitRequested { get; internal set; }

        public static IEnumerable<GameObject> Roots
        {
            get { return objects.Where(go => !go.asset && !go.destroyed && (object)go.transform.parentTransform == null).ToList(); }
        }

        static partial void ResetIo();
        static partial void BeginGuiPass();
        static partial void EndGuiPass();
        static partial void EndInputFrame();

        public static void RegisterScene(string name, Action builder)
        {
            if (!scenes.ContainsKey(name))
                sceneNames.Add(name);
            scenes[name] = builder;
        }

        public static GameObject CreateSceneRoot(string name)
        {
            return new GameObject(name, true, false) { sceneRoot = true };
        }

        public static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name))
                throw new ArgumentException("No scene registered as " + name);
            LoadNow(name, false);
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
            {
                foreach (Component c in go.components.ToList())
                    DestroyComponent(c);
                go.destroyed = true;
            }
            objects.Clear();
            sceneNames.Clear();
            scenes.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            pendingLoads.Clear();
            filling.Clear();
            suspendAwake = 0;
            quitSent = false;
            QuitRequested = false;
            loadedSceneName = "";
            Time.Reset();
            Application.Reset();
            Resources.Reset();
            ResetIo();
        }

        public static void Run(float seconds)
        {
            float end = Time.realtimeSinceStartup + seconds;
            do
                Frame();
            while (Time.realtimeSinceStartup < end - Time.step / 2f);
        }

        /// <summary>
        /// One frame runs Start, Update, yield-null coroutines, LateUpdate, OnGUI, end-of-frame
        /// coroutines, due destroys and queued loads; unlike Unity's player loop it has no
        /// FixedUpdate, physics or rendering step, and OnGUI is called once per frame rather than
        /// once per GUI event such as Layout and Repaint.
        /// </summary>
        public static void Frame()
        {
            WWW.Pace(2f);
            Time.Advance();
            Network.Poll();
            for (int pass = 0; pass < 10; pass++)
            {
                List<Component> fresh = LiveComponents().Where(c => c.enabledState && !c.started).ToList();
                if (fresh.Count == 0)
                    break;
                foreach (Component c in fresh)
                    if (c.enabledState && !c.started)
                    {
                        c.started = true;
                        Call(c, "Start", null, false);
                    }
            }
            foreach (Component c in LiveComponents())
                if (c.enabledState && c.started)
                    Call(c, "Update", null, false);
            StepCoroutines(false);
            foreach (Component c in LiveComponents())
                if (c.enabledState && c.started)
                    Call(c, "LateUpdate", null, false);
            BeginGuiPass();
            foreach (Component c in LiveComponents())
                if (c.enabledState)
                    Call(c, "OnGUI", null, false);
            EndGuiPass();
            StepCoroutines(true);
            foreach (KeyValuePair<Object, float> pending in pendingDestroys.ToList())
                if (pending.Value <= Time.time)
                {
                    pendingDestroys.Remove(pending);
                    DestroyNow(pending.Key);
                }
            foreach (Tuple<string, bool, AsyncOperation> load in pendingLoads.ToList())
            {
                pendingLoads.Remove(load);
                LoadNow(load.Item1, load.Item2);
                load.Item3.done = true;
            }
            if (QuitRequested && !quitSent)
            {
                quitSent = true;
                foreach (Component c in LiveComponents())
                    Call(c, "OnApplicationQuit", null, false);
                foreach (GameObject root in Roots.OrderBy(r => r.dontDestroyOnLoad))
                    DestroyNow(root);
                PlayerPrefs.Save();
                WWW.Pace(2f);
            }
            EndInputFrame();
        }

        /// <summary>Sends a message to every script on an active object, as the engine sends its network events.</summary>
        internal static void SendToAll(string name, object value, bool hasValue)
        {
            foreach (Component c in LiveComponents())
                Call(c, name, value, hasValue);
        }

        static List<Component> LiveComponents()
        {
            List<Component> list = new List<Component>();
            foreach (GameObject go in objects.ToList())
                if (go.activeInHierarchy)
                    list.AddRange(go.components);
            return list;
        }

        internal static void Register(GameObject go)
        {
            if (!go.asset)
                objects.Add(go);
        }

        /// <summary>
        /// A scene's index is its place in the order scenes were first registered, where Unity
        /// takes it from the build settings; a name never registered gives -1.
        /// </summary>
        internal static int SceneIndex(string name)
        {
            return sceneNames.IndexOf(name);
        }

        internal static AsyncOperation RequestLoad(string name, bool additive)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation operation = new AsyncOperation();
            pendingLoads.Add(Tuple.Create(name, additive, operation));
            return operation;
        }

        static void LoadNow(string name, bool additive)
        {
            if (!additive)
            {
                foreach (GameObject root in Roots)
                    if (!root.dontDestroyOnLoad)
                        DestroyNow(root);
                loadedSceneName = name;
            }
            suspendAwake++;
            try
            {
                scenes[name]();
            }
            finally
            {
                suspendAwake--;
            }
            foreach (GameObject root in Roots)
                SyncActivation(root);
            if (!additive)
                foreach (Component c in LiveComponents())
                    Call(c, "OnLevelWasLoaded", SceneIndex(name), true);
        }

        internal static Type FindType(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type type in SafeTypes(assembly))
                    if (type.Name == name && typeof(Component).IsAssignableFrom(type))
                        return type;
            return null;
        }

        static Type[] SafeTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            Tuple<Type, string> key = Tuple.Create(type, name);
            if (!methods.TryGetValue(key, out MethodInfo[] found))
            {
                found = new MethodInfo[0];
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    found = t.GetMethods(AllInstance).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition).ToArray();
                    if (found.Length > 0)
                        break;
                }
                methods[key] = found;
            }
            return found;
        }

        static bool Call(Component c, string name, object value, bool hasValue)
        {
            object result = null;
            if (c.destroyed)
                return false;
            MethodInfo[] found = Methods(c.GetType(), name);
            if (found.Length == 0)
                return false;
            MethodInfo method = found.FirstOrDefault(m => m.GetParameters().Length == (hasValue ? 1 : 0)) ?? found[0];
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = parameters.Length == 0 ? null : new[] { hasValue ? value : (parameters[0].ParameterType.IsValueType ? Activator.CreateInstance(parameters[0].ParameterType) : null) };
            try
            {
                result = method.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + ": " + e.Message);
            }
            if (result is IEnumerator routine && c is MonoBehaviour behaviour && !c.destroyed)
                StartCoroutine(behaviour, routine, name);
            return true;
        }

        internal static void SyncActivation(GameObject go)
        {
            if (suspendAwake > 0 || go.destroyed)
                return;
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToList())
                SyncComponent(c, active);
            foreach (Transform child in go.transform.children.ToList())
                SyncActivation(child.gameObject);
        }

        static void SyncComponent(Component c, bool active)
        {
            if (suspendAwake > 0 || c.destroyed)
                return;
            if (active && !c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake", null, false);
                active = c.owner.activeInHierarchy;
            }
            bool want = active && c.awoken && !c.destroyed && (!(c is Behaviour b) || b.enabledFlag);
            if (want == c.enabledState)
                return;
            c.enabledState = want;
            if (!want && !active && c is MonoBehaviour behaviour)
                StopCoroutines(behaviour, null);
            Call(c, want ? "OnEnable" : "OnDisable", null, false);
        }

        internal static void Reparented(GameObject go)
        {
            SyncActivation(go);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (type == typeof(Transform) && (object)go.transform != null)
                return go.transform;
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type needed in require.types)
                    if (needed != null && FirstComponent(go, needed) == null && !needed.IsAbstract)
                        AddComponent(go, needed);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            if (go.placeholder && type.Assembly != typeof(Object).Assembly)
                FillFields(c);
            SyncComponent(c, go.activeInHierarchy);
            return c;
        }

        static Component FirstComponent(GameObject go, Type type)
        {
            foreach (Component c in go.components)
                if (!c.destroyed && type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        static bool Addable(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface;
        }

        /// <summary>A placeholder grows a component asked of it, but a scene root grows none of the game's scripts: it holds those its scene lists.</summary>
        static bool Grows(GameObject go, Type type)
        {
            return go.placeholder && Addable(type) && !(go.sceneRoot && type.Assembly.GetName().Name == "Assembly-CSharp");
        }

        internal static Component GetComponent(GameObject go, Type type, bool allowAdd)
        {
            Component found = FirstComponent(go, type);
            // Unity's GetComponent returns null when the component is missing; on a placeholder
            // this one adds the component and returns it, unless Grows rules it out (abstract or
            // non-component types, or a game script asked of a scene root).
            if (found == null && allowAdd && Grows(go, type))
                found = AddComponent(go, type);
            return found;
        }

        static bool ActiveChain(GameObject go)
        {
            for (Transform t = go.transform; (object)t != null; t = t.parentTransform)
                if (!t.gameObject.activeSelfFlag)
                    return false;
            return true;
        }

        internal static Component GetComponentInChildren(GameObject go, Type type)
        {
            Component found = ActiveChain(go) ? SearchChildren(go, type, false) : null;
            // Also unlike Unity: when the active search finds nothing on a placeholder, inactive
            // children are searched too, and failing that the component is grown on the
            // placeholder itself.
            if (found == null && go.placeholder)
                found = SearchChildren(go, type, true) ?? (Grows(go, type) ? AddComponent(go, type) : null);
            return found;
        }

        static Component SearchChildren(GameObject go, Type type, bool includeInactive)
        {
            Component found = FirstComponent(go, type);
            if (found != null)
                return found;
            foreach (Transform child in go.transform.children)
                if ((includeInactive || child.gameObject.activeSelfFlag) && !child.destroyed)
                {
                    found = SearchChildren(child.gameObject, type, includeInactive);
                    if (found != null)
                        return found;
                }
            return null;
        }

        internal static List<Component> GetComponents(GameObject go, Type type, bool children, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectComponents(go, type, children, includeInactive, list);
            return list;
        }

        static void CollectComponents(GameObject go, Type type, bool children, bool includeInactive, List<Component> list)
        {
            foreach (Component c in go.components)
                if (!c.destroyed && type.IsInstanceOfType(c))
                    list.Add(c);
            if (children)
                foreach (Transform child in go.transform.children)
                    if (!child.destroyed && (includeInactive || child.gameObject.activeSelfFlag))
                        CollectComponents(child.gameObject, type, true, includeInactive, list);
        }

        internal static List<Object> FindObjects(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in objects)
                if (go.activeInHierarchy)
                {
                    if (type.IsInstanceOfType(go))
                        found.Add(go);
                    foreach (Component c in go.components)
                        if (!c.destroyed && type.IsInstanceOfType(c))
                            found.Add(c);
                }
            return found;
        }

        internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options, bool broadcast, bool upwards)
        {
            List<GameObject> targets = new List<GameObject>();
            if (broadcast)
                CollectTree(go, targets);
            else
                for (Transform t = go.transform; (object)t != null; t = upwards ? t.parentTransform : null)
                    targets.Add(t.gameObject);
            bool received = false;
            foreach (GameObject target in targets)
                if (target.activeInHierarchy)
                    foreach (Component c in target.components.ToList())
                        if (c is MonoBehaviour)
                            received |= Call(c, name, value, value != null);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static void CollectTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children)
                CollectTree(child.gameObject, list);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName, object value)
        {
            MethodInfo method = Methods(owner.GetType(), methodName).FirstOrDefault(m => typeof(IEnumerator).IsAssignableFrom(m.ReturnType));
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)method.Invoke(owner, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
            return StartCoroutine(owner, routine, methodName);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, methodName);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in coroutines.ToList())
                if (co.owner == (object)owner && (methodName == null || methodName == co.methodName))
                {
                    co.done = true;
                    coroutines.Remove(co);
                }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.waitingOn is WaitForEndOfFrame != endOfFrame || !endOfFrame && co.lastFrame == Time.frameCount)
                    continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    coroutines.Remove(co);
                    continue;
                }
                bool ready = co.waitingOn switch
                {
                    WaitForSeconds _ => Time.time >= co.resumeTime,
                    Coroutine nested => nested.done,
                    CustomYieldInstruction custom => !custom.keepWaiting,
                    AsyncOperation operation => operation.isDone,
                    _ => true,
                };
                if (ready)
                    Step(co);
            }
        }

        static void Step(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            co.waitingOn = null;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    coroutines.Remove(co);
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.done = true;
                        coroutines.Remove(co);
                        foreach (Coroutine waiting in coroutines.Where(w => w.waitingOn == co).ToList())
                            Step(waiting);
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator inner && !(current is CustomYieldInstruction))
                {
                    co.stack.Push(inner);
                    continue;
                }
                if (current is WaitForSeconds wait)
                    co.resumeTime = Time.time + wait.seconds;
                co.waitingOn = current;
                return;
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if ((object)obj != null && !obj.destroyed)
                pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                CollectTree(go, tree);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToList())
                        if (c.enabledState)
                        {
                            c.enabledState = false;
                            Call(c, "OnDisable", null, false);
                        }
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToList())
                        DestroyComponent(c);
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    objects.Remove(g);
                }
                Transform parent = go.transform.parentTransform;
                if ((object)parent != null)
                    parent.children.Remove(go.transform);
            }
            else if (obj is Transform)
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            else if (obj is Component component)
            {
                DestroyComponent(component);
                component.owner.components.Remove(component);
            }
            else
                obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed)
                return;
            if (c.enabledState)
            {
                c.enabledState = false;
                Call(c, "OnDisable", null, false);
            }
            if (c.awoken)
                Call(c, "OnDestroy", null, false);
            if (c is MonoBehaviour behaviour)
                StopCoroutines(behaviour, null);
            c.destroyed = true;
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if ((object)original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.owner;
            if ((object)source == null)
            {
                Object copy = original.CloneAlone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            suspendAwake++;
            GameObject root;
            try
            {
                root = CopyTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform))
                        CopyFields(from, (Component)pair.Value, map);
                root.name = source.name + "(Clone)";
                root.transform.localPosition = position ?? source.transform.position;
                root.transform.localRotation = rotation ?? source.transform.rotation;
            }
            finally
            {
                suspendAwake--;
            }
            SyncActivation(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.placeholder, false);
            copy.activeSelfFlag = source.activeSelfFlag;
            copy.layer = source.layer;
            map[source] = copy;
            foreach (Component c in source.components)
            {
                if (c.destroyed)
                    continue;
                if (c is Transform t)
                {
                    copy.transform.localPosition = t.localPosition;
                    copy.transform.localRotation = t.localRotation;
                    copy.transform.localScale = t.localScale;
                    map[c] = copy.transform;
                    continue;
                }
                Component added = (Component)Activator.CreateInstance(c.GetType(), true);
                added.owner = copy;
                if (c is Behaviour b)
                    ((Behaviour)added).enabledFlag = b.enabledFlag;
                copy.components.Add(added);
                map[c] = added;
            }
            foreach (Transform child in source.transform.children)
                if (!child.destroyed)
                {
                    Transform childCopy = CopyTree(child.gameObject, map).transform;
                    childCopy.parentTransform = copy.transform;
                    copy.transform.children.Add(childCopy);
                }
            return copy;
        }

        static bool IsStub(Type type)
        {
            string assembly = type.Assembly.GetName().Name;
            return assembly == "UnityEngine" || assembly == "Plugins";
        }

        static bool IsEngineBase(Type type)
        {
            return type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour) || type == typeof(object);
        }

        static bool Serialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsNotSerialized)
                return false;
            return field.IsPublic || field.IsDefined(typeof(SerializeField), true);
        }

        static bool SerializableType(Type type)
        {
            if (type.IsArray)
                return type.GetArrayRank() == 1 && SerializableType(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return SerializableType(type.GetGenericArguments()[0]);
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || UserSerializable(type);
        }

        static bool UserSerializable(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.IsGenericType && type.IsDefined(typeof(SerializableAttribute), false)
                && type.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(type);
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type t = from.GetType(); !IsEngineBase(t); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(AllInstance))
                {
                    if (field.IsStatic || !SerializableType(field.FieldType) || !IsStub(t) && !Serialized(field))
                        continue;
                    field.SetValue(to, CloneValue(field.GetValue(from), map, depth));
                }
        }

        static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                // A null field stays null in the clone, while Unity's serializer gives a null
                // serialized string, array, List or plain serializable class field an empty value
                // when it copies an object.
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        newArray.SetValue(CloneValue(array.GetValue(i), map, depth), i);
                    return newArray;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    list.Add(CloneValue(item, map, depth));
                return list;
            }
            // Past seven levels of nested plain serializable objects the clone shares the
            // original's instance, which Unity's copy never does for such objects.
            if (UserSerializable(type) && depth < 7)
            {
                object copy = New(type);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return value;
        }

        internal static GameObject CreatePlaceholder(string name, Transform parent)
        {
            GameObject go = new GameObject(name, true, (object)parent != null && parent.gameObject.asset);
            if ((object)parent != null)
                go.transform.SetParent(parent, false);
            return go;
        }

        internal static GameObject CreateAsset(string name)
        {
            return new GameObject(name, true, true);
        }

        internal static Object CreateBlank(Type type, string name)
        {
            if (type.IsAbstract)
                return null;
            Object blank = (Object)New(type);
            blank.name = name;
            return blank;
        }

        static object New(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        static void FillFields(Component c)
        {
            filling.Add(c.GetType());
            try
            {
                FillObject(c, c, c.owner);
            }
            finally
            {
                filling.RemoveAt(filling.Count - 1);
            }
        }

        static void FillObject(object target, Component c, GameObject go, int depth = 0)
        {
            for (Type t = target.GetType(); !IsEngineBase(t); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(AllInstance))
                {
                    if (!Serialized(field) || field.GetValue(target) != null)
                        continue;
                    // Unity leaves a serialized reference the scene does not assign as null; on a
                    // placeholder's script every null serialized field is filled instead, first by
                    // the host's FieldFiller and, when that is unset or gives null, by FillValue.
                    object value = FieldFiller?.Invoke(c, field) ?? FillValue(field.FieldType, field.Name, c, go, depth);
                    if (value != null)
                        field.SetValue(target, value);
                }
        }

        static object FillValue(Type type, string name, Component c, GameObject go, int depth)
        {
            if (type == typeof(string))
                return "";
            if (type.IsArray)
                return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Activator.CreateInstance(type);
            if (UserSerializable(type))
            {
                if (depth >= 7)
                    return null;
                object value = New(type);
                FillObject(value, c, go, depth + 1);
                return value;
            }
            // Object references stop filling when more than three fills are nested or the type is
            // already being filled, so a script with a field of its own type keeps null there
            // instead of growing without end.
            if (!typeof(Object).IsAssignableFrom(type) || type == typeof(Object) || filling.Count > MaxFillDepth || filling.Contains(type))
                return null;
            // A GameObject or component field whose name ends in Prefab gets a fresh asset object,
            // which Register keeps out of the object list that frames run over, so it never gets
            // Start or Update; any other gets a placeholder child of this object.
            bool prefab = name.EndsWith("Prefab");
            if (type == typeof(GameObject))
                return prefab ? CreateAsset(name) : CreatePlaceholder(name, go.transform);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (!Addable(type) && type != typeof(Transform))
                    return null;
                GameObject holder = prefab ? CreateAsset(name) : CreatePlaceholder(name, go.transform);
                return holder.GetComponent(type);
            }
            return CreateBlank(type, name);
        }
    }
}
