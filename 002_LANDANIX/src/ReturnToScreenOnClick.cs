/*
 * On click, asks the screen manager to return to the screen named by m_screenName.
 */
using UnityEngine;

public class ReturnToScreenOnClick : MonoBehaviour
{
    public string m_screenName = string.Empty;

    void OnClick()
    {
        FEScreenManager.Instance().ReturnToScreen(m_screenName);
    }
}
