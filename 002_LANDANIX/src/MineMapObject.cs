/*
 * Drives a mine building's visual state machine from its building instance and, in battle, from
 * its trigger and explosion cycle. OnInit caches the instance and state machine, subscribes to
 * upgrade and repair events and calls OnCheckState, which picks a state name from damage,
 * placement, upgrade and battle state; OnDestroy removes those subscriptions. A tank detection
 * starts a timed coroutine that damages attackers within a radius and then sends
 * OnDestroyInBattle.
 */
using UnityEngine;
using System.Collections;

public class MineMapObject : MonoBehaviour
{
	private enum eBattleState
	{
		ARMED,
		TRIGGERED,
		EXPLODED,
	}

	BuildingMapObject m_building;
	MineInstance m_mineInstance;
	GOStateMachine m_stateMachine;
	eBattleState m_battleState;

	// Use this for initialization
	void OnInit(bool isNewBuild)
	{
		m_building = gameObject.GetComponent<BuildingMapObject>();
		m_mineInstance = (MineInstance)m_building.GetBuildingInstance();
		m_mineInstance.upgradeStartedEvent += OnCheckState;
		m_mineInstance.upgradeFinishedEvent += OnCheckState;
		m_mineInstance.repairedEvent += OnCheckState;
		m_stateMachine = gameObject.GetComponent<GOStateMachine>();

		// Only the local player's mine gets a repair widget, created under the "UI" child and
		// handed this instance.
		if (m_mineInstance.IsLocalPlayer())
		{
			GameObject repairWidgetPrefab = (GameObject)Resources.Load("Buildings/Widgets/RepairConsumableWidget");
			GameObject repairWidget = GameObjectUtils.InstanitateUnderParent(transform.FindChild("UI"), repairWidgetPrefab);
			repairWidget.SendMessage("OnInitForBuildingInstance", m_mineInstance);
		}

		// Every child button, including inactive ones, is pointed at this object so that its
		// messages arrive here.
		UIButtonMessage[] ButtonObjects = gameObject.GetComponentsInChildren<UIButtonMessage>(true);
		foreach(UIButtonMessage buttonObject in ButtonObjects)
		{
			buttonObject.target = gameObject;
		}

		OnCheckState();
	}

	void OnDestroy()
	{
		if (m_mineInstance != null)
		{
			m_mineInstance.upgradeStartedEvent -= OnCheckState;
			m_mineInstance.upgradeFinishedEvent -= OnCheckState;
			m_mineInstance.repairedEvent -= OnCheckState;
		}
	}

