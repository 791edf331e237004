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

	// Collects are open while the subscription runs; once it has run out, days still uncollected
	// make it resumable, otherwise it can be bought again.
	public void UpdateState()
	{
		long now = ServerTime.GetCurrentTimeInSeconds();
		if (now < m_expiryTime)
		{
			m_state = now >= m_collectTime ? eState.COLLECT : eState.WAITING;
		}
		else
		{
			m_state = m_collectTime < m_expiryTime ? eState.RESUMABLE : eState.RENEW;
		}
	}
}
