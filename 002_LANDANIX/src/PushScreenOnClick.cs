/*
 * Pushes the screen named m_screenName on click, ignoring clicks while any screen transition is
 * already in progress.
 */
using UnityEngine;

public class PushScreenOnClick : MonoBehaviour
{
    public string m_screenName = string.Empty;

    void OnClick()
    {
        if (FEScreenManager.Instance().IsTransitioning() == true)
        {
            Debug.LogWarning("Ignore PushScreenOnClick because already transitioning", this);
            return;
        }
        FEScreenManager.Instance().PushScreen(m_screenName);
    }
}
