/*
 * Static helpers for Unity hierarchies: search up through parents or down through children by
 * name, create prefab instances under a parent, and set layer or active state across a subtree.
 */
using System;
using UnityEngine;

public static class GameObjectUtils
{
	public static Component FindComponentInParents(Transform t, Type type)
	{
		// Starts at t itself and climbs to the root, so the nearest match wins; a null t gives
		// null.
		for (; t != null; t = t.parent)
		{
			Component component = t.GetComponent(type);
			if (component != null)
			{
				return component;
			}
		}
		return null;
	}

	public static T FindComponentInParents<T>(Transform t) where T : Component
	{
		return FindComponentInParents(t, typeof(T)) as T;
	}

	// Depth first through every descendant, inactive ones included.
	public static Transform FindChildTransform(Transform root, string name)
	{
		foreach (Transform child in root)
		{
			// A child's name is checked before its own subtree is searched, and that subtree
			// before any later sibling; root itself is never matched.
			Transform found = child.name == name ? child : FindChildTransform(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	public static GameObject FindChildGameObject(Transform root, string name)
	{
		Transform child = FindChildTransform(root, name);
		return child == null ? null : child.gameObject;
	}

	public static T GetChildComponent<T>(Transform root, string name) where T : Component
	{
		Transform child = FindChildTransform(root, name);
		return child == null ? null : child.GetComponent<T>();
	}

	public static T GetComponentInChildren<T>(GameObject go, bool includeInactive) where T : Component
	{
		// Unity includes go itself in this search; an empty result gives null.
		T[] components = go.GetComponentsInChildren<T>(includeInactive);
		return components.Length > 0 ? components[0] : null;
	}

	// The instance keeps the prefab's local position, rotation and scale under its new parent.
	public static GameObject InstanitateUnderParent(Transform parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab);
		// Setting parent keeps the world placement, so the next three lines replace it with the
		// prefab's local values.
		go.transform.parent = parent;
		go.transform.localPosition = prefab.transform.localPosition;
		go.transform.localRotation = prefab.transform.localRotation;
		go.transform.localScale = prefab.transform.localScale;
		return go;
	}

	public static GameObject InstanitateUnderParent(Transform parent, string prefabPath)
	{
		// Loaded from a Resources folder; a missing path or a non-GameObject asset logs an error
		// and gives null.
		GameObject prefab = Resources.Load(prefabPath) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("Unable to find prefab " + prefabPath);
			return null;
		}
		return InstanitateUnderParent(parent, prefab);
	}

	public static void SetLayersRecursive(Transform t, int layer)
	{
		t.gameObject.layer = layer;
		foreach (Transform child in t)
		{
			SetLayersRecursive(child, layer);
		}
	}

	public static void EnableChildren(Transform t, bool enable, bool recursive)
	{
		// Only t's descendants change, never t; without recursive, only its direct children
		// change.
		foreach (Transform child in t)
		{
			child.gameObject.SetActive(enable);
			if (recursive)
			{
				EnableChildren(child, enable, true);
			}
		}
	}

	// The replacement takes the place, name and local transform of the child of that name,
	// which is destroyed; with no such child it is simply added.
	public static void MoveAndReplaceChildGameObjects(Transform parent, string childName, Transform replacement)
	{
		Transform old = parent.FindChild(childName);
		// Parented before the copy, so the copied local values apply under parent.
		replacement.parent = parent;
		if (old != null)
		{
			replacement.localPosition = old.localPosition;
			replacement.localRotation = old.localRotation;
			replacement.localScale = old.localScale;
			// Detached first because Destroy waits until the frame ends, and until then the old
			// child would still be found under parent.
			old.parent = null;
			UnityEngine.Object.Destroy(old.gameObject);
		}
		replacement.name = childName;
	}
}
