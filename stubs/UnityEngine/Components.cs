// Stand-in for the Unity engine's built-in components and assets (UnityEngine): colliders and
// OverlapSphere (no physics simulation), renderers, an orthographic camera, and Animation clips
// that play for their length.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine;

public class Collider : Component
{
    /// <summary>
    /// Unity's Collider.bounds encloses the collider's shape, whereas a plain Collider here is a
    /// zero-size box at its transform's position.
    /// </summary>
    public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

    public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
    {
        float distance;
        // The ray is tested against the axis-aligned bounds, so a rotated box is hit as its
        // enclosing box; Unity tests the collider's real shape.
        bool hit = bounds.IntersectRay(ray, out distance) && distance <= maxDistance;
        hitInfo = hit ? new RaycastHit { point = ray.GetPoint(distance), distance = distance } : new RaycastHit();
        return hit;
    }
}

public class BoxCollider : Collider
{
    public Vector3 size = Vector3.one;
    public Vector3 center;

    public override Bounds bounds
    {
        get
        {
            Vector3 s = Vector3.Scale(size, transform.lossyScale);
            return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }
    }
}

public static class Physics
{
    public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
    {
        List<Collider> hits = new List<Collider>();
        foreach (GameObject go in Engine.s_objects)
        {
            if (!go.activeInHierarchy || ((layerMask >> go.layer) & 1) == 0) continue;
            foreach (Component c in go.m_components)
            {
                Collider col = c as Collider;
                // This stub uses axis-aligned bounds and has no enabled flag to check. Unity tests
                // each collider's shape and skips disabled colliders.
                if (col != null && (col.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) hits.Add(col);
            }
        }
        return hits.ToArray();
    }
}

public struct LayerMask
{
    static Dictionary<string, int> s_layers;
    int m_Mask;

    public int value { get { return m_Mask; } set { m_Mask = value; } }
    public static implicit operator int(LayerMask mask) => mask.m_Mask;
    public static implicit operator LayerMask(int mask) { return new LayerMask { m_Mask = mask }; }

    // Layer names come from Layers.txt beside the Resources folder: "index name" a line.
    public static int NameToLayer(string layerName)
    {
        if (s_layers == null)
        {
            s_layers = new Dictionary<string, int>();
            foreach (string line in File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Layers.txt")))
            {
                string[] parts = line.Trim().Split(new[] { ' ' }, 2);
                if (parts.Length == 2) s_layers[parts[1]] = int.Parse(parts[0]);
            }
        }
        int layer;
        return s_layers.TryGetValue(layerName, out layer) ? layer : -1;
    }
}

public class Renderer : Component
{
    public Material material = new Material();
}

public class TrailRenderer : Renderer
{
    public float startWidth;
}

public class Material : Object
{
    public Color color = Color.white;
}

public class Texture : Object
{
}

public class TextAsset : Object
{
    public string text;
}

// An orthographic camera looking down its forward axis; the view is 2 * orthographicSize high.
public class Camera : Behaviour
{
    public float orthographicSize = 5f;

    public static Camera main
    {
        get
        {
            GameObject go = Engine.s_objects.Find(g => g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() != null);
            return go == null ? null : go.GetComponent<Camera>();
        }
    }

    Vector3 ViewSize => new Vector3(2f * orthographicSize * Screen.width / Screen.height, 2f * orthographicSize, 1f);

    public Vector3 WorldToViewportPoint(Vector3 position)
    {
        Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
        Vector3 size = ViewSize;
        return new Vector3(local.x / size.x + 0.5f, local.y / size.y + 0.5f, local.z);
    }

    public Vector3 ViewportToWorldPoint(Vector3 position)
    {
        Vector3 size = ViewSize;
        return transform.position + transform.rotation * new Vector3((position.x - 0.5f) * size.x, (position.y - 0.5f) * size.y, position.z);
    }

    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
    }
}

public class AnimationState
{
    public string name;
    public float time;
    public float length;
}

// clip names the default clip; clips lists "name:length" pairs separated by ';', as a prefab
// sets them. A clip plays for its length from its time; the host sends the animation events.
public sealed class Animation : Behaviour
{
    public string clip = "";
    public string clips = "";
    Dictionary<string, AnimationState> m_states;
    float m_playingUntil = -1f;

    public AnimationState this[string name]
    {
        get
        {
            if (m_states == null)
            {
                m_states = new Dictionary<string, AnimationState>();
                foreach (string pair in clips.Split(';'))
                {
                    string[] parts = pair.Split(':');
                    if (parts.Length == 2) this[parts[0].Trim()].length = float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            AnimationState state;
            // An unknown clip name adds a new state of length 0 here, whereas Unity's indexer
            // returns null.
            if (!m_states.TryGetValue(name, out state)) state = m_states[name] = new AnimationState { name = name };
            return state;
        }
    }

    public bool isPlaying => Time.time < m_playingUntil;

    public bool Play() => Play(clip);

    public bool Play(string animation)
    {
        AnimationState state = this[animation];
        m_playingUntil = Time.time + state.length - state.time;
        return true;
    }
}
