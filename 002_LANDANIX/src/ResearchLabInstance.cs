/*
 * A building instance that researches one tank at a time. StartResearch sets an end time, polling
 * the remaining time raises the ready event once, and CollectResearch clears the tank ready for
 * the next start.
 */
using System;

// The tank being researched is ready at m_researchEndTime, in server time.
public class ResearchLabInstance : BuildingInstance
{
	public TankDefinition m_researchTank;
	public long m_researchEndTime;

	public event Action<BuildingInstance> readyToCollectEvent;
	public event Action<BuildingInstance> researchStartedEvent;
	public event Action<BuildingInstance> researchCollectedEvent;

	bool m_readyRaised;

	public bool IsBuilding() { return m_researchTank != null; }
	/// <summary>
	/// Polls the remaining time, so this call can also raise the ready event.
	/// </summary>
	public bool IsReadyToCollect() { return IsBuilding() && GetResearchTimeRemaining() <= 0f; }

	// Raises readyToCollectEvent once, when the remaining time first reaches 0.
	public float GetResearchTimeRemaining()
	{
		if (!IsBuilding())
		{
			return 0f;
		}
		// StartResearch(tank, 60) at server time 1000 ends at 1060; at 1030 this gives 30, and
		// after 1060 it goes negative.
		float remaining = m_researchEndTime - ServerTime.GetCurrentTimeInSeconds();
		if (remaining <= 0f && !m_readyRaised)
		{
			m_readyRaised = true;
			Raise(readyToCollectEvent);
		}
		return remaining;
	}

	public TankDefinition GetCurrentResearchTankDef() { return m_researchTank; }

	public void StartResearch(TankDefinition tank, int seconds)
	{
		m_researchTank = tank;
		m_researchEndTime = ServerTime.GetCurrentTimeInSeconds() + seconds;
		m_readyRaised = false;
		Raise(researchStartedEvent);
	}

	public void FinishResearch()
	{
		m_researchEndTime = ServerTime.GetCurrentTimeInSeconds();
		// Called so the ready event is raised now rather than on the next poll.
		GetResearchTimeRemaining();
	}

	public void CollectResearch()
	{
		m_researchTank = null;
		m_readyRaised = false;
		Raise(researchCollectedEvent);
	}
}
