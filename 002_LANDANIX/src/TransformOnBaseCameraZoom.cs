using UnityEngine;

public class TransformOnBaseCameraZoom : MonoBehaviour
{
	public float m_inScale = 1f;
	public float m_outScale = 1f;
	public float m_inYPos;
	public float m_outYPos;
}
