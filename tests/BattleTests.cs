/*
 * Drives battle behaviour frame by frame in a shared test scene and checks the outcome.
 * TestScene.Reset clears the scene, the helpers build box-collider targets on a layer and a
 * missile with fixed stats, and TestScene.Run advances a given number of steps, so every asserted
 * position, scale and health value follows from elapsed time. The tests cover arc and dropped
 * flights, splash damage and its filters, pooling, trigger handling, interception with replay
 * recording, the stop-and-engage timing, the battle markers and the powerup popup. Each test
 * resets first because singletons reached through Instance() carry state between tests.
 */
using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

public class BattleTests
{
    // The unit's warning icon.
    class WarningIcon : MonoBehaviour
    {
        public bool m_shown;
        void OnShowWarningIcon() { m_shown = true; }
        void OnHideWarningIcon() { m_shown = false; }
    }

    /// <summary>
    /// The layer decides the side: targets default to Defender, and one on Attacker is skipped by a
    /// team-0 missile. The box collider gives triggers and splash something to hit. The asserts
    /// show health starting at 100.
    /// </summary>
    static Health Target(string name, Vector3 pos, string layer = "Defender")
    {
        GameObject go = TestScene.Make(name, null, typeof(BoxCollider), typeof(Health), typeof(BattleTarget));
        go.layer = LayerMask.NameToLayer(layer);
        go.transform.position = pos;
        return go.GetComponent<Health>();
    }

    /// <summary>
    /// Every missile flies at speed 10 and deals 40 scaled by 1.5, so a direct hit removes 60
    /// health and the splash reaches 5 units.
    /// </summary>
    static Missile Fire(Vector3 from, Vector3 target, int team = 0)
    {
        Missile m = TestScene.Make("Missile", null, typeof(Missile)).GetComponent<Missile>();
        m.transform.position = from;
        m.speed = 10;
        m.SetDamageStats(new AmmoDefinition { m_damage = 40, m_splashRadius = 5 }, 1.5f);
        m.SetTeam(team);
        m.SetTarget(target);
        return m;
    }

    /// <summary>
    /// Compares by distance with a tolerance of 1e-3, which absorbs float drift in stepped motion.
    /// </summary>
    static void Near(Vector3 want, Vector3 got)
    {
        Assert.True((want - got).magnitude < 1e-3f);
    }

    [Fact]
    public void MissileInArcGrowsLandsAndDamagesWithSplash()
    {
        TestScene.Reset();
        Health tank = Target("Tank", new Vector3(12, 0, 16));
        Health near = Target("Near", new Vector3(12, 0, 19));
        Health shielded = Target("Shielded", new Vector3(10, 0, 16));
        Health friend = Target("Friend", new Vector3(12, 0, 17), "Attacker");
        Missile m = Fire(Vector3.zero, tank.transform.position);
        // Shielded stands 2 units from the tank, well inside the splash radius, so only this
        // filter keeps its health at 100.
        m.m_canDamageTargetFunc = t => t.name != "Shielded";
        // Launches with an upward speed of 10 against a gravity of -10 while it heads for a tank
        // 20 units away.
        m.FireInArc(10, -10);

        // 50 steps of 0.02 give one second. At speed 10 the missile covers 10 of the 20 units,
        // which puts it halfway at (6, _, 8). A height of 4.9 rather than the exact 5 matches
        // lowering the vertical speed before each move: 0.02 × Σ(10 − 0.2n) for n = 1..50 = 4.9.
        TestScene.Run(50, 0.02f);
        Near(new Vector3(6, 4.9f, 8), m.transform.position);
        // The missile's scale grows while it is airborne.
        Assert.InRange(m.transform.localScale.x, 1.097f, 1.099f);

        TestScene.Run(11);
        Assert.True(m == null);
        // The direct hit takes 60: 100 − 60 = 40. Near is 3 units from the impact and loses 24,
        // which matches a linear falloff of 60 × (1 − 3/5).
        Assert.Equal(40, tank.m_health);
        Assert.Equal(76, near.m_health, 3);
        Assert.Equal(100, shielded.m_health);
        // Friend is only 1 unit from the impact but sits on the Attacker layer, the firing side,
        // so it takes nothing.
        Assert.Equal(100, friend.m_health);
        Near(tank.transform.position, GameObject.Find("Explosion(Clone)").transform.position);
    }

