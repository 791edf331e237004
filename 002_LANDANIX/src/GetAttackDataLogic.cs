/*
 * Reads and writes an attack's metal, oil and medal rewards as three 32-bit integers, in that
 * order.
 */
using System.IO;

public class GetAttackDataLogic
{
	public class AttackResults
	{
		public BaseData m_baseData;
		public int m_metal;
		public int m_oil;
		public int m_medals;

		public AttackResults()
		{
		}

		// The rewards taken from the attacked base.
		public AttackResults(BinaryReader br, BaseData baseData)
		{
			// The base data is passed in rather than read, and Write leaves it out.
			m_baseData = baseData;
			m_metal = br.ReadInt32();
			m_oil = br.ReadInt32();
			m_medals = br.ReadInt32();
		}

		public void Write(BinaryWriter bw)
		{
			bw.Write(m_metal);
			bw.Write(m_oil);
			bw.Write(m_medals);
		}
	}
}
