/// <summary>
/// Holds an ammo type's damage and splash radius as plain public fields.
/// </summary>
public class AmmoDefinition
{
	public float m_damage;
	public float m_splashRadius;
}
