/*
 * On click, transitions to the named screen, optionally clearing the screen stack, and ignores
 * clicks while a transition is already running.
 */
using UnityEngine;

public class TransitionToScreenOnClick : MonoBehaviour
{
    public bool m_clearStack;
    public string m_screenName = string.Empty;

    void OnClick()
    {
        if (FEScreenManager.Instance().IsTransitioning() == true)
        {
            Debug.LogWarning("Ignore TransitionToScreenOnClick because already transitioning");
            return;
        }
        FEScreenManager.Instance().TransitionToNewScreen(m_screenName, m_clearStack);
    }
}
