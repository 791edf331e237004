using System;
using UnityEngine;

public class MessageDialog : MonoBehaviour
{
	public static void Show(string message) { throw new NotImplementedException(); }
}
