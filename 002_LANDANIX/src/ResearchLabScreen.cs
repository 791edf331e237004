using System;
using UnityEngine;

public class ResearchLabScreen : MonoBehaviour
{
	public void ResetResearchLab() { throw new NotImplementedException(); }
}
