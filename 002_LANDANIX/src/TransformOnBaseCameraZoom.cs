using UnityEngine;

// Scale and height go from the in values to the out values as the base camera zooms out.
public class TransformOnBaseCameraZoom : MonoBehaviour
{
	public float m_inScale = 1f;
	public float m_outScale = 1f;
	public float m_inYPos;
	public float m_outYPos;

	void Update()
	{
		float zoom = BaseMapCamera.Instance().m_zoom;
		transform.localScale = Vector3.one * Mathf.Lerp(m_inScale, m_outScale, zoom);
		Vector3 position = transform.localPosition;
		position.y = Mathf.Lerp(m_inYPos, m_outYPos, zoom);
		transform.localPosition = position;
	}
}
