/*
 * Component tagging an object with its battle target kind and armour class, both set in fields.
 */
using UnityEngine;

public class BattleTarget : MonoBehaviour
{
	public enum Type
	{
		Unit,
		Building,
		Blockade,
		Mine
	}

	public enum eArmorType
	{
		Scout,
		Tank,
		Building,
		Roadblock
	}

	public Type m_type;
	public eArmorType m_armourType;
}
