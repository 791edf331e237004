using UnityEngine;

// This class turns on or off the offerwall button in the hud
// based on whether the tutorial has been finished.
class OfferwallWidget : MonoBehaviour 
{
	Offerwall.eType m_offerwall;
	
	void Start () 
	{
		// Metaps takes priority over GetJar, and GetJar also needs device support.
		if (GameTweaks.Instance().IsMetapsEnabled())
		{
			m_offerwall = Offerwall.eType.METAPS;
		}
		else if (GameTweaks.Instance().IsGetjarEnabled() && GetJar.Instance().IsSupported())
		{			
			m_offerwall = Offerwall.eType.GETJAR;
		}
		else
		{
			m_offerwall = Offerwall.eType.NONE;
		}
		
		// Turn off until the tutorial complete.
		if (TutorialController.Instance().IsFinished())
		{
			// Start runs once, so a tutorial finished later leaves the button off until something
			// else activates it.
			gameObject.SetActive(m_offerwall != Offerwall.eType.NONE);
		}
		else
		{
			gameObject.SetActive(false);		
		}
	}
	
	void OnClick()
	{
		if (m_offerwall == Offerwall.eType.NONE)
		{
			// Button should have been disabled, but just incase!
			gameObject.SetActive(false);
		}
		else
		{
			Offerwall.Open(m_offerwall);
		}
	}
}
