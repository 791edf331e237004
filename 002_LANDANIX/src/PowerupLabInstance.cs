// The assigned powerup runs until m_expiryTime, in server time.
public class PowerupLabInstance : BuildingInstance
{
	public PowerupData.Powerup m_powerup;
	public long m_expiryTime;

	public bool IsPowerupAssigned() { return m_powerup != null && GetRemainingTime() > 0f; }
	public PowerupData.Powerup GetPowerup() { return m_powerup; }
	public float GetRemainingTime() { return m_expiryTime - ServerTime.GetCurrentTimeInSeconds(); }
}
