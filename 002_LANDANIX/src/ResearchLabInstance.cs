using System;

// The tank being researched is ready at m_researchEndTime, in server time.
public class ResearchLabInstance : BuildingInstance
{
	public TankDefinition m_researchTank;
	public long m_researchEndTime;

	public event Action<BuildingInstance> readyToCollectEvent;
	public event Action<BuildingInstance> researchStartedEvent;
	public event Action<BuildingInstance> researchCollectedEvent;

	public bool IsBuilding() { return m_researchTank != null; }
	public bool IsReadyToCollect() { return IsBuilding() && GetResearchTimeRemaining() <= 0f; }
	public float GetResearchTimeRemaining() { return IsBuilding() ? m_researchEndTime - ServerTime.GetCurrentTimeInSeconds() : 0f; }
	public TankDefinition GetCurrentResearchTankDef() { return m_researchTank; }

	public void StartResearch(TankDefinition tank, int seconds)
	{
		m_researchTank = tank;
		m_researchEndTime = ServerTime.GetCurrentTimeInSeconds() + seconds;
		Raise(researchStartedEvent);
	}

	public void FinishResearch()
	{
		m_researchEndTime = ServerTime.GetCurrentTimeInSeconds();
		Raise(readyToCollectEvent);
	}

	public void CollectResearch()
	{
		m_researchTank = null;
		Raise(researchCollectedEvent);
	}
}
