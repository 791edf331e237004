/*
 * Pops the current screen on the first mouse press or key input, but only while this object's name
 * is the screen the manager is showing. It pops once per showing, until the next transition in.
 */
using UnityEngine;

public class PopScreenOnAnyInput : MonoBehaviour
{
    bool m_pooped = false;

    void OnTransitionToScreenStarted()
    {
        // Re-armed on each transition in, so every new showing can pop once again.
        m_pooped = false;
    }

    private void Update()
    {
        if (m_pooped)
        {
            return;
        }

        bool anyInput = Input.GetMouseButton(0);
        anyInput |= !string.IsNullOrEmpty(Input.inputString);

        if (anyInput)
        {
            // Guards against input that arrives while another screen is on top.
            if (FEScreenManager.Instance().IsAtScreen(name))
            {
                FEScreenManager.Instance().PopScreen(string.Empty);
                m_pooped = true;
            }
        }
    }
}
