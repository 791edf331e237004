using System;
using System.Collections.Generic;
using UnityEngine;

public class FEScreenManager : MonoBehaviour
{
	static FEScreenManager g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static FEScreenManager Instance()
	{
		return g_instance;
	}

	public bool IsTransitioning() { throw new NotImplementedException(); }
	public bool IsAtScreen(string screenName) { throw new NotImplementedException(); }
	public bool IsScreenOnStack(string screenName) { throw new NotImplementedException(); }
	public void PushScreen(string screenName) { throw new NotImplementedException(); }
	public void PopScreen(string screenName) { throw new NotImplementedException(); }
	public void ReturnToScreen(string screenName) { throw new NotImplementedException(); }
	public void TransitionToNewScreen(string screenName, bool clearStack) { throw new NotImplementedException(); }
	public void AddScreenLayer(string screenName) { throw new NotImplementedException(); }
	public void RemoveScreenLayer(string screenName) { throw new NotImplementedException(); }
	public void RemoveScreen(FEScreen screen) { throw new NotImplementedException(); }
	public FEScreen FindScreen(string screenName) { throw new NotImplementedException(); }
	public T FindScreenComponent<T>(string screenName) where T : Component { throw new NotImplementedException(); }
	public FEScreen GetCurrentScreen() { throw new NotImplementedException(); }
	public void LogTrackedTransitions(string message) { throw new NotImplementedException(); }
}
