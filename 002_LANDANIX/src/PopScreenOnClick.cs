/*
 * Pops the current screen on click, ignoring clicks while any screen transition is running.
 */
using UnityEngine;

public class PopScreenOnClick : MonoBehaviour
{
    void OnClick()
    {
        if (FEScreenManager.Instance().IsTransitioning() == true)
        {
            Debug.LogWarning("Ignore PopScreenOnClick because already transitioning");
            return;
        }

        FEScreenManager.Instance().PopScreen(string.Empty);
    }
}
