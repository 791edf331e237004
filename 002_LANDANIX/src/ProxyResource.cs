using UnityEngine;

/// <summary>
/// Editor preview: instantiates the prefab named by m_prefabName under a shared parent and keeps
/// the proxy and the instance transforms in sync in both directions.
/// </summary>
[ExecuteInEditMode]
public class ProxyResource : MonoBehaviour
{
  public string m_prefabName;
  string m_lastPrefabName;
  GameObject m_parent;
  GameObject m_instance;

  void Awake()
  {
    // Find my parent
    {
      // All proxies share one parent found by name; the first to wake creates it.
      m_parent = GameObject.Find("ProxyResourceParent");
      if (m_parent == null)
      {
        m_parent = new GameObject("ProxyResourceParent");
      }
    }
  }

  void OnDestroy()
  {
    // Destroy my instance
    {
      DestroyInstance();
    }

    // Destroy my parent
    {
      // The last proxy removes the parent. Outside play mode DestroyImmediate is used, since
      // Destroy is not allowed in edit mode.
      if (m_parent != null && m_parent.transform.childCount == 0)
      {
        if (Application.isPlaying)
        {
          Destroy(m_parent);
        }
        else
        {
          DestroyImmediate(m_parent);
        }
      }
    }
  }

  void Update()
  {
    // Load new prefab
    if (m_lastPrefabName != m_prefabName)
    {
      m_lastPrefabName = m_prefabName;
      Load();
    }

    // Handle transform changes
    if (m_instance != null)
    {
      if (transform.hasChanged)
      {
        transform.hasChanged = false;

        // Reset instance
        m_instance.transform.localPosition = transform.position;
        m_instance.transform.localRotation = transform.rotation;
        m_instance.transform.localScale = transform.localScale;
        m_instance.transform.hasChanged = false;
      }

      // Edits made to the preview instance are copied back onto the proxy.
      if (m_instance.transform.hasChanged)
      {
        m_instance.transform.hasChanged = false;

        // Reset me
        transform.position = m_instance.transform.localPosition;
        transform.rotation = m_instance.transform.localRotation;
        transform.localScale = m_instance.transform.localScale;
        transform.hasChanged = false;
      }
    }
  }

  void DestroyInstance()
  {
    // Destroy my instance
    {
      if (m_instance != null)
      {
        if (Application.isPlaying)
        {
          // Detached now, since Destroy waits for the frame's end and the parent counts its children.
          m_instance.transform.parent = null;
          Destroy(m_instance);
        }
        else
        {
          DestroyImmediate(m_instance);
        }
      }
    }
  }

  void Load()
  {
    // Destroy the old instance
    DestroyInstance();

    // Get the new prefab
    var prefab = Resources.Load(m_prefabName) as GameObject;
    // An unknown or empty name leaves no instance.
    if (prefab == null)
    {
      return;
    }

    // Create the new instance
    m_instance = Instantiate(prefab);
    m_instance.transform.parent = m_parent.transform;
    m_instance.transform.localPosition = transform.position;
    m_instance.transform.localRotation = transform.rotation;
    m_instance.transform.localScale = transform.lossyScale;
  }
}