    [Fact]
    public void DroppedPooledMissileIsPooledAndExplodesAtAirTargetHeight()
    {
        TestScene.Reset();
        Health heli = Target("Heli", new Vector3(0, 2, 0));
        // A collider 5 tall centred at y 2 reaches up to 4.5, so a missile dropped from y 5 meets
        // the helicopter before the ground.
        heli.GetComponent<BoxCollider>().size = new Vector3(1, 5, 1);
        Health tank = Target("Tank", Vector3.zero);
        Missile m = Fire(new Vector3(0, 5, 0), Vector3.zero);
        // Replacing the stats removes the splash radius, so the tank on the ground directly below
        // is untouched.
        m.SetDamageStats(new AmmoDefinition { m_damage = 40 }, 1.5f);
        m.gameObject.AddComponent<PooledGameObject>();
        m.Drop(-10, Vector3.zero);
        TestScene.Run(60);
        // Having a PooledGameObject component means the missile is deactivated and returned to the
        // pool, not destroyed.
        Assert.False(m == null || m.gameObject.activeSelf);
        Assert.Contains(m.gameObject, GameObjectPoolController.Instance().m_pool);
        Assert.Equal(40, heli.m_health);
        Assert.Equal(100, tank.m_health);
        // The explosion happens at the air target's height, not at the ground point the missile
        // was dropped towards.
        Near(new Vector3(0, 2, 0), GameObject.Find("Explosion(Clone)").transform.position);
    }

    [Fact]
    public void TriggerOffTheMaskIsIgnoredAndHitExplodesOnce()
    {
        TestScene.Reset();
        Health tank = Target("Tank", new Vector3(0, 1, 10));
        Health friend = Target("Friend", new Vector3(0, 1, 5), "Attacker");
        Missile m = Fire(new Vector3(0, 1, 0), tank.transform.position);
        // A flat shot with no rise and no gravity.
        m.FireInArc(0, 0);
        // After 0.48 s at speed 10 the missile is near z 4.8, right beside the friend at z 5.
        TestScene.Run(24, 0.02f);
        // A collider on the Attacker layer is outside the hit mask, so this trigger is ignored.
        m.SendMessage("OnTriggerEnter", friend.GetComponent<Collider>());
        TestScene.Run(22, 0.02f);
        // After 22 more steps (about z 9.2) the missile is still flying, because no valid trigger
        // has fired yet.
        Assert.True(m.gameObject.activeSelf);

        // Two triggers in the same frame must produce only one explosion and only one round of
        // damage.
        m.SendMessage("OnTriggerEnter", tank.GetComponent<Collider>());
        m.SendMessage("OnTriggerEnter", tank.GetComponent<Collider>());
        // The explosion sits at z 9.5, the near face of the tank's unit box collider centred at z
        // 10, not at the tank's centre.
        Near(new Vector3(0, 1, 9.5f), GameObject.Find("Explosion(Clone)").transform.position);
        // The damage is deferred: health is unchanged until the following frames run.
        Assert.Equal(100, tank.m_health);
        TestScene.Run(2);
        Assert.True(m == null);
        // The damage is applied once: 100 − 60 = 40, not 100 − 120.
        Assert.Equal(40, tank.m_health);

        // Fired flat from inside a target, it explodes without a trigger.
        Missile inside = Fire(tank.transform.position, new Vector3(0, 1, 20));
        // This missile starts inside the tank's collider and explodes within two frames without
        // any trigger.
        inside.FireInArc(0, 0);
        TestScene.Run(2);
        Assert.True(inside == null);
        // 40 − 60 would be −20, and the assert shows health stopping at 0.
        Assert.Equal(0, tank.m_health);
    }

    [Fact]
    public void InterceptedMissileIsRecordedAndDealsNoDamage()
    {
        TestScene.Reset();
        // Recording is set up and switched on before the battle starts, so the intercept can be
        // written to the stream.
        ReplayManager.Instance().m_recordStream = new RecordStream();
        ReplayManager.Instance().Mode = ReplayManager.eMode.RECORD;
        BattleController.Instance().StartBattle();
        Health tank = Target("Tank", new Vector3(0, 0, 2));
        Missile m = Fire(new Vector3(0, 0.5f, 0), tank.transform.position);
        m.FireInArc(0, -1);
        TestScene.Run(1);
        // The intercept arrives before the trigger, and the test later shows the trigger dealing
        // no damage.
        m.SendMessage("OnAerialIntercept");
        m.SendMessage("OnTriggerEnter", tank.GetComponent<Collider>());
        // Recording stops before counting. Both messages arrive in the same frame, so anything
        // they record shares a single timestamp.
        ReplayManager.Instance().Mode = ReplayManager.eMode.NONE;
        Assert.Equal(1, ReplayManager.Instance().m_recordStream.GetUniqueTimestamps());
        TestScene.Run(2);
        // An intercepted missile stays active for two more frames and is gone by the third.
        Assert.True(m.gameObject.activeSelf);
        TestScene.Run(1);
        Assert.True(m == null);
        Assert.Equal(100, tank.m_health);
        // An intercepted missile neither damages nor spawns an explosion.
        Assert.Null(GameObject.Find("Explosion(Clone)"));
    }

