using System;

public class SubscriptionData
{
	public enum eState
	{
		NONE,
		COLLECT,
		WAITING,
		RENEW,
		RESUMABLE
	}

	public eState m_state;
	public int m_days;
	public int m_gems;
	public long m_collectTime;
	public long m_expiryTime;

	public void UpdateState() { throw new NotImplementedException(); }
}
