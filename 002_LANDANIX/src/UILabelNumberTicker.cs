/*
 * Set shows a value at once. Go, Add and Subtract start a rounded linear count, and Update
 * advances it each frame until m_duration seconds have passed.
 */
using System;
using UnityEngine;

// Shows a number on the UILabel beside it, counting to a new value over m_duration seconds.
public class UILabelNumberTicker : MonoBehaviour
{
	public float m_duration = 1f;

	UILabel m_label;
	int m_value;
	int m_start;
	int m_end;
	float m_startTime;
	bool m_ticking;

	void Awake()
	{
		m_label = GetComponent<UILabel>();
	}

	public void Set(int value)
	{
		m_ticking = false;
		m_end = value;
		Show(value);
	}

	public void Go(int start, int end)
	{
		m_start = start;
		m_end = end;
		m_startTime = Time.time;
		m_ticking = true;
		Show(start);
	}

	public void Add(int amount)
	{
		// The count starts from the number on screen and aims at the last target plus amount, so
		// calls made mid-count add up. For example, if the label shows 5 while heading to 10,
		// Add(3) counts from 5 to 13.
		Go(m_value, m_end + amount);
	}

	public void Subtract(int amount)
	{
		Add(-amount);
	}

	void Update()
	{
		if (m_ticking)
		{
			float t = Mathf.Clamp01((Time.time - m_startTime) / m_duration);
			Show((int)Math.Round(Mathf.Lerp(m_start, m_end, t)));
			m_ticking = t < 1f;
		}
	}

	void Show(int value)
	{
		m_value = value;
		m_label.text = value.ToString();
	}
}