	/// <summary>
	/// For the owner, damage takes priority over placement mode, then upgrading. For others, damage
	/// wins, and otherwise the battle state picks the state, with EXPLODED shown as "Damaged".
	/// </summary>
	void OnCheckState()
	{
		if(m_mineInstance.IsLocalPlayer())
		{
			if(m_mineInstance.IsDamaged())
			{
				m_stateMachine.SetState("NeedsReload");
			}
			else if (GetComponent<DraggableBuildingPlacer>().enabled)
			{
				m_stateMachine.SetState("Neutral");
			}
			else if (m_mineInstance.IsUpgrading())
			{
				m_stateMachine.SetState("Upgrading");
			}
			else 
			{
				m_stateMachine.SetState("Owned");
			}
		}
		else
		{
			if(m_mineInstance.IsDamaged())
			{
				m_stateMachine.SetState("Damaged");
			}
			else
			{
				switch(m_battleState)
				{
				case eBattleState.ARMED:
					m_stateMachine.SetState("Armed");
					break;
				case eBattleState.TRIGGERED:
					m_stateMachine.SetState("Triggered");
					break;
				case eBattleState.EXPLODED:
					m_stateMachine.SetState("Damaged");
					break;
				}
			}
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
		if(m_mineInstance.IsDamaged())
		{
			ViewBaseScreen.ContextMenuItems contextMenuItems = ViewBaseScreen.ContextMenuItems.Info;
			BuildingDefinition def = BuildingStore.Instance().FindBuilding(m_mineInstance.m_defID);
			
			// The repair option follows the build cost. Metal takes precedence, so a mine costing
			// both metal and oil offers only metal repair, and one costing neither offers no
			// repair at all.
			if(def.m_cost.m_metal > 0)
			{
				contextMenuItems |= ViewBaseScreen.ContextMenuItems.RepairMetal;
			}
			else if(def.m_cost.m_oil > 0)
			{
				contextMenuItems |= ViewBaseScreen.ContextMenuItems.RepairOil;
			}

			FEScreenManager.Instance().FindScreenComponent<ViewBaseScreen>("ViewBase").ShowContextMenu(contextMenuItems);
		}
		else if(m_mineInstance.IsUpgrading())
		{
			ViewBaseScreen.ContextMenuItems contextMenuItems = ViewBaseScreen.ContextMenuItems.Info | ViewBaseScreen.ContextMenuItems.Finish;
			FEScreenManager.Instance().FindScreenComponent<ViewBaseScreen>("ViewBase").ShowContextMenu(contextMenuItems);
		}
		else
		{
			ViewBaseScreen.ContextMenuItems contextMenuItems = ViewBaseScreen.ContextMenuItems.Info | ViewBaseScreen.ContextMenuItems.Reposition;
			BuildingDefinition def = BuildingStore.Instance().FindBuilding(m_mineInstance.m_defID);
			
			if(def.m_upgradeID != string.Empty)
			{
				contextMenuItems |= ViewBaseScreen.ContextMenuItems.Upgrade;
			}

			FEScreenManager.Instance().FindScreenComponent<ViewBaseScreen>("ViewBase").ShowContextMenu(contextMenuItems);
		}
	}

	/// <summary>
	/// Adapter with the event signature, so the instance events can call the parameterless check.
	/// </summary>
	void OnCheckState(BuildingInstance mineInstance)
	{
		OnCheckState();
	}

	void OnTankDetected(GameObject tank)
	{
		// Only an armed mine reacts, so repeat detections during the countdown or after exploding
		// start no further coroutines.
		if(m_battleState == eBattleState.ARMED)
		{
			m_battleState = eBattleState.TRIGGERED;
			m_stateMachine.SetState("Triggered");
			StartCoroutine(Explode());
		}
	}

	IEnumerator Explode()
	{
		yield return new WaitForSeconds(m_mineInstance.GetSecondsToDetonate());
		m_battleState = eBattleState.EXPLODED;
		m_stateMachine.SetState("Damaged");

		// Explode!
		float explosionRadius = m_mineInstance.GetExplosionRadius();

		// Find targets
		Collider[] hitObjects = Physics.OverlapSphere(transform.position, m_mineInstance.GetExplosionRadius(), LayerManager.g_attackerMask);
		foreach (Collider hit in hitObjects)
		{
			if (hit.GetComponent<AttackerUnit>() != null)
			{
				// Damage falls off linearly with distance. With radius 10 and an attacker 4 units
				// away, the factor is 1 - 4/10 = 0.6, so the attacker takes 60% of GetDamage().
				float distanceFactor = 1f - ((hit.transform.position - transform.position).magnitude / explosionRadius);
				hit.GetComponent<Health>().Damage(m_mineInstance.GetDamage() * distanceFactor, null, -1);
			}
		}

		// Clean up
		gameObject.SendMessage("OnDestroyInBattle", SendMessageOptions.DontRequireReceiver);
	}

	void OnInitForBattleSpecialised()
	{
		BattleTarget battleTarget = GetComponent<BattleTarget>();
		battleTarget.m_armourType = BattleTarget.eArmorType.Scout;
		battleTarget.m_type = BattleTarget.Type.Mine;
	}
}
