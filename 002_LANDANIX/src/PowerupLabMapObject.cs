/*
 * Shows a powerup lab building's state. OnInit subscribes to the instance's upgrade and repair
 * events and calls OnCheckState, which chooses a state and, when a powerup is assigned, shows only
 * the matching award image. Update rechecks the state whenever the assignment flag changes and
 * refreshes the remaining-time label while a powerup is active; OnDestroy unsubscribes.
 */
using UnityEngine;

public class PowerupLabMapObject : MonoBehaviour
{
	BuildingMapObject m_building;
	PowerupLabInstance m_powerupInstance;
	GOStateMachine m_stateMachine;
	bool m_powerupActive = false;

	// stuff for the various widgets
	Transform m_awardsContainer;
	UILabel m_timeLabel;

	void Awake()
	{
		m_stateMachine = gameObject.GetComponent<GOStateMachine>();

		// These lookups run in Awake, before OnInit, so OnCheckState can use them on its first
		// call.
		m_awardsContainer = GameObjectUtils.FindChildTransform(transform, "AwardsContainer");
		m_timeLabel = GameObjectUtils.GetChildComponent<UILabel>(transform, "TimeLabel");
	}

	void OnDestroy()
	{
		if (m_powerupInstance != null)
		{
			m_powerupInstance.upgradeStartedEvent -= OnCheckState;
			m_powerupInstance.upgradeFinishedEvent -= OnCheckState;
			m_powerupInstance.repairedEvent -= OnCheckState;
		}
	}

	// Use this for initialization
	void OnInit(bool isNewBuild)
	{
		m_building = gameObject.GetComponent<BuildingMapObject>();

		m_powerupInstance = (PowerupLabInstance)m_building.GetBuildingInstance();

		m_powerupInstance.upgradeStartedEvent += OnCheckState;
		m_powerupInstance.upgradeFinishedEvent += OnCheckState;
		m_powerupInstance.repairedEvent += OnCheckState;

		UIButtonMessage[] ButtonObjects = gameObject.GetComponentsInChildren<UIButtonMessage>(true);
		foreach(UIButtonMessage buttonObject in ButtonObjects)
		{
			buttonObject.target = gameObject;
		}

		OnCheckState();
	}

	void OnCheckState()
	{
		// Cleared first so that only the "Active" branch leaves it true, which keeps Update's
		// comparison in step with the shown state.
		m_powerupActive = false;

		if( GetComponent<DraggableBuildingPlacer>().enabled)
		{
			m_stateMachine.SetState("Neutral");
		}
		else if(m_powerupInstance.IsDamaged())
		{
			m_stateMachine.SetState("Damaged");
		}
		else if (m_powerupInstance.IsUpgrading())
		{
			m_stateMachine.SetState("Upgrading");
		}
		else if (m_powerupInstance.IsPowerupAssigned())
		{
			m_stateMachine.SetState("Active");
			m_powerupActive = true;
			ePowerupType powerupType = m_powerupInstance.GetPowerup().m_powerupType;
			
			string imageTargetName = powerupType.ToString();
			// Children are matched by name against the enum name, so an award image must be named
			// exactly as its ePowerupType value; all other images are hidden.
			foreach(Transform image in m_awardsContainer)
			{
				image.gameObject.SetActive (image.name == imageTargetName);
			}
		}
		else
		{
			m_stateMachine.SetState("Empty");
		}
	}

	void OnClick()
	{
		if(!m_building.enabled)
		{
			return;
		}
		OnShowContextMenu();
	}

	void OnShowContextMenu()
	{
		// Damage gets no separate menu here; any state other than upgrading offers Powerup and
		// Reposition.
		if(m_powerupInstance.IsUpgrading())
		{
			ViewBaseScreen.ContextMenuItems contextMenuItems = ViewBaseScreen.ContextMenuItems.Info | ViewBaseScreen.ContextMenuItems.Finish;
			FEScreenManager.Instance().FindScreenComponent<ViewBaseScreen>("ViewBase").ShowContextMenu(contextMenuItems);
		}
		else
		{
			ViewBaseScreen.ContextMenuItems contextMenuItems = ViewBaseScreen.ContextMenuItems.Info | ViewBaseScreen.ContextMenuItems.Powerup | ViewBaseScreen.ContextMenuItems.Reposition;
			BuildingDefinition def = BuildingStore.Instance().FindBuilding(m_powerupInstance.m_defID);
			
			if (def.m_upgradeID != string.Empty)
			{
				contextMenuItems |= ViewBaseScreen.ContextMenuItems.Upgrade;
			}

			FEScreenManager.Instance().FindScreenComponent<ViewBaseScreen>("ViewBase").ShowContextMenu(contextMenuItems);
		}
	}
	
	void OnBuildingActionButton()
	{
		FEScreenManager.Instance().PushScreen("PowerupLab");
	}
	
	void OnCheckState(BuildingInstance powerupInstance)
	{
		OnCheckState();
	}

	void Update()
	{
		// When the powerup expires, IsPowerupAssigned turns false while the flag is still true,
		// which triggers a recheck. The same comparison also catches a newly assigned powerup.
		if( m_powerupActive != m_powerupInstance.IsPowerupAssigned())
		{
			// it has run out, reset!
			OnCheckState();
		}

		if( m_powerupActive)
		{
			// Remaining time is truncated to whole seconds before formatting.
			m_timeLabel.text = TimeString.FormatSecondsAsTime((int) m_powerupInstance.GetRemainingTime());
		}
	}

	public PowerupLabInstance GetLab()
	{
		return m_powerupInstance;
	}
}