    [Fact]
    public void StopAndEngageTimesOutPausesWithTargetAndEnds()
    {
        TestScene.Reset();
        GameObject unit = TestScene.Make("Unit", null, typeof(PathFinder), typeof(BattleTargetChoice), typeof(StopAndEngageOnClick), typeof(WarningIcon));
        PathFinder path = unit.GetComponent<PathFinder>();
        WarningIcon icon = unit.GetComponent<WarningIcon>();
        // Holding the press for four 10-second steps halts the path and shows the warning icon.
        unit.SendMessage("OnPress", true);
        TestScene.Run(4, 10f);
        Assert.True(path.IsHalted() && icon.m_shown);
        // Releasing the press resumes the path and hides the icon straight away.
        unit.SendMessage("OnPress", false);
        Assert.False(path.IsHalted() || icon.m_shown);
        // With manual control disabled the press is ignored. The flag is cleared again right away
        // so the later steps are unaffected.
        Tweakables.Instance().m_disableManualUnitControl = true;
        unit.SendMessage("OnPress", true);
        Tweakables.Instance().m_disableManualUnitControl = false;
        Assert.False(path.IsHalted());

        // A second stop-and-engage after 0.75 s, followed by 0.25 s more, leaves the unit moving
        // with no icon.
        unit.SendMessage("OnStopAndEngage", 1f);
        TestScene.Run(3, 0.25f);
        unit.SendMessage("OnStopAndEngage", 1f);
        TestScene.Run(1, 0.25f);
        Assert.False(path.IsHalted() || icon.m_shown);

        // The wait pauses while there is a target and starts afresh when it is lost.
        unit.SendMessage("OnStopAndEngage", 1f);
        TestScene.Run(2, 0.25f);
        unit.GetComponent<BattleTargetChoice>().m_target = Target("Tank", Vector3.zero).GetComponent<BattleTarget>();
        TestScene.Run(8, 0.25f);
        Assert.False(icon.m_shown);
        // Only 0.75 s after the target is cleared, the unit is halted with the icon shown.
        unit.GetComponent<BattleTargetChoice>().m_target = null;
        TestScene.Run(3, 0.25f);
        Assert.True(path.IsHalted() && icon.m_shown);
        // An empty manual path resumes movement.
        unit.SendMessage("OnManualPath", new Vector3[0]);
        Assert.False(path.IsHalted());

        // Once the unit is destroyed in battle, a manual path no longer resumes it.
        // Stop-and-dont-engage leaves the icon hidden even after 2 s.
        unit.SendMessage("OnStopAndDontEngage", 1f);
        unit.SendMessage("OnDestroyInBattle");
        unit.SendMessage("OnManualPath", new Vector3[0]);
        TestScene.Run(8, 0.25f);
        Assert.True(path.IsHalted());
        Assert.False(icon.m_shown);
    }

