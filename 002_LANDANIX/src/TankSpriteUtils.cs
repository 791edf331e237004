/// <summary>
/// Sets a UISprite's name from a prefix plus a tank ID or a powerup name, e.g. Powerup_SPEED.
/// </summary>
public static class TankSpriteUtils
{
	public static void SetSpriteForTank(UISprite sprite, TankDefinition tank)
	{
		sprite.spriteName = "Unit_" + tank.ID;
	}

	public static void SetSpriteForPowerup(UISprite sprite, ePowerupType powerupType)
	{
		sprite.spriteName = "Powerup_" + powerupType;
	}
}
