using UnityEngine;

// On the overlay screen "BusyTransactionDialog", which stays up until its logic has finished.
public class BusyTransactionDialog : MonoBehaviour
{
	CollectSubscriptionLogic m_logic;

	public static void Show(CollectSubscriptionLogic logic)
	{
		BusyTransactionDialog dialog = FEScreenManager.Instance().FindScreenComponent<BusyTransactionDialog>("BusyTransactionDialog");
		dialog.m_logic = logic;
		FEScreenManager.Instance().PushScreen(dialog.name);
	}

	void Update()
	{
		if (m_logic != null && m_logic.IsFinished() && !FEScreenManager.Instance().IsTransitioning())
		{
			m_logic = null;
			FEScreenManager.Instance().PopScreen(name);
		}
	}
}
