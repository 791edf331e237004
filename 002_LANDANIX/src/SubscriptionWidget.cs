/*
 * Fills parallel arrays of labels and state machines for a gem subscription offer and handles its
 * buy-or-collect button. Init decides visibility: the widget shows when the offer is available and
 * GameTweaks enables subscriptions, and always while the subscription is in COLLECT or WAITING.
 * OnEnable sets the gem and day labels, and Update refreshes the state, days left and time until
 * collection every frame. Init, OnEnable and Update each call UpdateState on the subscription data
 * first.
 */
using UnityEngine;

public class SubscriptionWidget : MonoBehaviour 
{
	public SimpleStateMachine[] m_stateMachine;
	
	
	public UILabel[] m_title;
	public UILabel[] m_numGems;
	public UILabel[] m_numDaysLabel;
	public UILabel[] m_daysRemaining;
	public UILabel[] m_waitTime;
	public UILabel[] m_price;
	
	/// <summary>
	/// Product id passed to PurchaseController for the title, price and purchase.
	/// </summary>
	public string m_productId = string.Empty;

	private void Awake() 
	{
		// Starts as not available, so the object stays active only in COLLECT or WAITING until a
		// caller passes true.
		Init(false);
	}

	public void Init(bool available)
	{
		SubscriptionData data = PlayerData.GetSubscriptionData();
		data.UpdateState();
		
		bool inGrace = (data.m_state == SubscriptionData.eState.COLLECT || data.m_state == SubscriptionData.eState.WAITING); 
		
		if ((available && GameTweaks.Instance().SubscriptionsEnabled()) || inGrace) 
		{
			gameObject.SetActive(true);
			
			for (int i = 0; i < m_title.Length; i++)
			{
				m_title[i].text = PurchaseController.Instance().GetTitle(m_productId);
			}
			
			for (int i = 0; i < m_price.Length; i++)
			{
				m_price[i].text = PurchaseController.Instance().GetPrice(m_productId);
			}
		}
		else 
		{
			gameObject.SetActive(false);
		}
	}
	
	private void OnEnable() 
	{
		IAPParams iapParams = SegmentParams.Instance().m_iapParams;
		
		SubscriptionData data = PlayerData.GetSubscriptionData();
		data.UpdateState();

		if (data.m_days > 0 && data.m_gems > 0)
			// check that these are positive and non-zero before overriding defaults, 
			// seems safe even when loading save games previously without this data, 
			// defaults from SegmentParams should be loaded and used instead.
		{
			for (int i = 0; i < m_numGems.Length; i++)
			{
				m_numGems[i].text = data.m_gems.ToString();
			}
		}
		else
		{
			string numGems = iapParams.m_subscriptionGems.ToString();
			for (int i = 0; i < m_numGems.Length; i++)
			{
				m_numGems[i].text = numGems;
			}
		}
		
		// The days label always uses the segment's subscription days, even when saved gem data
		// overrides the gem count.
		string numDays = Localization.Get("TEXT_X_Days", iapParams.m_subscriptionDays.ToString());
		for (int i = 0; i < m_numDaysLabel.Length; i++)
		{
			m_numDaysLabel[i].text = numDays;
		}

		// Runs Update at once so the state and countdown labels are set before the first frame.
		Update();
	}

	private void Update() 
	{
		SubscriptionData data = PlayerData.GetSubscriptionData();
		data.UpdateState();
		
		for (int i = 0; i < m_stateMachine.Length; i++)
		{
			m_stateMachine[i].SetState(data.m_state.ToString());
		}
		
		// More than one day uses the X-days text, so 3 gives TEXT_X_DaysLeft with "3", while 1, 0
		// or less uses the one-day text.
		string days = Localization.Get(data.m_days > 1 ? "TEXT_X_DaysLeft" : "TEXT_OneDayLeft", data.m_days.ToString());
		for (int i = 0; i < m_daysRemaining.Length; i++)
		{
			m_daysRemaining[i].text = days;
		}

		// using server side time to calculate collectable time (in case local device time changes): 
		string collect = TimeString.FormatSecondsAsTime((int)(data.m_collectTime - ServerTime.GetCurrentTimeInSeconds())); 

		for (int i = 0; i < m_waitTime.Length; i++)
		{
			m_waitTime[i].text = collect;
		}
	}

	/// <summary>
	/// RENEW or RESUMABLE starts a purchase, and COLLECT submits a collect request and shows a busy
	/// dialog tied to it; other states do nothing. Unlike the other methods, this one does not
	/// update the state first.
	/// </summary>
	public void OnBuyOrCollectClicked()
	{
		SubscriptionData data = PlayerData.GetSubscriptionData();
		if (data.m_state == SubscriptionData.eState.RENEW || data.m_state == SubscriptionData.eState.RESUMABLE)
		{
			PurchaseController.Instance().Purchase(m_productId);
		}
		else if (data.m_state == SubscriptionData.eState.COLLECT)
		{
			CollectSubscriptionLogic logic = new CollectSubscriptionLogic();
			logic.Submit(null);
			
			BusyTransactionDialog.Show(logic);
		}
	}	
}
