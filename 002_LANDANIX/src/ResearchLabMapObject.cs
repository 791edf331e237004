/*
 * Shows a research lab building's state and handles its research flow. OnInit subscribes to
 * research, collection, upgrade and repair events, all routed to OnCheckState, and caches the
 * timer label; OnDestroy removes the same six subscriptions. Update rewrites the countdown label
 * only when the whole-second value changes. A click collects finished research or opens the
 * context menu, and the action button opens the research screen only if some tank type is below
 * its max level.
 */
using UnityEngine;

public class ResearchLabMapObject : MonoBehaviour
{
	BuildingMapObject m_building;
	ResearchLabInstance m_labInstance;
	UILabel m_buildingTimeLabel;
	GOStateMachine m_stateMachine;
	int m_lastBuildingTime = -1;

	void Start()
	{
	}

	void OnDestroy()
	{
		if (m_labInstance != null)
		{
			m_labInstance.readyToCollectEvent -= OnCheckState;
			m_labInstance.researchStartedEvent -= OnCheckState;
			m_labInstance.upgradeStartedEvent -= OnCheckState;
			m_labInstance.upgradeFinishedEvent -= OnCheckState;
			m_labInstance.repairedEvent -= OnCheckState;
			m_labInstance.researchCollectedEvent -= OnCheckState;
		}
	}

	void OnInit(bool isNewBuild)
	{
		m_building = gameObject.GetComponent<BuildingMapObject>();

		m_labInstance = (ResearchLabInstance)m_building.GetBuildingInstance();

		m_labInstance.readyToCollectEvent += OnCheckState;
		m_labInstance.researchStartedEvent += OnCheckState;
		m_labInstance.upgradeStartedEvent += OnCheckState;
		m_labInstance.upgradeFinishedEvent += OnCheckState;
		m_labInstance.repairedEvent += OnCheckState;
		m_labInstance.researchCollectedEvent += OnCheckState;

		UIButtonMessage[] ButtonObjects = gameObject.GetComponentsInChildren<UIButtonMessage>(true);
		foreach(UIButtonMessage buttonObject in ButtonObjects)
		{
			buttonObject.target = gameObject;
		}

		m_stateMachine = gameObject.GetComponent<GOStateMachine>();

		Transform buildingTimeLabelTransform = GameObjectUtils.FindChildTransform(transform, "BuildingTimeLabel");	// This transform is odd. Should be a grandchild
		m_buildingTimeLabel = buildingTimeLabelTransform.GetComponent<UILabel>();

		OnCheckState();
	}

	/// <summary>
	/// The order sets priority: placement, damage and upgrading win over the global forced-neutral
	/// flag, which in turn hides Ready and Building.
	/// </summary>
	void OnCheckState()
	{
		if(GetComponent<DraggableBuildingPlacer>().enabled)
		{
			m_stateMachine.SetState("Neutral");
		}
		else if(m_labInstance.IsDamaged())
		{
			m_stateMachine.SetState("Damaged");
		}
		else if(m_labInstance.IsUpgrading())
		{
			m_stateMachine.SetState("Upgrading");
		}
		else if(BuildingsController.Instance().IsForcingBuildingsToNeutral())
		{
			m_stateMachine.SetState("Neutral");
		}
		else if(m_labInstance.IsReadyToCollect())
		{
			m_stateMachine.SetState("Ready");
		}
		else if(m_labInstance.IsBuilding())
		{
			m_stateMachine.SetState("Building");
		}
		else
		{
			m_stateMachine.SetState("Idle");
		}
	}
	
	void Update()
	{
		// Negative remaining time is clamped to 0 and then truncated, so 12.7 s shows as 12.
		// Starting m_lastBuildingTime at -1 makes the first frame always write the label.
		int researchSecondsLeft = (int)Mathf.Max(0, m_labInstance.GetResearchTimeRemaining());
		if (researchSecondsLeft != m_lastBuildingTime)
		{
			m_buildingTimeLabel.text = TimeString.FormatSecondsAsTime(researchSecondsLeft);
			m_lastBuildingTime = researchSecondsLeft;
		}
	}

