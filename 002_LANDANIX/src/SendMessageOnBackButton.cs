/*
 * Forwards a back-button message as m_message to the target object, which defaults to this object,
 * unless this object has zero world scale.
 */
using UnityEngine;

public class SendMessageOnBackButton : MonoBehaviour
{
    public GameObject m_target;

    public string m_message = "OnBackButton";

    private void Awake()
    {
        if (m_target == null)
        {
            m_target = this.gameObject;
        }
    }

    void OnBackButton()
    {
        if (transform.lossyScale != Vector3.zero)
        {
            m_target.SendMessage(m_message);
        }
    }
}
