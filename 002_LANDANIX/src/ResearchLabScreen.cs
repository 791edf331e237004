using UnityEngine;

public class ResearchLabScreen : MonoBehaviour
{
	// The screen opens on the list of tanks to research.
	public void ResetResearchLab()
	{
		GetComponent<GOStateMachine>().SetState("SelectUnit");
	}
}
