/// <summary>
/// Powerup kinds; their names also form sprite names such as Powerup_ARMOUR.
/// </summary>
public enum ePowerupType
{
	ARMOUR,
	DAMAGE,
	ACCURACY,
	FIRE_RATE,
	SPEED
}
