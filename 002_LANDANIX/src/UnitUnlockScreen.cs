/*
 * Runs a two-step unit unlock presentation. Init fills in the name and short flavour text, swaps
 * in the unit model and disables all states. When the entry transition ends, the "UnitUnlock"
 * state is set. Each Next click then advances to "Info", and after that to "Exit", which also pops
 * this screen.
 */
using UnityEngine;

public class UnitUnlockScreen : MonoBehaviour
{
	private enum eState
	{
		SHOWING_TANK,
		SHOWING_INFO,
		EXITING
	}

	private GOStateMachine m_stateMachine;

	private GameObject m_unitModel;

	private Transform m_unitNode;

	/// <summary>
	/// Defaults to SHOWING_TANK, the first enum value, so a Next click before the transition ends
	/// also goes to Info.
	/// </summary>
	private eState m_state;

	private void Awake()
	{
		m_unitNode = GameObjectUtils.FindChildTransform(transform, "CODE_UnitNode");
		m_stateMachine = gameObject.GetComponent<GOStateMachine>();
	}

	public void Init(TankDefinition definition)
	{
		UIDataDictionary dictionary = gameObject.GetComponent<UIDataDictionary>();
		dictionary.Set("unit_name", definition.m_niceName);
		dictionary.Set("unit_info", Localization.Get("TEXT_UnitFlavourTextShort_" + definition.m_type));
		dictionary.UpdateWidgets();
		if (m_unitModel != null)
		{
			Destroy(m_unitModel);
		}
		m_unitModel = GameObjectUtils.InstanitateUnderParent(m_unitNode, "Frontend/Vehicles/" + definition.ID);
		// Clearing every state here keeps the presentation idle until OnTransitionToScreenFinished
		// starts it.
		m_stateMachine.DisableAllStates();
	}

	private void OnTransitionToScreenFinished()
	{
		m_stateMachine.SetState("UnitUnlock");
		m_state = eState.SHOWING_TANK;
	}

	private void OnNextClicked()
	{
		if (m_state == eState.SHOWING_TANK)
		{
			m_stateMachine.SetState("Info");
			m_state = eState.SHOWING_INFO;
		}
		else
		{
			// Any state other than SHOWING_TANK leads here. The pop uses this GameObject's name as
			// the screen identifier.
			m_stateMachine.SetState("Exit");
			m_state = eState.EXITING;
			FEScreenManager.Instance().PopScreen(name);
		}
	}
}
