// The player's state, as the server's data fills it.
public static class PlayerData
{
	/// <summary>
	/// Public and static, so any code can change these fields without going through the getters.
	/// </summary>
	public static string m_playerID = string.Empty;
	public static string m_dbID = string.Empty;
	public static string m_playerToken = string.Empty;
	public static int m_medals;
	/// <summary>
	/// Has no getter here; callers use the field directly.
	/// </summary>
	public static int m_gems;
	/// <summary>
	/// Starts null, unlike the other strings, which start empty.
	/// </summary>
	public static string m_googleAccountName;
	/// <summary>
	/// Each holder is made once, when the class initialises, and its getter returns that same
	/// object, so changes made through it are shared.
	/// </summary>
	public static TankInventory m_tankInventory = new TankInventory();
	public static BuildingInventory m_buildingInventory = new BuildingInventory();
	public static BaseData m_baseData = new BaseData();
	public static PowerupData m_powerupData = new PowerupData();
	public static RegionData m_regionData = new RegionData();
	public static SubscriptionData m_subscriptionData = new SubscriptionData();

	public static string GetPlayerID() { return m_playerID; }
	public static string GetDbID() { return m_dbID; }
	public static string GetPlayerToken() { return m_playerToken; }
	public static int GetMedals() { return m_medals; }
	public static TankInventory GetTankInventory() { return m_tankInventory; }
	public static BuildingInventory GetBuildingInventory() { return m_buildingInventory; }
	public static BaseData GetBaseData() { return m_baseData; }
	public static PowerupData GetPowerupData() { return m_powerupData; }
	public static RegionData GetRegionData() { return m_regionData; }
	public static SubscriptionData GetSubscriptionData() { return m_subscriptionData; }
}
