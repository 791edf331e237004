/*
 * Shows a roadblock building's state and sets up its halting panel. OnInit subscribes to upgrade
 * and repair events, points child buttons at this object, gives the HaltForCollision child
 * IsEnemyTank as its validator and calls OnCheckState. Defender enter and exit messages toggle a
 * flag that switches the state between "Active" and "Deactive".
 */
using UnityEngine;

public class RoadblockMapObject : MonoBehaviour
{
	BuildingMapObject m_building;
	RoadblockInstance m_roadblockInstance;
	GOStateMachine m_stateMachine;
	bool m_defenderInZone = false;
	TeamObject m_teamObject;

	// Use this for initialization
	void OnInit(bool isNewBuild)
	{
		m_building = gameObject.GetComponent<BuildingMapObject>();

		m_roadblockInstance = (RoadblockInstance)m_building.GetBuildingInstance();

		m_roadblockInstance.upgradeStartedEvent += OnCheckState;
		m_roadblockInstance.upgradeFinishedEvent += OnCheckState;
		m_roadblockInstance.repairedEvent += OnCheckState;

		UIButtonMessage[] ButtonObjects = gameObject.GetComponentsInChildren<UIButtonMessage>(true);
		foreach(UIButtonMessage buttonObject in ButtonObjects)
		{
			buttonObject.target = gameObject;
		}

		m_stateMachine = gameObject.GetComponent<GOStateMachine>();

		HaltForCollision panel = gameObject.GetComponentInChildren<HaltForCollision>();
		// IsEnemyTank reads m_teamObject, which only OnSetTeam stores, so the validator depends on
		// that message having arrived.
		panel.SetHaltObjectValidator(IsEnemyTank);

		OnCheckState();
	}

	void OnDestroy()
	{
		if (m_roadblockInstance != null)
		{
			m_roadblockInstance.upgradeStartedEvent -= OnCheckState;
			m_roadblockInstance.upgradeFinishedEvent -= OnCheckState;
			m_roadblockInstance.repairedEvent -= OnCheckState;
		}
	}

	void OnCheckState()
	{
		if(GetComponent<DraggableBuildingPlacer>().enabled)
		{
			m_stateMachine.SetState("Neutral");
		}
		else if(m_roadblockInstance.IsDamaged())
		{
			m_stateMachine.SetState("Damaged");
		}
		else if(m_roadblockInstance.IsLocalPlayer() && m_roadblockInstance.IsUpgrading())
		{
			m_stateMachine.SetState("Upgrading");
		}
		else if(m_defenderInZone)
		{
			m_stateMachine.SetState("Deactive");
		}
		else
		{
			m_stateMachine.SetState("Active");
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
		if(m_roadblockInstance.IsUpgrading())
		{
			ViewBaseScreen.ContextMenuItems contextMenuItems = ViewBaseScreen.ContextMenuItems.Info | ViewBaseScreen.ContextMenuItems.Finish;
			FEScreenManager.Instance().FindScreenComponent<ViewBaseScreen>("ViewBase").ShowContextMenu(contextMenuItems);
		}
		else
		{
			ViewBaseScreen.ContextMenuItems contextMenuItems = ViewBaseScreen.ContextMenuItems.Info | ViewBaseScreen.ContextMenuItems.Reposition;
			BuildingDefinition def = BuildingStore.Instance().FindBuilding(m_roadblockInstance.m_defID);
			
			if(def.m_upgradeID != string.Empty)
			{
				contextMenuItems |= ViewBaseScreen.ContextMenuItems.Upgrade;
			}

			FEScreenManager.Instance().FindScreenComponent<ViewBaseScreen>("ViewBase").ShowContextMenu(contextMenuItems);
		}
	}

	void OnCheckState(BuildingInstance instance)
	{
		OnCheckState();
	}

	/// <summary>
	/// Each enter or exit re-evaluates the whole state rather than setting a state directly.
	/// </summary>
	void OnDefenderEntered(GameObject tank)
	{
		m_defenderInZone = true;
		OnCheckState();
	}

	void OnDefenderExited(GameObject tank)
	{
		m_defenderInZone = false;
		OnCheckState();
	}

	void OnSetTeam(TeamObject teamObject)
	{
		m_teamObject = teamObject;
	}

	bool IsEnemyTank(GameObject tank)
	{
		TeamObject tankTeamObject = tank.GetComponent<TeamObject>();
		// Tanks without a TeamObject are never treated as enemies.
		return tankTeamObject != null && !tankTeamObject.IsSameTeam(m_teamObject);
	}

	void OnInitForBattleSpecialised()
	{
		BattleTarget battleTarget = GetComponent<BattleTarget>();
		battleTarget.m_type = BattleTarget.Type.Blockade;
		battleTarget.m_armourType = BattleTarget.eArmorType.Roadblock;
	}
}
