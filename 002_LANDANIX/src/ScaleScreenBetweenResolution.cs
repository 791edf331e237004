/*
 * At startup, if the screen's width-to-height ratio lies within m_minRatio to m_maxRatio, sets a
 * uniform scale interpolated between m_minScale and m_maxScale; otherwise the scale is left
 * unchanged.
 */
using UnityEngine;

public class ScaleScreenBetweenResolution : MonoBehaviour 
{	
	public float m_minRatio = 1.5f;
	public float m_maxRatio = 2.0f;
	public float m_minScale = 0.75f;
	public float m_maxScale = 0.75f;
	
	void Awake () 
	{		
		float ratio = (float)Screen.width / (float)Screen.height;
		if(ratio >= m_minRatio && ratio <= m_maxRatio)
		{
			// A 16:9 screen (1.78) gives t of about 0.56 with the default ratios.
			float t = Mathf.InverseLerp(m_minRatio, m_maxRatio, ratio);
			transform.localScale = Vector3.one * Mathf.Lerp(m_minScale, m_maxScale, t);
		}
	}
}
