// Stand-in for the engine's player loop (stand-in only, not UnityEngine API): Step, Reset and the object registry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Live (not asset) objects and components, in creation order.
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();

        // > 0 while a prefab is built: new GameObjects are assets.
        internal static int assetMode;
        // True while a scene builds: Awake waits until the build returns.
        internal static bool sceneMode;
        static List<Component> sceneComponents = new List<Component>();

        static bool inStep;
        static int pendingLevel = -1;
        static List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();

        class PendingDestroy
        {
            public Object target;
            public float time;
        }

        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>
        /// One frame: Start for new components, FixedUpdate and the physics step, Update,
        /// coroutines, LateUpdate, end-of-frame coroutines, then pending destroys and a pending
        /// LoadLevel.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            inStep = true;
            try
            {
                foreach (Component component in components.ToArray())
                {
                    var behaviour = component as Behaviour;
                    if (ReferenceEquals(behaviour, null) || behaviour.started || !CanRun(behaviour)) continue;
                    behaviour.started = true;
                    var routine = Call(behaviour, "Start") as IEnumerator;
                    if (routine != null && behaviour is MonoBehaviour) ((MonoBehaviour)behaviour).StartCoroutine(routine);
                }
                // As in the engine, no fixed step runs while time stands still.
                if (Time.deltaTime > 0f)
                {
                    // This stub runs exactly one FixedUpdate and one physics step per Step, using
                    // the frame's deltaTime. Unity instead runs as many steps of
                    // Time.fixedDeltaTime as the elapsed time covers, which can be none or several
                    // in one frame.
                    Broadcast("FixedUpdate");
                    Physics.Simulate(Time.deltaTime);
                }
                Broadcast("Update");
                RunCoroutines(false);
                Broadcast("LateUpdate");
                RunCoroutines(true);
                DestroyPending();
            }
            finally
            {
                inStep = false;
            }
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                LoadLevel(level);
            }
        }

        /// <summary>
        /// Drops every live object at once (no messages), the coroutines, time, the prefs in memory,
        /// the recorded errors and reports, and the loaded level. Registered scenes and prefabs stay.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            foreach (Component component in components) component.destroyed = true;
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            pendingLevel = -1;
            inStep = false;
            sceneMode = false;
            sceneComponents.Clear();
            assetMode = 0;
            Time.Reset();
            PlayerPrefs.Reset();
            Application.loadedLevel = 0;
            lock (Debug.errors)
            {
                Debug.errors.Clear();
            }
            Social.reportedScores.Clear();
            Social.reportedProgress.Clear();
        }

        /// <summary>
        /// Sends a message (e.g. OnApplicationQuit, OnApplicationPause(bool)) to every enabled
        /// Behaviour of an active object.
        /// </summary>
        public static void SendToAll(string message, params object[] args)
        {
            foreach (Component component in components.ToArray())
            {
                var behaviour = component as Behaviour;
                if (!ReferenceEquals(behaviour, null) && CanRun(behaviour)) Call(behaviour, message, args);
            }
        }

        internal static void Register(GameObject go)
        {
            go.isAsset = assetMode > 0;
            if (!go.isAsset) objects.Add(go);
        }

        internal static void Register(Component component)
        {
            if (component.owner.isAsset) return;
            components.Add(component);
            if (sceneMode) sceneComponents.Add(component);
        }

        static bool CanRun(Behaviour behaviour)
        {
            return behaviour.awoken && behaviour.enabledField && !behaviour.destroyed && behaviour.owner.activeInHierarchy;
        }

        static void Broadcast(string message)
        {
            foreach (Component component in components.ToArray())
            {
                var behaviour = component as Behaviour;
                if (!ReferenceEquals(behaviour, null) && behaviour.started && CanRun(behaviour)) Call(behaviour, message);
            }
        }

        /// <summary>
        /// Calls a message by name (any visibility): the most-derived declaration with that many
        /// parameters, else one without parameters. Exceptions are logged as errors, as the engine does.
        /// </summary>
        internal static object Call(Behaviour target, string name, params object[] args)
        {
            if (args == null) args = new object[] { null };
            MethodInfo method = FindMethod(target.GetType(), name, args.Length);
            if (method == null) return null;
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                // This stub logs the inner exception as an error. Unity reports an exception
                // thrown from a message through Debug.LogException, so it shows as an exception,
                // not as an error.
                Debug.LogError(e.InnerException.ToString());
            }
            catch (ArgumentException e)
            {
                Debug.LogError(e.ToString());
            }
            return null;
        }

        static MethodInfo FindMethod(Type type, string name, int argumentCount)
        {
            var key = (type, name, argumentCount);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            found = FindDeclared(type, name, argumentCount);
            if (found == null && argumentCount > 0) found = FindDeclared(type, name, 0);
            methods[key] = found;
            return found;
        }

        static MethodInfo FindDeclared(Type type, string name, int argumentCount)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == name && method.GetParameters().Length == argumentCount) return method;
                }
            }
            return null;
        }

        /// <summary>
        /// Awake (then OnEnable if enabled) for the Behaviours among these that have not woken yet
        /// and whose objects are active.
        /// </summary>
        internal static void Awaken(IEnumerable<Component> list)
        {
            foreach (Component component in list)
            {
                var behaviour = component as Behaviour;
                if (ReferenceEquals(behaviour, null) || behaviour.awoken || behaviour.destroyed) continue;
                if (behaviour.owner.isAsset || !behaviour.owner.activeInHierarchy) continue;
                behaviour.awoken = true;
                Call(behaviour, "Awake");
                if (behaviour.enabledField && !behaviour.destroyed && behaviour.owner.activeInHierarchy) Call(behaviour, "OnEnable");
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!behaviour.awoken || behaviour.destroyed || !behaviour.owner.activeInHierarchy) return;
            Call(behaviour, behaviour.enabledField ? "OnEnable" : "OnDisable");
        }

        /// <summary>
        /// After go (or its parent) changed so that its activeInHierarchy may differ from wasActive:
        /// wakes or enables what became active; disables what went inactive and stops its coroutines.
        /// </summary>
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool active = go.activeInHierarchy;
            if (active == wasActive || go.isAsset) return;
            var list = new List<Component>();
            CollectActive(go, list);
            if (active)
            {
                foreach (Component component in list)
                {
                    var behaviour = component as Behaviour;
                    if (ReferenceEquals(behaviour, null) || behaviour.destroyed) continue;
                    if (!behaviour.awoken)
                    {
                        if (!sceneMode) Awaken(new Component[] { behaviour });
                    }
                    else if (behaviour.enabledField)
                    {
                        Call(behaviour, "OnEnable");
                    }
                }
            }
            else
            {
                foreach (Component component in list)
                {
                    var behaviour = component as Behaviour;
                    if (ReferenceEquals(behaviour, null) || behaviour.destroyed) continue;
                    if (behaviour.awoken && behaviour.enabledField) Call(behaviour, "OnDisable");
                    if (behaviour is MonoBehaviour) ((MonoBehaviour)behaviour).StopAllCoroutines();
                }
            }
        }

        // go's components and those of the descendants reached through activeSelf objects.
        static void CollectActive(GameObject go, List<Component> list)
        {
            list.AddRange(go.components);
            foreach (Transform child in go.transform.children)
            {
                if (child.gameObject.activeSelfField) CollectActive(child.gameObject, list);
            }
        }

        static void CollectAll(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children) CollectAll(child.gameObject, list);
        }

        internal static void Destroy(Object target, float delay)
        {
            if (target == null) return;
            if (IsAsset(target))
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (inStep || delay > 0f)
            {
                pendingDestroys.Add(new PendingDestroy { target = target, time = Time.time + delay });
            }
            else
            {
                DestroyNow(target);
            }
        }

        static bool IsAsset(Object target)
        {
            var go = target as GameObject;
            var component = target as Component;
            if (!ReferenceEquals(component, null)) go = component.owner;
            return !ReferenceEquals(go, null) && go.isAsset;
        }

        static void DestroyPending()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (PendingDestroy pending in pendingDestroys.ToArray())
                {
                    if (pending.time > Time.time) continue;
                    pendingDestroys.Remove(pending);
                    DestroyNow(pending.target);
                    any = true;
                }
            }
        }

        // OnDisable then OnDestroy; a GameObject takes its children with it.
        static void DestroyNow(Object target)
        {
            if (target.destroyed) return;
            var go = target as GameObject;
            var component = target as Component;
            if (!ReferenceEquals(go, null))
            {
                var list = new List<GameObject>();
                CollectAll(go, list);
                var behaviours = new List<Behaviour>();
                var enabled = new List<Behaviour>();
                foreach (GameObject g in list)
                {
                    bool active = g.activeInHierarchy;
                    foreach (Component c in g.components)
                    {
                        var behaviour = c as Behaviour;
                        if (ReferenceEquals(behaviour, null) || !behaviour.awoken) continue;
                        behaviours.Add(behaviour);
                        if (active && behaviour.enabledField) enabled.Add(behaviour);
                    }
                }
                foreach (Behaviour behaviour in enabled) Call(behaviour, "OnDisable");
                foreach (Behaviour behaviour in behaviours) Call(behaviour, "OnDestroy");
                foreach (GameObject g in list)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                }
                go.transform.Attach(null);
                objects.RemoveAll(o => o.destroyed);
                components.RemoveAll(c => c.destroyed);
            }
            else if (!ReferenceEquals(component, null))
            {
                // This stub silently ignores a Transform, whereas Unity logs an error saying the
                // Transform cannot be destroyed and keeps it.
                if (component is Transform) return;
                var behaviour = component as Behaviour;
                if (!ReferenceEquals(behaviour, null) && behaviour.awoken)
                {
                    if (behaviour.enabledField && component.owner.activeInHierarchy) Call(behaviour, "OnDisable");
                    Call(behaviour, "OnDestroy");
                }
                component.destroyed = true;
                component.owner.components.Remove(component);
                components.Remove(component);
            }
            else
            {
                target.destroyed = true;
            }
        }

        internal static void Advance(Coroutine coroutine)
        {
            while (!coroutine.done)
            {
                IEnumerator routine = coroutine.stack.Peek();
                bool more;
                try
                {
                    more = routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    coroutine.done = true;
                    return;
                }
                if (coroutine.done) return;
                if (!more)
                {
                    coroutine.stack.Pop();
                    if (coroutine.stack.Count == 0) coroutine.done = true;
                    continue;
                }
                object current = routine.Current;
                if (current is IEnumerator)
                {
                    // A nested routine runs as a sub-coroutine; the outer one goes on when it ends.
                    coroutine.stack.Push((IEnumerator)current);
                    continue;
                }
                coroutine.wait = current;
                coroutine.waitFrame = Time.frameCount;
                if (current is WaitForSeconds) coroutine.resumeTime = Time.time + ((WaitForSeconds)current).seconds;
                return;
            }
        }

        // The coroutine phase after Update, or (endOfFrame) the one after LateUpdate.
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.done) continue;
                if (coroutine.owner.destroyed || !coroutine.owner.owner.activeInHierarchy)
                {
                    coroutine.done = true;
                    continue;
                }
                object wait = coroutine.wait;
                if ((wait is WaitForEndOfFrame) != endOfFrame) continue;
                if (!endOfFrame)
                {
                    if (wait is Coroutine)
                    {
                        if (!((Coroutine)wait).done) continue;
                    }
                    else if (Time.frameCount <= coroutine.waitFrame)
                    {
                        continue;
                    }
                    else if (wait is WaitForSeconds && Time.time < coroutine.resumeTime)
                    {
                        continue;
                    }
                }
                Advance(coroutine);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void LoadLevel(int index)
        {
            if (inStep)
            {
                pendingLevel = index;
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && ReferenceEquals(go.transform.parentField, null) && !go.dontDestroyOnLoad) DestroyNow(go);
            }
            Application.loadedLevel = index;
            Action build;
            if (!Application.scenes.TryGetValue(index, out build)) return;
            sceneMode = true;
            sceneComponents.Clear();
            try
            {
                build();
            }
            finally
            {
                sceneMode = false;
            }
            // Awake for the scene's components in creation order, as when a scene is read.
            Component[] created = sceneComponents.ToArray();
            sceneComponents.Clear();
            Awaken(created);
        }

        internal static Object[] FindLive(Type type)
        {
            var found = new List<Object>();
            if (type == typeof(GameObject))
            {
                foreach (GameObject go in objects)
                {
                    if (!go.destroyed && go.activeInHierarchy) found.Add(go);
                }
            }
            else
            {
                foreach (Component component in components)
                {
                    if (!component.destroyed && type.IsInstanceOfType(component) && component.owner.activeInHierarchy) found.Add(component);
                }
            }
            var array = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(array);
            return array;
        }

        /// <summary>
        /// Instantiate: copies original's whole hierarchy the engine's way and wakes the clone.
        /// </summary>
        internal static Object Clone(Object original, Transform parent, bool hasPose, Vector3 position, Quaternion rotation)
        {
            var component = original as Component;
            GameObject source = ReferenceEquals(component, null) ? original as GameObject : component.owner;
            if (ReferenceEquals(source, null))
            {
                // A plain asset (Material, ...): a member-wise copy.
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneObject(source, map, pairs);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                if (!(pair.Key is Transform)) CopyState(pair.Key, pair.Value, map);
            }
            // Local poses last, so stand-in properties that move the transform do not win.
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                var from = pair.Key as Transform;
                if (ReferenceEquals(from, null)) continue;
                var to = (Transform)pair.Value;
                to.localPosition = from.localPosition;
                to.localRotation = from.localRotation;
                to.localScale = from.localScale;
            }
            Transform rootTransform = root.transform;
            if (!ReferenceEquals(parent, null)) rootTransform.Attach(parent);
            if (hasPose)
            {
                rootTransform.position = position;
                rootTransform.rotation = rotation;
            }
            else if (ReferenceEquals(parent, null))
            {
                rootTransform.position = source.transform.position;
                rootTransform.rotation = source.transform.rotation;
            }

            if (assetMode == 0 && !sceneMode)
            {
                var created = new List<Component>();
                foreach (KeyValuePair<Component, Component> pair in pairs) created.Add(pair.Value);
                Awaken(created);
            }
            return ReferenceEquals(component, null) ? (Object)root : (Object)map[component];
        }

        static GameObject CloneObject(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(source.name);
            go.activeSelfField = source.activeSelfField;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            foreach (Component from in source.components)
            {
                Component to = from is Transform ? go.transform : go.AddRaw(from.GetType());
                map[from] = to;
                pairs.Add(new KeyValuePair<Component, Component>(from, to));
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject clone = CloneObject(child.gameObject, map, pairs);
                clone.transform.Attach(go.transform);
            }
            return go;
        }

        // Public fields (and the public read/write auto-properties of the engine's own stand-in
        // components) as the engine's serializer would copy them; Behaviour.enabled too.
        static void CopyState(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour) ((Behaviour)to).enabledField = ((Behaviour)from).enabledField;
            // This stub copies only public fields, whereas Unity's Instantiate also copies
            // non-public fields marked [SerializeField].
            foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || !IsSerialized(field.FieldType)) continue;
                field.SetValue(to, CopyValue(field.GetValue(from), map, 0));
            }
            foreach (PropertyInfo property in from.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                Type declaring = property.DeclaringType;
                if (declaring.Namespace != "UnityEngine" || declaring == typeof(Object) || declaring == typeof(Component)
                    || declaring == typeof(Behaviour) || declaring == typeof(MonoBehaviour) || declaring == typeof(Transform)) continue;
                if (property.GetGetMethod() == null || property.GetSetMethod() == null || property.GetIndexParameters().Length > 0) continue;
                // Only state kept in auto-properties; computed ones (Renderer.material ...) are not state.
                if (declaring.GetField("<" + property.Name + ">k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic) == null) continue;
                if (!IsSerialized(property.PropertyType)) continue;
                property.SetValue(to, CopyValue(property.GetValue(from), map, 0));
            }
        }

        // The kinds of value the engine's serializer keeps.
        static bool IsSerialized(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(type)) return true;
            if (typeof(Delegate).IsAssignableFrom(type)) return false;
            Type element = ElementType(type);
            if (element != null) return ElementType(element) == null && IsSerialized(element);
            if (type.IsValueType) return type.Namespace == "UnityEngine" || type.IsDefined(typeof(SerializableAttribute), false);
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !type.IsGenericType
                && (type.Namespace == null || !type.Namespace.StartsWith("System")) && type.GetConstructor(Type.EmptyTypes) != null;
        }

        // The element type of a one-dimensional array or a List<T>; null for anything else.
        static Type ElementType(Type type)
        {
            if (type.IsArray) return type.GetArrayRank() == 1 ? type.GetElementType() : typeof(void);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return type.GetGenericArguments()[0];
            return null;
        }

        // References into the cloned hierarchy point at the clones; arrays, lists and
        // [Serializable] classes are copied.
        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object)
            {
                object clone;
                return map.TryGetValue(value, out clone) ? clone : value;
            }
            Type type = value.GetType();
            if (type.IsArray)
            {
                var from = (Array)value;
                Array to = Array.CreateInstance(type.GetElementType(), from.Length);
                for (int i = 0; i < from.Length; i++) to.SetValue(CopyValue(from.GetValue(i), map, depth + 1), i);
                return to;
            }
            if (value is IList && type.IsGenericType)
            {
                var to = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) to.Add(CopyValue(item, map, depth + 1));
                return to;
            }
            if (!type.IsValueType && type != typeof(string) && depth < 10)
            {
                object to = Activator.CreateInstance(type);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || !IsSerialized(field.FieldType)) continue;
                    field.SetValue(to, CopyValue(field.GetValue(value), map, depth + 1));
                }
                return to;
            }
            return value;
        }
    }
}
