// Stand-in for the Unity engine's player loop: lifecycle messages, SendMessage, coroutines,
// deferred Destroy and Instantiate. A host runs one frame with Engine.Frame(deltaTime); as in
// Unity, FixedUpdate runs before Update once for each whole Time.fixedDeltaTime passed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine;

public static class Engine
{
    class Routine
    {
        public MonoBehaviour m_owner;
        public IEnumerator m_routine;
        public string m_name;
        public float m_wakeAt;
        public int m_frame;
    }

    internal static readonly List<GameObject> s_objects = new List<GameObject>();
    internal static bool s_loadingAsset;
    static readonly List<Object> s_toDestroy = new List<Object>();
    static readonly List<Routine> s_routines = new List<Routine>();
    static readonly Dictionary<string, MethodInfo[]> s_methods = new Dictionary<string, MethodInfo[]>();
    static int s_frame;
    static float s_unstepped;

    // Start (once), FixedUpdate per fixed step, Update, then coroutine steps; Destroy takes effect at the end.
    public static void Frame(float deltaTime)
    {
        s_frame++;
        Time.Advance(deltaTime);
        Gizmos.records.Clear();
        foreach (MonoBehaviour b in Behaviours())
        {
            if (!b.m_enabledSent || b.m_started) continue;
            b.m_started = true;
            IEnumerator routine = Call(b, "Start") as IEnumerator;
            if (routine != null) StartCoroutine(b, routine, null);
        }
        // Unlike Unity, which limits catch-up with Time.maximumDeltaTime, nothing caps the steps
        // here, so a long deltaTime runs FixedUpdate many times in one frame.
        for (s_unstepped += deltaTime; s_unstepped >= Time.fixedDeltaTime; s_unstepped -= Time.fixedDeltaTime)
        {
            foreach (MonoBehaviour b in Behaviours()) if (b.m_enabledSent) Call(b, "FixedUpdate");
        }
        foreach (MonoBehaviour b in Behaviours()) if (b.m_enabledSent) Call(b, "Update");
        foreach (Routine r in s_routines.ToArray())
        {
            if (r.m_frame < s_frame && Time.time >= r.m_wakeAt && s_routines.Contains(r)) Step(r);
        }
        Input.EndFrame();
        Object[] pending = s_toDestroy.ToArray();
        s_toDestroy.Clear();
        foreach (Object o in pending) Destroy(o, true);
    }

    // Empties the scene and resets the clock and input, so each host run starts afresh.
    public static void Reset()
    {
        foreach (GameObject go in s_objects.ToArray()) if (go.transform.parent == null) Destroy(go, true);
        s_routines.Clear();
        s_toDestroy.Clear();
        s_unstepped = 0f;
        Time.Reset();
        Input.Reset();
        Gizmos.records.Clear();
    }

    static List<MonoBehaviour> Behaviours()
    {
        List<MonoBehaviour> all = new List<MonoBehaviour>();
        foreach (GameObject go in s_objects.ToArray())
        {
            if (go.Live) foreach (Component c in go.m_components) if (c is MonoBehaviour) all.Add((MonoBehaviour)c);
        }
        return all;
    }

    internal static void RefreshTree(GameObject go)
    {
        foreach (Component c in go.m_components.ToArray()) c.Refresh();
        foreach (Transform child in go.transform.m_children.ToArray()) RefreshTree(child.gameObject);
    }

