/*
 * Restarts the named clip on the assigned Animation from its beginning whenever a press on this
 * object is released.
 */
using UnityEngine;

public class PlayAnimationOnClick : MonoBehaviour
{
    public Animation m_animation;
    public string m_animationName = string.Empty;

    private void Awake()
    {
        Assert.Test(m_animation != null, "NULL ANIMATION", gameObject);
    }

    private void OnPress(bool down)
    {
        if (!down)
        {
            // Rewinding first makes a repeated click replay the clip from the start instead of
            // continuing it.
            m_animation[m_animationName].time = 0;
            m_animation.Play(m_animationName);
        }
    }
}
