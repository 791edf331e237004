using System.Collections.Generic;
using UnityEngine;

// Keeps the stack of the FEScreens found among its children, by GameObject name. A pushed
// screen goes deeper on the stack by m_depthStep.
public class FEScreenManager : MonoBehaviour
{
	static FEScreenManager g_instance = null;

	public float m_depthStep = -10f;

	Dictionary<string, FEScreen> m_screens = new Dictionary<string, FEScreen>();
	List<FEScreen> m_stack = new List<FEScreen>();

	void Awake()
	{
		g_instance = this;
		foreach (FEScreen screen in gameObject.GetComponentsInChildren<FEScreen>(true))
		{
			m_screens[screen.name] = screen;
			// Woken here so that Init can be called before a screen is first pushed; off until pushed.
			screen.gameObject.SetActive(true);
			screen.gameObject.SetActive(false);
		}
	}

	public static FEScreenManager Instance()
	{
		return g_instance;
	}

	public bool IsTransitioning()
	{
		foreach (FEScreen screen in m_screens.Values)
		{
			if (screen.IsTransitioningSelf())
			{
				return true;
			}
		}
		return false;
	}

	public bool IsAtScreen(string screenName)
	{
		FEScreen current = GetCurrentScreen();
		return current != null && current.name == screenName;
	}

	public bool IsScreenOnStack(string screenName)
	{
		FEScreen screen = FindScreen(screenName);
		return screen != null && m_stack.Exists(stacked => stacked == screen || stacked.ContainsLayer(screen));
	}

	// An overlay is shown over the current screen, which stays.
	public void PushScreen(string screenName)
	{
		FEScreen screen = FindScreen(screenName);
		FEScreen current = GetCurrentScreen();
		if (current != null && !screen.m_isOverlay && current.gameObject.activeSelf)
		{
			current.TransitionAwayFromScreen();
		}
		m_stack.Add(screen);
		screen.TransitionToScreen(TopDepth());
	}

	// An empty name pops the top screen; a name pops only the screen of that name on top.
	public void PopScreen(string screenName)
	{
		FEScreen current = GetCurrentScreen();
		if (current == null || (!string.IsNullOrEmpty(screenName) && current.name != screenName))
		{
			Debug.LogWarning("PopScreen: " + screenName + " is not on top");
			return;
		}
		PopTo(m_stack.Count - 1);
	}

	public void ReturnToScreen(string screenName)
	{
		int index = m_stack.IndexOf(FindScreen(screenName));
		if (index < 0)
		{
			Debug.LogWarning("ReturnToScreen: " + screenName + " is not on the stack");
			return;
		}
		PopTo(index + 1);
	}

	public void TransitionToNewScreen(string screenName, bool clearStack)
	{
		RemoveAbove(clearStack || m_stack.Count == 0 ? 0 : m_stack.Count - 1);
		PushScreen(screenName);
	}

	public void AddScreenLayer(string screenName)
	{
		GetCurrentScreen().AddLayer(FindScreen(screenName), m_depthStep);
	}

	public void RemoveScreenLayer(string screenName)
	{
		FEScreen layer = FindScreen(screenName);
		FEScreen holder = m_stack.Find(screen => screen != layer && screen.ContainsLayer(layer));
		if (holder != null)
		{
			holder.RemoveLayer(layer);
		}
	}

	public void RemoveScreen(FEScreen screen)
	{
		m_screens.Remove(screen.name);
		m_stack.Remove(screen);
	}

	public FEScreen FindScreen(string screenName)
	{
		FEScreen screen;
		return m_screens.TryGetValue(screenName, out screen) ? screen : null;
	}

	public T FindScreenComponent<T>(string screenName) where T : Component
	{
		FEScreen screen = FindScreen(screenName);
		return screen == null ? null : screen.GetComponent<T>();
	}

	public FEScreen GetCurrentScreen()
	{
		return m_stack.Count > 0 ? m_stack[m_stack.Count - 1] : null;
	}

	public void LogTrackedTransitions(string message)
	{
		Debug.Log(message + "; screen stack: " + string.Join(", ", m_stack.ConvertAll(screen => screen.name)));
	}

	float TopDepth()
	{
		return (m_stack.Count - 1) * m_depthStep;
	}

	// Takes the screens above the first count off the stack; those still showing transition away.
	List<FEScreen> RemoveAbove(int count)
	{
		List<FEScreen> removed = m_stack.GetRange(count, m_stack.Count - count);
		m_stack.RemoveRange(count, removed.Count);
		foreach (FEScreen screen in removed)
		{
			screen.SendMessageToScreen("OnRemoveFromScreenStack");
			if (screen.gameObject.activeSelf)
			{
				screen.TransitionAwayFromScreen();
			}
		}
		return removed;
	}

	// The screen left on top transitions in again, or only resumes when overlays were above it.
	void PopTo(int count)
	{
		List<FEScreen> removed = RemoveAbove(count);
		FEScreen current = GetCurrentScreen();
		if (current == null || removed.Count == 0)
		{
			return;
		}
		if (removed.TrueForAll(screen => screen.m_isOverlay))
		{
			current.ResumeFromOverlay(removed[0].name);
		}
		else
		{
			current.TransitionToScreen(TopDepth());
		}
	}
}
