using System;
using UnityEngine;

public class BusyTransactionDialog : MonoBehaviour
{
	public static void Show(CollectSubscriptionLogic logic) { throw new NotImplementedException(); }
}
