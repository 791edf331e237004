using System;
using UnityEngine;

public class FEScreenTransition : MonoBehaviour
{
	public bool m_isInvisibleAfterTransitionOut;

	public bool IsTransitionFinished() { throw new NotImplementedException(); }
	public void TransitionToScreen() { throw new NotImplementedException(); }
	public void TransitionAwayFromScreen() { throw new NotImplementedException(); }
}
