/*
 * Keeps a label showing the player's total tank count; it checks every frame and rewrites the text
 * only when the count differs from the last one shown.
 */
using UnityEngine;

public class NumTanksLabel : MonoBehaviour 
{
	UILabel m_label;
	int m_currentNumber = 0;

	void Awake()
	{
		m_label = gameObject.GetComponent<UILabel>();
		m_label.text = "0";
	}

	void Update()
	{

		int numTanks = PlayerData.GetTankInventory().GetTotalNumOfTanks();
		if (numTanks != m_currentNumber)
		{
			m_label.text = numTanks.ToString();
			m_currentNumber = numTanks;
		}
	}

}
