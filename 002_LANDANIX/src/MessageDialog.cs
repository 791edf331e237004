using UnityEngine;

// On the overlay screen "MessageDialog"; its child "MessageLabel" shows the message.
public class MessageDialog : MonoBehaviour
{
	public static void Show(string message)
	{
		MessageDialog dialog = FEScreenManager.Instance().FindScreenComponent<MessageDialog>("MessageDialog");
		GameObjectUtils.GetChildComponent<UILabel>(dialog.transform, "MessageLabel").text = message;
		FEScreenManager.Instance().PushScreen(dialog.name);
	}
}
