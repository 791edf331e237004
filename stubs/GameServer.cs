// Stand-in for the game server's side of the player requests: not rebuilt. Submit applies at
// once what the server's answer would, then calls back.
using System;

public class LinkGoogleAccountLogic
{
    readonly string m_accountName;

    public LinkGoogleAccountLogic(string accountName) => m_accountName = accountName;

    public void Submit(Action callback)
    {
        PlayerData.m_googleAccountName = m_accountName;
        callback?.Invoke();
    }
}

public class CollectSubscriptionLogic
{
    bool m_finished;

    public bool IsFinished() => m_finished;

    // The gems are granted and the next collect opens a day later.
    public void Submit(Action callback)
    {
        SubscriptionData data = PlayerData.GetSubscriptionData();
        PlayerData.m_gems += data.m_gems;
        data.m_collectTime = ServerTime.GetCurrentTimeInSeconds() + 24 * 60 * 60;
        m_finished = true;
        callback?.Invoke();
    }
}

public class CollectVehicleResearchLogic
{
    readonly ResearchLabInstance m_lab;

    public CollectVehicleResearchLogic(ResearchLabInstance lab) => m_lab = lab;

    // The researched tank goes up a level in the player's inventory and the lab is emptied.
    public void Submit(Action callback = null)
    {
        TankDefinition researched = m_lab.GetCurrentResearchTankDef();
        foreach (TankDefinition tank in PlayerData.GetTankInventory().m_definitions)
        {
            if (tank.m_type == researched.m_type) tank.m_level++;
        }
        m_lab.CollectResearch();
        callback?.Invoke();
    }
}
