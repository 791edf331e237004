// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and the scene.
// Only the members the scripts call; Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Object
{
    internal bool m_destroyed;
    string m_name = "";

    public virtual string name { get { return m_name; } set { m_name = value; } }

    static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;
    public static implicit operator bool(Object o) => !IsNull(o);
    public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object o) => this == o as Object;
    public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    public override string ToString() => name + " (" + GetType().Name + ")";

    public static void Destroy(Object obj) => Engine.Destroy(obj, false);
    public static void DestroyImmediate(Object obj) => Engine.Destroy(obj, true);

    public static T Instantiate<T>(T original) where T : Object
    {
        GameObject go = original as GameObject ?? (original as Component)?.gameObject;
        return (T)(go == null ? (Object)original.MemberwiseClone() : Engine.Clone(go, original));
    }
}

public sealed class GameObject : Object
{
    internal readonly List<Component> m_components = new List<Component>();
    internal readonly bool m_asset;
    internal bool m_active = true;
    public int layer;
    /// <summary>
    /// This is a plain field that takes any string, while Unity's tag property rejects a tag that
    /// is not defined in the project.
    /// </summary>
    public string tag = "Untagged";
    public Transform transform { get; private set; }

    public GameObject() : this("New Game Object") { }

    public GameObject(string name)
    {
        this.name = name;
        m_asset = Engine.s_loadingAsset;
        transform = new Transform();
        Attach(transform, false);
        if (!m_asset) Engine.s_objects.Add(this);
    }

    public bool activeSelf => m_active;
    public bool activeInHierarchy => m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    internal bool Live => !m_asset && !m_destroyed && activeInHierarchy;

    public void SetActive(bool value)
    {
        if (m_active == value) return;
        m_active = value;
        Engine.RefreshTree(this);
    }

    internal void Attach(Component c, bool refresh)
    {
        c.m_gameObject = this;
        m_components.Add(c);
        if (refresh) c.Refresh();
    }

    public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

    public Component AddComponent(Type type)
    {
        foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
        {
            if (GetComponent(r.m_type) == null) AddComponent(r.m_type);
        }
        Component c = (Component)Activator.CreateInstance(type, true);
        Attach(c, true);
        return c;
    }

    public Component GetComponent(Type type)
    {
        return m_components.Find(c => type.IsInstanceOfType(c) && !c.m_destroyed);
    }

    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

    public T GetComponentInChildren<T>(bool includeInactive = false)
    {
        List<Component> found = new List<Component>();
        Collect(typeof(T), includeInactive, found, true);
        return found.Count > 0 ? (T)(object)found[0] : default(T);
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        List<Component> found = new List<Component>();
        Collect(typeof(T), includeInactive, found, false);
        return found.ConvertAll(c => (T)(object)c).ToArray();
    }

    internal void Collect(Type type, bool includeInactive, List<Component> found, bool firstOnly)
    {
        if (!includeInactive && !activeInHierarchy) return;
        foreach (Component c in m_components)
        {
            if (!type.IsInstanceOfType(c) || c.m_destroyed) continue;
            found.Add(c);
            if (firstOnly) return;
        }
        foreach (Transform child in transform.m_children)
        {
            child.gameObject.Collect(type, includeInactive, found, firstOnly);
            if (firstOnly && found.Count > 0) return;
        }
    }

    public void SendMessage(string methodName) => Engine.Send(this, methodName, null, false, false, SendMessageOptions.RequireReceiver);
    public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, value, true, false, SendMessageOptions.RequireReceiver);
    public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(this, methodName, null, false, false, options);
    public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.Send(this, methodName, value, true, false, options);
    public void BroadcastMessage(string methodName, SendMessageOptions options) => Engine.Send(this, methodName, null, false, true, options);
    public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => Engine.Send(this, methodName, parameter, true, true, options);

    /// <summary>
    /// Only whole names are compared, so a name with '/' matches nothing here, whereas Unity's
    /// GameObject.Find follows such a path through the hierarchy.
    /// </summary>
    public static GameObject Find(string name)
    {
        return Engine.s_objects.Find(g => g.name == name && g.activeInHierarchy);
    }

    /// <summary>
    /// Every shape gets the same BoxCollider and a plain Renderer here. Unity gives each primitive
    /// a MeshFilter, a MeshRenderer and a collider that fits the shape, such as a SphereCollider
    /// for a sphere.
    /// </summary>
    public static GameObject CreatePrimitive(PrimitiveType type)
    {
        GameObject go = new GameObject(type.ToString());
        go.AddComponent<BoxCollider>();
        go.AddComponent<Renderer>();
        return go;
    }
}

public class Component : Object
{
    internal GameObject m_gameObject;
    internal bool m_awoken;

