/*
 * Tracks a building's definition id, owner and damaged or upgrading state, and raises an event
 * after each state change.
 */
using System;

public class BuildingInstance
{
	public string m_defID = string.Empty;
	public bool m_isLocalPlayer = true;
	public bool m_damaged;
	public bool m_upgrading;

	public event Action<BuildingInstance> upgradeStartedEvent;
	public event Action<BuildingInstance> upgradeFinishedEvent;
	public event Action<BuildingInstance> repairedEvent;

	public bool IsLocalPlayer() { return m_isLocalPlayer; }
	public bool IsDamaged() { return m_damaged; }
	public bool IsUpgrading() { return m_upgrading; }
	/// <summary>
	/// Looks the definition up in the shared BuildingStore on every call, so this is null when
	/// m_defID is unknown there.
	/// </summary>
	public BuildingDefinition GetDefinition() { return BuildingStore.Instance().FindBuilding(m_defID); }

	public void StartUpgrade()
	{
		m_upgrading = true;
		Raise(upgradeStartedEvent);
	}

	public void FinishUpgrade()
	{
		m_upgrading = false;
		Raise(upgradeFinishedEvent);
	}

	public void Repair()
	{
		m_damaged = false;
		Raise(repairedEvent);
	}

	/// <summary>
	/// Does nothing when no handler is subscribed; subclasses raise their own events through it
	/// too.
	/// </summary>
	protected void Raise(Action<BuildingInstance> buildingEvent)
	{
		if (buildingEvent != null)
		{
			buildingEvent(this);
		}
	}
}
