/// <summary>
/// Holds a subscription's gem count and its m_subscriptionDays value as plain fields.
/// </summary>
public class IAPParams
{
	public int m_subscriptionGems;
	public int m_subscriptionDays;
}