    [Fact]
    public void MarkersHighlightHoldConfirmAndFollowPointer()
    {
        TestScene.Reset();
        FEScreenManager fe = TestScene.FrontEnd("Battle");
        // The UI camera gets orthographic size 1, and the main camera sits at the origin. The
        // marker positions below are in that UI space.
        fe.gameObject.AddComponent<Camera>().orthographicSize = 1;
        TestScene.Make("Main Camera", null, typeof(Camera)).tag = "MainCamera";
        ManualPathTargetUi ui = TestScene.Child(fe, "Battle", "Markers", typeof(ManualPathTargetUi)).GetComponent<ManualPathTargetUi>();
        fe.PushScreen("Battle");
        // The marker screen's first four children are, in order, the location, reticule, highlight
        // and airstrike markers.
        GameObject location = ui.transform.GetChild(0).gameObject, reticule = ui.transform.GetChild(1).gameObject;
        GameObject highlight = ui.transform.GetChild(2).gameObject, airstrike = ui.transform.GetChild(3).gameObject;
        Transform a = Target("A", new Vector3(1, 2, 9)).transform, b = Target("B", new Vector3(-1, 0, 9)).transform;

        // A target at depth 9 is expected at one fifth of its world x and y: (1, 2) gives (0.2,
        // 0.4). The hold prompt and path markers below follow the same scale.
        ui.HighlightTarget(a);
        TestScene.Run(1);
        Near(new Vector3(0.2f, 0.4f, 0), highlight.transform.position);
        ui.HighlightTarget(b);
        // Ten frames after switching targets, the highlight has settled on B at (−0.2, 0).
        TestScene.Run(10);
        Near(new Vector3(-0.2f, 0, 0), highlight.transform.position);
        // A null target hides the highlight within five frames.
        ui.HighlightTarget(null);
        TestScene.Run(5);
        Assert.False(highlight.activeSelf);

        int held = 0;
        // The hold prompt places the location marker at (0, −1), one fifth of (0, −5). The
        // marker's second child is the button that runs the callback.
        ui.ShowHoldPrompt(new Vector3(0, -5, 9), () => held++);
        Near(new Vector3(0, -1, 0), location.transform.position);
        GameObject button = location.transform.GetChild(1).gameObject;
        button.SendMessage("OnClick");
        Assert.Equal(1, held);

        // Confirming a path onto a target puts the reticule on that target. The reticule then
        // hides within six frames.
        ui.PathConfirmed(a, Vector3.zero, () => held += 10);
        Near(new Vector3(0.2f, 0.4f, 0), reticule.transform.position);
        TestScene.Run(6);
        Assert.False(reticule.activeSelf);
        // With no target, the location marker moves to (1, 0), one fifth of (5, 0), and stays up
        // while its button is held.
        ui.PathConfirmed(null, new Vector3(5, 0, 9), () => held += 10);
        button.SendMessage("OnPress", true);
        TestScene.Run(10);
        Assert.True(location.activeSelf && ui.IsHoldPositionButtonPressed());
        Near(new Vector3(1, 0, 0), location.transform.position);
        // Releasing and clicking hides the marker. The count of 11 shows the hold callback ran
        // once and exactly one of the two path callbacks ran once.
        button.SendMessage("OnPress", false);
        button.SendMessage("OnClick");
        TestScene.Run(1);
        Assert.False(location.activeSelf);
        Assert.Equal(11, held);

        // The expected positions match a 1024×768 screen with orthographic size 1: x = (768 − 512)
        // / 384 = 2/3 and y = (384 − 384) / 384 = 0. The marker keeps following the pointer on
        // later frames.
        Input.mousePosition = new Vector3(768, 384, 0);
        ui.ShowAirstrikeMarker();
        Near(new Vector3(2 / 3f, 0, 0), airstrike.transform.position);
        Input.mousePosition = new Vector3(256, 768, 0);
        TestScene.Run(1);
        Near(new Vector3(-2 / 3f, 1, 0), airstrike.transform.position);
        // The TriggerAirstrike animation event ends the marker's animation, and the marker hides
        // within ten frames.
        airstrike.SendMessage("OnAnimationEvent", "TriggerAirstrike");
        Assert.False(ui.IsAirstrikeMarkerAnimating());
        TestScene.Run(10);
        Assert.False(airstrike.activeSelf);

        ui.ShowAirstrikeMarker();
        // The enemy missile is on team 1 and ours on team 0. Both are set to clear the airstrike
        // marker.
        Missile enemy = Fire(Vector3.zero, Vector3.zero, 1), ours = Fire(Vector3.zero, Vector3.zero);
        enemy.clearAirstrikeMarker = ours.clearAirstrikeMarker = true;
        // Intercepting an enemy missile leaves the marker up. Only an intercepted missile from
        // team 0 clears it.
        enemy.SendMessage("OnAerialIntercept");
        Assert.True(airstrike.activeSelf);
        ours.SendMessage("OnAerialIntercept");
        Assert.False(airstrike.activeSelf);
    }

    [Fact]
    public void PowerupPopupShowsUsedIconForItsTime()
    {
        TestScene.Reset();
        GameObject popup = TestScene.Make("Popup");
        GameObject body = TestScene.Make("Body", popup.transform, typeof(UISprite), typeof(Animation));
        // The popup's body starts hidden and shows each used powerup for 1 second.
        popup.AddComponent<PowerupUsageWidget>().m_activeTime = 1;
        Assert.False(body.activeSelf);

        PlayerData.GetPowerupData().UsePowerup(new PowerupData.Powerup { m_powerupType = ePowerupType.ARMOUR });
        Assert.True(body.activeSelf);
        // A second use after 0.5 s swaps the icon to SPEED and restarts the timer. At 1.25 s
        // overall (0.75 s after the swap) the body is still shown, and at 1.0 s after the swap it
        // is hidden.
        TestScene.Run(2, 0.25f);
        PlayerData.GetPowerupData().UsePowerup(new PowerupData.Powerup { m_powerupType = ePowerupType.SPEED });
        Assert.Equal("Powerup_SPEED", body.GetComponent<UISprite>().spriteName);
        TestScene.Run(3, 0.25f);
        Assert.True(body.activeSelf);
        TestScene.Run(1, 0.25f);
        Assert.False(body.activeSelf);
    }
}
