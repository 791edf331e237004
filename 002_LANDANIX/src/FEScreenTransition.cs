using UnityEngine;

// Plays a clip of the Animation beside it when its screen transitions in or out.
public class FEScreenTransition : MonoBehaviour
{
	public bool m_isInvisibleAfterTransitionOut;
	public string m_transitionInClip = "TransitionIn";
	public string m_transitionOutClip = "TransitionOut";

	public bool IsTransitionFinished()
	{
		Animation animation = GetComponent<Animation>();
		return animation == null || !animation.isPlaying;
	}

	public void TransitionToScreen()
	{
		Play(m_transitionInClip);
	}

	public void TransitionAwayFromScreen()
	{
		Play(m_transitionOutClip);
	}

	void Play(string clip)
	{
		Animation animation = GetComponent<Animation>();
		if (animation != null)
		{
			animation.Play(clip);
		}
	}
}
