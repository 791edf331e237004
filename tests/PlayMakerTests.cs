/*
 * Drives PlayMaker actions inside a real PlayMakerFSM. Enter attaches the machine to a given or
 * new object and enters a state holding the action. Frames then run through TestScene, and
 * fsm.Events records what the action sent. The timer assertions show each frame taking 0.1 seconds
 * off the timer.
 */
using System.Linq;
using HutongGames.PlayMaker;
using LANDANIX.Tanks.PlayMaker;
using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

public class PlayMakerTests
{
    static Fsm Enter(FsmStateAction action, GameObject owner = null)
    {
        Fsm fsm = (owner ?? TestScene.Make("Fsm")).AddComponent<PlayMakerFSM>().Fsm;
        fsm.EnterState(action);
        return fsm;
    }

    [Fact]
    public void TimerFiresOnceAtZeroClampsAndFinishes()
    {
        TestScene.Reset();
        FsmEvent hit = new FsmEvent("HIT");
        DecrementTimer timer = new DecrementTimer { m_timer = 0.25f, m_timerHitZeroEvent = hit };
        Fsm fsm = Enter(timer);
        // After two frames 0.05 seconds remain, so nothing fires yet.
        TestScene.Run(2);
        Assert.Empty(fsm.Events);
        // The timer reaches zero during these frames. It fires only once and stops at 0 rather
        // than going negative.
        TestScene.Run(3);
        Assert.Equal(new[] { hit }, fsm.Events);
        Assert.Equal(0f, timer.m_timer.Value);
        Assert.True(timer.Finished);
    }

    [Fact]
    public void TimerWithNegativeTimeFiresOnceAndKeepsCounting()
    {
        TestScene.Reset();
        DecrementTimer timer = new DecrementTimer { m_timer = 0.15f, m_allowNegativeTime = true };
        Fsm fsm = Enter(timer);
        TestScene.Run(3);
        Assert.Single(fsm.Events);
        // 0.15 minus three frames of 0.1 gives -0.15, so the timer keeps counting after its single
        // event.
        Assert.Equal(-0.15f, timer.m_timer.Value, 4);
    }

    [Fact]
    public void TimerAtZeroFiresOnEnterOnlyWithTheCheck()
    {
        TestScene.Reset();
        DecrementTimer timer = new DecrementTimer { m_timer = 0f };
        // A zero timer fires as soon as the state is entered, without any frame.
        Assert.Single(Enter(timer).Events);
        Assert.True(timer.Finished);
        // With the entry check off, a timer already at zero sends nothing even after two frames.
        Fsm fsm = Enter(new DecrementTimer { m_timer = 0f, m_checkTimeOnEnter = false });
        TestScene.Run(2);
        Assert.Empty(fsm.Events);
    }

    [Fact]
    public void FindsNamedObjectUnderRootOnlyWhenEnabled()
    {
        TestScene.Reset();
        GameObject root = TestScene.Make("Root");
        GameObject body = TestScene.Make("Body", root.transform);
        GameObject turret = TestScene.Make("Turret", body.transform);
        // Only Body is inactive, so Turret's own active flag stays set while it is hidden in the
        // hierarchy.
        body.SetActive(false);
        FindGameObjectUnderRoot find = new FindGameObjectUnderRoot { m_variable = root, m_root = root, m_targetObjectName = "Turret" };
        Fsm fsm = Enter(find);
        // Turret is found although its parent is inactive, so the enabled check looks at the
        // object's own flag.
        Assert.Same(turret, find.m_variable.Value);

        turret.SetActive(false);
        find.m_variable.Value = root;
        fsm.EnterState(find);
        // A disabled target is skipped and the variable keeps its previous value.
        Assert.Same(root, find.m_variable.Value);
        find.m_mustBeEnabled.Value = false;
        fsm.EnterState(find);
        Assert.Same(turret, find.m_variable.Value);
        find.m_targetObjectName = "Gun";
        fsm.EnterState(find);
        // An unknown name also leaves the variable unchanged.
        Assert.Same(turret, find.m_variable.Value);
    }

    [Theory]
    [InlineData(true, "UPGRADE(Clone) Scaffold Crane")]
    [InlineData(false, "ROAD_UPGRADE(Clone) Barrier")]
    public void UpgradeWidgetMovesItsChildrenUnderTheViewOnce(bool isBuilding, string names)
    {
        TestScene.Reset();
        GameObject building = TestScene.Make("Building");
        Transform view = TestScene.Make("VIEW_Upgrading", TestScene.Make("Views", building.transform).transform).transform;
        CreateUpgradeWidgetAction create = new CreateUpgradeWidgetAction { m_isBuilding = isBuilding };
        // The state is entered twice, yet the view must list each child once.
        Enter(create, building).EnterState(create);
        // m_isBuilding picks between the two widgets. The created clone sits under the view next
        // to the children moved out of it.
        Assert.Equal(names, string.Join(" ", view.Cast<Transform>().Select(t => t.name)));
    }
}