    public GameObject gameObject => m_gameObject;
    public Transform transform => m_gameObject.transform;
    public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

    public T GetComponent<T>() => m_gameObject.GetComponent<T>();
    public Component GetComponent(Type type) => m_gameObject.GetComponent(type);
    public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>();
    public void SendMessage(string methodName) => m_gameObject.SendMessage(methodName);
    public void SendMessage(string methodName, object value) => m_gameObject.SendMessage(methodName, value);
    public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => m_gameObject.BroadcastMessage(methodName, parameter, options);

    internal virtual void Refresh()
    {
        if (!m_awoken && !m_destroyed && m_gameObject.Live)
        {
            m_awoken = true;
            Engine.Call(this, "Awake");
        }
    }
}

public class Behaviour : Component
{
    internal bool m_enabled = true;
    internal bool m_enabledSent;
    internal bool m_started;

    public bool enabled { get { return m_enabled; } set { if (m_enabled != value) { m_enabled = value; Refresh(); } } }

    internal override void Refresh()
    {
        base.Refresh();
        bool on = m_enabled && !m_destroyed && m_gameObject.Live;
        if (on == m_enabledSent) return;
        m_enabledSent = on;
        // Coroutines stop here whenever the behaviour goes off, even when only enabled is cleared.
        // Unity stops them when the GameObject is deactivated or the behaviour is destroyed, but
        // not when enabled is set to false.
        if (!on) Engine.StopCoroutines(this as MonoBehaviour, null);
        Engine.Call(this, on ? "OnEnable" : "OnDisable");
    }
}

public class MonoBehaviour : Behaviour
{
    /// <summary>
    /// Both overloads return nothing, unlike Unity, where StartCoroutine returns a Coroutine that
    /// can be yielded on or passed to StopCoroutine.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
    public void StartCoroutine(string methodName) => Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName), methodName);
    public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);
    public void StopAllCoroutines() => Engine.StopCoroutines(this, null);
}

public class Transform : Component, IEnumerable
{
    Vector3 m_position;
    Quaternion m_rotation = Quaternion.identity;
    Vector3 m_scale = Vector3.one;
    internal Transform m_parent;
    internal readonly List<Transform> m_children = new List<Transform>();

    public bool hasChanged { get; set; } = true;
    public Vector3 localPosition { get { return m_position; } set { m_position = value; MarkChanged(); } }
    public Quaternion localRotation { get { return m_rotation; } set { m_rotation = value; MarkChanged(); } }
    public Vector3 localScale { get { return m_scale; } set { m_scale = value; MarkChanged(); } }

    // As in Unity, a move of a parent marks its whole subtree changed.
    void MarkChanged()
    {
        hasChanged = true;
        foreach (Transform child in m_children) child.MarkChanged();
    }

    public Vector3 position
    {
        get { return m_parent == null ? m_position : m_parent.TransformPoint(m_position); }
        set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
    }

    public Quaternion rotation
    {
        get { return m_parent == null ? m_rotation : m_parent.rotation * m_rotation; }
        set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
    }

    public Vector3 lossyScale => m_parent == null ? m_scale : Vector3.Scale(m_parent.lossyScale, m_scale);

    // As in Unity, a new parent keeps the world position, rotation and scale.
    public Transform parent
    {
        get { return m_parent; }
        set
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            SetParentLocal(value);
            position = pos;
            rotation = rot;
            localScale = value == null ? scale : Vector3.Scale(scale, Vector3.Inverse(value.lossyScale));
            Engine.RefreshTree(gameObject);
        }
    }

    internal void SetParentLocal(Transform value)
    {
        if (m_parent != null) m_parent.m_children.Remove(this);
        m_parent = value;
        if (value != null) value.m_children.Add(this);
    }

    public int childCount => m_children.Count;
    public Transform GetChild(int index) => m_children[index];
    public Transform FindChild(string name) => m_children.Find(c => c.name == name);
    // As in Unity, children are walked by index, so a child moved away during the walk shifts the rest.
    public IEnumerator GetEnumerator()
    {
        for (int i = 0; i < m_children.Count; i++) yield return m_children[i];
    }

    public Vector3 TransformPoint(Vector3 p)
    {
        Vector3 local = m_position + m_rotation * Vector3.Scale(m_scale, p);
        return m_parent == null ? local : m_parent.TransformPoint(local);
    }

    public Vector3 InverseTransformPoint(Vector3 p)
    {
        if (m_parent != null) p = m_parent.InverseTransformPoint(p);
        return Vector3.Scale(Quaternion.Inverse(m_rotation) * (p - m_position), Vector3.Inverse(m_scale));
    }

    public void Translate(Vector3 translation, Space relativeTo)
    {
        position += relativeTo == Space.World ? translation : rotation * translation;
    }
}