    static MethodInfo[] Methods(Type type, string name)
    {
        string key = type.FullName + "." + name;
        MethodInfo[] found;
        if (!s_methods.TryGetValue(key, out found))
        {
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1) list.Add(m);
                }
            }
            found = s_methods[key] = list.ToArray();
        }
        return found;
    }

    static object Invoke(MethodInfo m, object target, object[] args)
    {
        // The inner exception is rethrown and ends the whole Frame. Unity instead logs an
        // exception from a script callback and goes on with the others.
        try { return m.Invoke(target, args); }
        catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
    }

    // Calls a parameterless method by name, as the engine calls Awake, Update and the like.
    internal static object Call(Component c, string name)
    {
        if (!(c is MonoBehaviour)) return null;
        foreach (MethodInfo m in Methods(c.GetType(), name))
        {
            if (m.GetParameters().Length == 0) return Invoke(m, c, null);
        }
        return null;
    }

    static bool TryCall(Component c, string name, object value, bool hasValue)
    {
        MethodInfo none = null;
        foreach (MethodInfo m in Methods(c.GetType(), name))
        {
            ParameterInfo[] p = m.GetParameters();
            if (p.Length == 0) { none = m; continue; }
            if (!hasValue) continue;
            Type type = p[0].ParameterType;
            object arg = value;
            if (value != null && !type.IsInstanceOfType(value))
            {
                if (!type.IsPrimitive || !value.GetType().IsPrimitive) continue;
                arg = Convert.ChangeType(value, type);
            }
            else if (value == null && type.IsValueType) continue;
            Invoke(m, c, new object[] { arg });
            return true;
        }
        if (none == null) return false;
        Invoke(none, c, null);
        return true;
    }

    internal static void Send(GameObject go, string name, object value, bool hasValue, bool broadcast, SendMessageOptions options)
    {
        if (!go.activeInHierarchy) return;
        List<Component> targets = new List<Component>();
        if (broadcast) go.Collect(typeof(MonoBehaviour), false, targets, false);
        else targets.AddRange(go.m_components.FindAll(c => c is MonoBehaviour));
        bool received = false;
        foreach (Component c in targets)
        {
            if (!c.m_destroyed) received |= TryCall(c, name, value, hasValue);
        }
        if (!received && options == SendMessageOptions.RequireReceiver)
        {
            Debug.LogError("SendMessage " + name + " has no receiver!", go);
        }
    }

    internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
    {
        if (!owner.gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!", owner);
            return;
        }
        Routine r = new Routine { m_owner = owner, m_routine = routine, m_name = name };
        s_routines.Add(r);
        Step(r);
    }

    static void Step(Routine r)
    {
        r.m_frame = s_frame;
        if (!r.m_routine.MoveNext())
        {
            s_routines.Remove(r);
            return;
        }
        WaitForSeconds wait = r.m_routine.Current as WaitForSeconds;
        // Only WaitForSeconds delays a coroutine here. Any other yielded value, including a nested
        // coroutine, resumes it on the next frame, whereas Unity waits for a yielded coroutine to
        // finish.
        r.m_wakeAt = wait == null ? 0f : Time.time + wait.m_seconds;
    }

    internal static void StopCoroutines(MonoBehaviour owner, string name)
    {
        s_routines.RemoveAll(r => r.m_owner == owner && (name == null || r.m_name == name));
    }

    internal static void Destroy(Object o, bool now)
    {
        // A Transform is skipped silently here, whereas Unity refuses to destroy it and logs an
        // error.
        if (ReferenceEquals(o, null) || o.m_destroyed || o is Transform) return;
        if (!now)
        {
            if (!s_toDestroy.Contains(o)) s_toDestroy.Add(o);
            return;
        }
        GameObject go = o as GameObject;
        Component component = o as Component;
        if (go != null)
        {
            foreach (Transform child in go.transform.m_children.ToArray()) Destroy(child.gameObject, true);
            foreach (Component c in go.m_components.ToArray()) Destroy(c, true);
            go.transform.SetParentLocal(null);
            s_objects.Remove(go);
            go.transform.m_destroyed = true;
        }
        else if (component != null)
        {
            Behaviour b = component as Behaviour;
            if (b != null && b.m_enabledSent)
            {
                b.m_enabledSent = false;
                StopCoroutines(b as MonoBehaviour, null);
                Call(b, "OnDisable");
            }
            if (component.m_awoken) Call(component, "OnDestroy");
            component.gameObject.m_components.Remove(component);
        }
        o.m_destroyed = true;
    }

    // Clones the tree of a GameObject with the public field values of its components;
    // references into the cloned tree are pointed at the clones.
    internal static Object Clone(GameObject source, Object original)
    {
        Dictionary<Object, Object> map = new Dictionary<Object, Object>();
        GameObject copy = CloneTree(source, null, map);
        copy.name = source.name + "(Clone)";
        foreach (KeyValuePair<Object, Object> pair in map)
        {
            if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
        }
        RefreshTree(copy);
        return map[original];
    }

    static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
    {
        bool loading = s_loadingAsset;
        s_loadingAsset = false;
        GameObject go = new GameObject(source.name) { layer = source.layer, tag = source.tag, m_active = source.m_active };
        s_loadingAsset = loading;
        go.transform.localPosition = source.transform.localPosition;
        go.transform.localRotation = source.transform.localRotation;
        go.transform.localScale = source.transform.localScale;
        go.transform.SetParentLocal(parent);
        map[source] = go;
        map[source.transform] = go.transform;
        foreach (Component c in source.m_components)
        {
            if (c is Transform) continue;
            Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
            go.Attach(clone, false);
            map[c] = clone;
        }
        foreach (Transform child in source.transform.m_children) CloneTree(child.gameObject, go.transform, map);
        return go;
    }

    static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
    {
        if (from is Behaviour) ((Behaviour)to).m_enabled = ((Behaviour)from).m_enabled;
        for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
        {
            // Only public fields are copied, whereas Unity's Instantiate also copies
            // [SerializeField] private ones. Lists and arrays end up shared between original and
            // clone instead of duplicated.
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                object value = f.GetValue(from);
                Object mapped;
                if (value is Object && map.TryGetValue((Object)value, out mapped)) value = mapped;
                f.SetValue(to, value);
            }
        }
    }
}
