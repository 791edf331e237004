using System;
using UnityEngine;

// On the overlay screen "ConfirmationScreen", with the labels "TitleLabel" and "MessageLabel";
// its buttons send OnYesClicked and OnNoClicked.
public class ConfirmationScreen : MonoBehaviour
{
	Action m_onConfirm;

	public static void ShowDialog(string title, string message, Action onConfirm)
	{
		ConfirmationScreen screen = FEScreenManager.Instance().FindScreenComponent<ConfirmationScreen>("ConfirmationScreen");
		GameObjectUtils.GetChildComponent<UILabel>(screen.transform, "TitleLabel").text = title;
		GameObjectUtils.GetChildComponent<UILabel>(screen.transform, "MessageLabel").text = message;
		screen.m_onConfirm = onConfirm;
		FEScreenManager.Instance().PushScreen(screen.name);
	}

	void OnYesClicked()
	{
		FEScreenManager.Instance().PopScreen(name);
		m_onConfirm();
	}

	void OnNoClicked()
	{
		FEScreenManager.Instance().PopScreen(name);
	}
}
