/*
 * Keeps parallel lists of tank definitions and their counts and sums the counts. It saves them as
 * an entry count, followed by each definition and then its number.
 */
using System.Collections.Generic;
using System.IO;

// m_counts[i] is the number of tanks of m_definitions[i].
public class TankInventory
{
	public List<TankDefinition> m_definitions = new List<TankDefinition>();
	public List<int> m_counts = new List<int>();

	public TankInventory()
	{
	}

	/// <summary>
	/// Only the lists are copied, so both inventories share the same TankDefinition objects.
	/// </summary>
	public TankInventory(TankInventory other)
	{
		m_definitions = new List<TankDefinition>(other.m_definitions);
		m_counts = new List<int>(other.m_counts);
	}

	public int GetTotalNumOfTanks()
	{
		int total = 0;
		foreach (int count in m_counts)
		{
			total += count;
		}
		return total;
	}

	/// <summary>
	/// Entries are appended to what the lists already hold, so reading into a used inventory keeps
	/// its old entries.
	/// </summary>
	public void Read(BinaryReader br)
	{
		int count = br.ReadInt32();
		for (int i = 0; i < count; ++i)
		{
			TankDefinition def = new TankDefinition();
			def.Read(br);
			m_definitions.Add(def);
			m_counts.Add(br.ReadInt32());
		}
	}

	public void Write(BinaryWriter bw)
	{
		bw.Write(m_definitions.Count);
		for (int i = 0; i < m_definitions.Count; ++i)
		{
			m_definitions[i].Write(bw);
			bw.Write(m_counts[i]);
		}
	}
}
