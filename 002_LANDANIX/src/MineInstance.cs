/// <summary>
/// A building instance whose mine settings are read from its definition on every call.
/// </summary>
public class MineInstance : BuildingInstance
{
	public float GetSecondsToDetonate() { return GetDefinition().m_secondsToDetonate; }
	public float GetExplosionRadius() { return GetDefinition().m_explosionRadius; }
	public float GetDamage() { return GetDefinition().m_damage; }
}
