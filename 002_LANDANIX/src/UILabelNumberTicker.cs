using System;
using UnityEngine;

public class UILabelNumberTicker : MonoBehaviour
{
	public void Set(int value) { throw new NotImplementedException(); }
	public void Go(int start, int end) { throw new NotImplementedException(); }
	public void Add(int amount) { throw new NotImplementedException(); }
	public void Subtract(int amount) { throw new NotImplementedException(); }
}
