using System;
using UnityEngine;

public class ConfirmationScreen : MonoBehaviour
{
	public static void ShowDialog(string title, string message, Action onConfirm) { throw new NotImplementedException(); }
}
