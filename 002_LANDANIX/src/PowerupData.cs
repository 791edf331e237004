/*
 * Tells subscribers that a powerup was used; with no subscriber, UsePowerup does nothing.
 */
using System;

public class PowerupData
{
	public class Powerup
	{
		public ePowerupType m_powerupType;
	}

	public event Action<Powerup> m_powerupUsedEvents;

	public void UsePowerup(Powerup powerup)
	{
		if (m_powerupUsedEvents != null)
		{
			m_powerupUsedEvents(powerup);
		}
	}
}
