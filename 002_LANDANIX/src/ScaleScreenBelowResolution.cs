/*
 * At startup, scales and offsets this object when the screen is no wider in proportion than
 * m_width by m_height.
 */
using UnityEngine;

public class ScaleScreenBelowResolution : MonoBehaviour 
{	
	public float m_width = 3.0f;
	public float m_height = 2.1f;
	public float m_scale = 0.75f;
	public Vector3 m_translation = Vector3.zero;
	
	void Awake () 
	{
		float myAspectRatio = m_width / m_height;
		
		float screenAspectRatio = (float)Screen.width / (float)Screen.height;
		
		// With the defaults the limit is about 1.43, so 4:3 (1.33) qualifies but 16:9 (1.78) does
		// not.
		if(screenAspectRatio <= myAspectRatio)
		{
			transform.localScale = Vector3.one * m_scale;
			transform.localPosition = transform.localPosition + m_translation;
		}
	}
}