	void OnClick()
	{
		if(!m_building.enabled)
		{
			return;
		}
		// Collecting finished research replaces the menu, so any open context menu is cleared.
		if(m_labInstance.IsReadyToCollect())
		{
			OnCollectClicked();
			FEScreenManager.Instance().FindScreenComponent<ViewBaseScreen>("ViewBase").SendMessage("OnClearContextMenu");
		}
		else
		{
			AudioManager2D.Instance().CreateSource("SelectFactory");
			OnShowContextMenu();
		}
	}

	void OnShowContextMenu()
	{
		ViewBaseScreen viewBaseScreen = FEScreenManager.Instance().FindScreenComponent<ViewBaseScreen>("ViewBase");

		if(m_labInstance.IsUpgrading())
		{
			ViewBaseScreen.ContextMenuItems contextMenuItems = ViewBaseScreen.ContextMenuItems.Info | ViewBaseScreen.ContextMenuItems.Finish;
			viewBaseScreen.ShowContextMenu(contextMenuItems);
		}
		else
		{
			ViewBaseScreen.ContextMenuItems contextMenuItems = ViewBaseScreen.ContextMenuItems.Info | ViewBaseScreen.ContextMenuItems.UpgradeUnits | ViewBaseScreen.ContextMenuItems.Reposition;

			// Research in progress offers Finish instead of Upgrade. Once idle or ready, Upgrade
			// appears only if the definition has an upgrade ID.
			if(m_labInstance.IsBuilding() && !m_labInstance.IsReadyToCollect())
			{
				contextMenuItems |= ViewBaseScreen.ContextMenuItems.Finish;
			}
			else
			{
				BuildingDefinition def = BuildingStore.Instance().FindBuilding(m_labInstance.m_defID);
				
				if(def.m_upgradeID != string.Empty)
				{
					contextMenuItems |= ViewBaseScreen.ContextMenuItems.Upgrade;
				}
			}

			viewBaseScreen.ShowContextMenu(contextMenuItems);
		}
	}

	void OnBuildingActionButton()
	{
		bool hasResearch = false;
		// Checks the first six inventory tank definitions; any one below its max level means
		// research is still available.
		for(int i = 0; i < 6; ++i)
		{
			TankDefinition tankDef = PlayerData.GetTankInventory().m_definitions[i];
			if(tankDef.m_level != TankStore.Instance().GetMaxLevel(tankDef.m_type))
			{
				hasResearch = true;
				break;
			}
		}

		if(hasResearch)
		{
			ResearchLabScreen researchLabScreen = FEScreenManager.Instance().FindScreenComponent<ResearchLabScreen>("ResearchLab");
			researchLabScreen.ResetResearchLab();
			FEScreenManager.Instance().PushScreen("ResearchLab");
		}
		else
		{
			MessageDialog.Show(Localization.Get("TEXT_No_Research_Available"));
		}
	}

	public void OnCollectClicked()
	{
		// This method is public, so it repeats the ready check itself.
		if(!m_labInstance.IsReadyToCollect())
		{
			return;
		}
		TankDefinition tankDef = m_labInstance.GetCurrentResearchTankDef();
		UnitUnlockScreen unitUnlockScreen = FEScreenManager.Instance().FindScreenComponent<UnitUnlockScreen>("UnitUnlock");
		unitUnlockScreen.Init(tankDef);
		FEScreenManager.Instance().PushScreen("UnitUnlock");
		// The unlock screen is initialised and pushed before the collect logic is submitted, using
		// the research tank definition read while the lab is still ready.
		CollectVehicleResearchLogic collectVehicleResearch = new CollectVehicleResearchLogic(m_labInstance);
		collectVehicleResearch.Submit();
	}

	/// <summary>
	/// Adapter with the event signature for the parameterless check.
	/// </summary>
	void OnCheckState(BuildingInstance labInstance)
	{
		OnCheckState();
	}
}
