/*
 * Checks how base buildings show their state, context menu and battle behaviour. Base pushes a
 * ViewBase screen whose children stand for the menu items, and Menu reads back the active ones in
 * a fixed order. Building builds a map object with one child per state under a GOStateMachine,
 * registers its definition under id "b", and initialises it off-drag, so State can report the
 * single active state child. Tests then change instance fields, send messages or advance the
 * server clock, and compare the state, the menu and unit health. The order inside Building
 * matters: the state and named children must exist before the map-object component is added and
 * initialised.
 */
using System;
using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

public class BuildingTests
{
    /// <summary>
    /// Names the state children that GOStateMachine switches between. State reports the first of
    /// these that is active.
    /// </summary>
    static readonly string[] States = "Neutral Damaged Upgrading NeedsReload Owned Armed Triggered Deactive Active Empty Ready Building Idle".Split(' ');
    /// <summary>
    /// Lists the context-menu entries in the order Menu joins them, so the expected strings follow
    /// this order and not the order in which items appear.
    /// </summary>
    static readonly string[] Items = "Info Finish Reposition Upgrade Powerup UpgradeUnits RepairMetal RepairOil".Split(' ');

    // The base screen, pushed, with its context menu and a transition out.
    static FEScreenManager Base(params string[] screens) => Base(null, screens);

    /// <summary>
    /// The setup callback receives the UI root before any screen is pushed, which lets a test add
    /// components to screens first. ViewBase is always added last and pushed.
    /// </summary>
    static FEScreenManager Base(Action<Transform> setup, params string[] screens)
    {
        TestScene.Reset();
        FEScreenManager fe = TestScene.FrontEnd(setup, [.. screens, "ViewBase"]);
        GameObject view = fe.FindScreen("ViewBase").gameObject;
        view.AddComponent<ViewBaseScreen>();
        // The half-second TransitionOut clip lets the base screen animate out when another screen
        // is pushed.
        view.AddComponent<Animation>()["TransitionOut"].length = 0.5f;
        view.AddComponent<FEScreenTransition>();
        foreach (string item in Items) TestScene.Child(fe, "ViewBase", item);
        fe.PushScreen("ViewBase");
        // One frame lets the push complete before a test starts clicking.
        TestScene.Run(1);
        return fe;
    }

    /// <summary>
    /// Returns an empty string when no menu item is active.
    /// </summary>
    static string Menu() => string.Join(" ", Array.FindAll(Items, i => FEScreenManager.Instance().FindScreen("ViewBase").transform.FindChild(i).gameObject.activeSelf));

    static string Click(GameObject go)
    {
        go.SendMessage("OnClick");
        return Menu();
    }

    /// <summary>
    /// Enabling the placer marks the building as being dragged. Building leaves it disabled.
    /// </summary>
    static void Drag(GameObject go, bool dragging) => go.GetComponent<DraggableBuildingPlacer>().enabled = dragging;

    /// <summary>
    /// Every test stores its definition under "b", the id that Building assigns to each instance,
    /// so changes made later to the returned object are seen by the building.
    /// </summary>
    static BuildingDefinition Def(BuildingDefinition def) => BuildingStore.Instance().m_definitions["b"] = def;

    // A building on the base map, not being dragged, initialised. Children are "Name" or "Parent/Name".
    static GameObject Building(BuildingInstance instance, Type mapObject, params string[] children)
    {
        instance.m_defID = "b";
        GameObject go = TestScene.Make("Building", null, typeof(GOStateMachine), typeof(DraggableBuildingPlacer), typeof(BattleTarget), typeof(BuildingMapObject));
        // Disables the placer right after creation, so the building starts in the not-dragged
        // state.
        Drag(go, false);
        go.GetComponent<GOStateMachine>().m_states = States;
        Array.ForEach(States, s => TestScene.Make(s, go.transform));
        foreach (string path in children)
        {
            string[] names = path.Split('/');
            // "Parent/Name" looks up its parent among the children already made, so a parent must
            // come earlier in the list than its own children.
            GameObject child = TestScene.Make(names[^1], names.Length > 1 ? go.transform.FindChild(names[0]) : go.transform);
            if (path.EndsWith("Label")) child.AddComponent<UILabel>();
            if (path == "HaltPanel") child.AddComponent<HaltForCollision>();
            // The action button forwards clicks as OnBuildingActionButton, which the lab tests
            // rely on.
            if (path == "ActionButton") child.AddComponent<UIButtonMessage>().functionName = "OnBuildingActionButton";
        }
        // The map object is added only after all children exist, so it can find them when Init
        // runs.
        go.AddComponent(mapObject);
        go.GetComponent<BuildingMapObject>().Init(instance, false);
        return go;
    }

    static GameObject Child(GameObject go, string name) => GameObjectUtils.FindChildGameObject(go.transform, name);

    static string State(GameObject go) => Array.Find(States, s => go.transform.FindChild(s).gameObject.activeSelf);

    static (BattleTarget.Type, BattleTarget.eArmorType) Target(GameObject go)
    {
        // Battle setup must run before reading the target type and armour, which is why this
        // helper calls InitForBattle itself.
        go.GetComponent<BuildingMapObject>().InitForBattle();
        return (go.GetComponent<BattleTarget>().m_type, go.GetComponent<BattleTarget>().m_armourType);
    }

    /// <summary>
    /// The unit is on the given layer at x along the right axis. Only units with AttackerUnit count
    /// as attackers for mines.
    /// </summary>
    static Health Unit(float x, string layer, bool attacker)
    {
        GameObject unit = TestScene.Make("Unit", null, typeof(BoxCollider), typeof(Health));
        if (attacker) unit.AddComponent<AttackerUnit>();
        unit.layer = LayerMask.NameToLayer(layer);
        unit.transform.position = Vector3.right * x;
        return unit.GetComponent<Health>();
    }

    [Fact]
    public void OwnMineShowsReloadAndTheMenuOfEachState()
    {
        Base();
        BuildingDefinition def = Def(new BuildingDefinition { m_upgradeID = "mine2", m_cost = { m_metal = 50, m_oil = 20 } });
        MineInstance mine = new MineInstance { m_damaged = true };
        // A damaged mine of the local player starts in NeedsReload and shows the reload button.
        GameObject go = Building(mine, typeof(MineMapObject), "UI");
        GameObject reload = Child(go, "Button");
        Assert.Equal("NeedsReload", State(go));
        Assert.True(reload.activeSelf);
        // The repair entry follows the cost: RepairMetal while the metal cost is 50, and RepairOil
        // once it is 0. The definition is shared, so the change shows on the next click.
        Assert.Equal("Info RepairMetal", Click(go));
        def.m_cost.m_metal = 0;
        Assert.Equal("Info RepairOil", Click(go));

        // The mine is repaired while being dragged, and the state still updates to Neutral with
        // the reload button hidden.
        Drag(go, true);
        mine.Repair();
        TestScene.Run(1);
        Assert.Equal("Neutral", State(go));
        Assert.False(reload.activeSelf);
        Drag(go, false);
        mine.StartUpgrade();
        Assert.Equal("Upgrading", State(go));
        // While upgrading, the menu offers only Info and Finish.
        Assert.Equal("Info Finish", Click(go));
        mine.FinishUpgrade();
        Assert.Equal("Owned", State(go));
        Assert.Equal("Info Reposition Upgrade", Click(go));
        // An empty upgrade id removes Upgrade from the menu of an owned building.
        def.m_upgradeID = string.Empty;
        Assert.Equal("Info Reposition", Click(go));
    }

    [Fact]
    public void EnemyMineExplodesAfterItsDelayDamagingByDistance()
    {
        TestScene.Reset();
        Def(new BuildingDefinition { m_secondsToDetonate = 2f, m_explosionRadius = 10f, m_damage = 100f });
        // A mine not owned by the local player starts Armed and counts in battle as a Mine target
        // with Scout armour.
        MineInstance mine = new MineInstance { m_isLocalPlayer = false };
        GameObject go = Building(mine, typeof(MineMapObject));
        Assert.Equal((BattleTarget.Type.Mine, BattleTarget.eArmorType.Scout), Target(go));
        Assert.Equal("Armed", State(go));
        Health near = Unit(4f, "Attacker", true), far = Unit(12f, "Attacker", true);
        Health notAttacker = Unit(2f, "Attacker", false), defender = Unit(2f, "Defender", true);

        // Detection switches to Triggered and starts the 2-second fuse. After 19 steps nothing has
        // been damaged, and after 21 the mine has gone off and shows Damaged.
        go.SendMessage("OnTankDetected", near.gameObject);
        Assert.Equal("Triggered", State(go));
        TestScene.Run(19);
        Assert.Equal(100f, near.m_health);
        TestScene.Run(2);
        Assert.Equal("Damaged", State(go));
        // Near, 4 units away inside radius 10, loses 60, which matches 100 × (1 − 4/10).
        Assert.Equal(40f, near.m_health, 3);
        // Each of the other three keeps all 100: far is outside the radius, one unit lacks
        // AttackerUnit, and the last is on the Defender layer.
        Assert.Equal(300f, far.m_health + notAttacker.m_health + defender.m_health);
    }

    [Fact]
    public void RoadblockHaltsEnemiesAndIsDeactiveWhileADefenderIsNear()
    {
        Base();
        Def(new BuildingDefinition { m_upgradeID = "rb2" });
        RoadblockInstance roadblock = new RoadblockInstance { m_isLocalPlayer = false };
        GameObject go = Building(roadblock, typeof(RoadblockMapObject), "HaltPanel");
        GameObject panel = Child(go, "HaltPanel");
        // The roadblock belongs to team 1. Tanks on team 0, team 1 and no team enter its halt
        // panel.
        go.AddComponent<TeamObject>().SetTeam(1);
        Assert.Equal((BattleTarget.Type.Blockade, BattleTarget.eArmorType.Roadblock), Target(go));
        Assert.Equal("Active", State(go));

        PathFinder[] units = new PathFinder[3];
        for (int i = 0; i < 3; i++)
        {
            units[i] = TestScene.Make("Tank", null, typeof(BoxCollider), typeof(PathFinder)).GetComponent<PathFinder>();
            if (i < 2) units[i].gameObject.AddComponent<TeamObject>().SetTeam(i);
            panel.SendMessage("OnTriggerEnter", units[i].GetComponent<Collider>());
        }
        // Only the team-0 tank, an enemy of the roadblock, is halted. A teammate or a tank without
        // a team passes.
        Assert.True(units[0].IsHalted());
        Assert.False(units[1].IsHalted() || units[2].IsHalted());
        // Leaving the panel releases the halted tank.
        panel.SendMessage("OnTriggerExit", units[0].GetComponent<Collider>());
        Assert.False(units[0].IsHalted());

        // A defender nearby switches the roadblock to Deactive, and its leaving switches it back
        // to Active.
        go.SendMessage("OnDefenderEntered", units[1].gameObject);
        Assert.Equal("Deactive", State(go));
        go.SendMessage("OnDefenderExited", units[1].gameObject);
        Assert.Equal("Active", State(go));
        Assert.Equal("Info Reposition Upgrade", Click(go));
    }

    [Fact]
    public void PowerupLabShowsPowerupAndTimerUntilItRunsOut()
    {
        FEScreenManager fe = Base("PowerupLab");
        Def(new BuildingDefinition());
        PowerupLabInstance lab = new PowerupLabInstance();
        GameObject go = Building(lab, typeof(PowerupLabMapObject), "AwardsContainer", "AwardsContainer/ARMOUR", "AwardsContainer/DAMAGE", "TimeLabel", "ActionButton");
        lab.m_powerup = new PowerupData.Powerup { m_powerupType = ePowerupType.DAMAGE };
        // The expiry is 3630 s ahead, so the label shows 1:00:30. The extra "1:00:29" allows for a
        // clock tick between setup and update.
        lab.m_expiryTime = ServerTime.GetCurrentTimeInSeconds() + 3630;
        TestScene.Run(1);
        Assert.Equal("Active", State(go));
        Assert.True(Child(go, "DAMAGE").activeSelf && !Child(go, "ARMOUR").activeSelf);
        Assert.Contains(Child(go, "TimeLabel").GetComponent<UILabel>().text, new[] { "1:00:30", "1:00:29" });
        // Moving the expiry 3700 s back puts it 70 s in the past, so the lab shows Empty.
        lab.m_expiryTime -= 3700;
        TestScene.Run(1);
        Assert.Equal("Empty", State(go));

        Assert.Equal("Info Reposition Powerup", Click(go));
        // The action button of a powerup lab opens the PowerupLab screen.
        Child(go, "ActionButton").SendMessage("OnClick");
        Assert.Equal("PowerupLab", fe.GetCurrentScreen().name);
    }

    [Fact]
    public void ResearchLabOpensTheLabAndResearchesAndCollectsTanks()
    {
        // The setup callback gives the UnitUnlock screen its state machine, data dictionary and
        // screen component before it is pushed. The MessageDialog is made an overlay so it can
        // open over the base.
        FEScreenManager fe = Base(ui => Array.ForEach(new[] { typeof(GOStateMachine), typeof(UIDataDictionary), typeof(UnitUnlockScreen) }, t => ui.FindChild("UnitUnlock").gameObject.AddComponent(t)), "UnitUnlock", "ResearchLab", "MessageDialog");
        GameObject unlock = fe.FindScreen("UnitUnlock").gameObject;
        fe.FindScreen("MessageDialog").gameObject.AddComponent<MessageDialog>().GetComponent<FEScreen>().m_isOverlay = true;
        UILabel message = TestScene.Child(fe, "MessageDialog", "MessageLabel", typeof(UILabel)).GetComponent<UILabel>();
        fe.FindScreen("ResearchLab").gameObject.AddComponent<ResearchLabScreen>().gameObject.AddComponent<GOStateMachine>();
        GameObject select = TestScene.Child(fe, "ResearchLab", "SelectUnit");
        GameObject research = TestScene.Child(fe, "ResearchLab", "Research");
        Def(new BuildingDefinition { m_upgradeID = "lab2" });
        PlayerData.m_tankInventory = new TankInventory();
        // Adds one definition per tank type in enum order, all with ID "Tank01" and the type name
        // as nice name. Index 5 turns out to be AntiAir, as a later assert shows.
        foreach (eTankType type in Enum.GetValues(typeof(eTankType))) PlayerData.m_tankInventory.m_definitions.Add(new TankDefinition { ID = "Tank01", m_niceName = type.ToString(), m_type = type });
        // Caps AntiAir at level 2, the level that collecting the research sets.
        TankStore.Instance().m_maxLevels[eTankType.AntiAir] = 2;
        ResearchLabInstance lab = new ResearchLabInstance();
        GameObject go = Building(lab, typeof(ResearchLabMapObject), "BuildingTimeLabel", "ActionButton");
        // With nothing being researched, the action button opens the lab on its SelectUnit panel.
        Child(go, "ActionButton").SendMessage("OnClick");
        Assert.Equal("ResearchLab", fe.GetCurrentScreen().name);
        Assert.True(select.activeSelf && !research.activeSelf);
        fe.PopScreen("ResearchLab");

        // A 90-second research shows Building and a 1:30 label, with 1:29 allowed for a clock
        // tick.
        lab.StartResearch(PlayerData.m_tankInventory.m_definitions[5], 90);
        TestScene.Run(1);
        Assert.Equal("Building", State(go));
        Assert.Contains(Child(go, "BuildingTimeLabel").GetComponent<UILabel>().text, new[] { "1:30", "1:29" });
        Assert.Equal("Info Finish Reposition UpgradeUnits", Click(go));
        // Advancing the server clock offset by 90 s completes the research on the next frame.
        ServerTime.m_offset += 90;
        TestScene.Run(1);
        Assert.Equal("Ready", State(go));
        // Clicking a Ready lab collects the unit instead of opening the menu: it opens UnitUnlock
        // named after the unit, raises the unit to level 2 and returns to Idle with an empty menu.
        go.SendMessage("OnClick");
        Assert.Equal("UnitUnlock", fe.GetCurrentScreen().name);
        Assert.Equal("AntiAir", unlock.GetComponent<UIDataDictionary>().Get("unit_name", null));
        Assert.Equal(2, PlayerData.m_tankInventory.m_definitions[5].m_level);
        Assert.Equal("Idle", State(go));
        Assert.Equal("", Menu());
        // After collection, the action button shows the no-research message in the dialog.
        Child(go, "ActionButton").SendMessage("OnClick");
        Assert.Equal("TEXT_No_Research_Available", message.text);
    }

    [Fact]
    public void PoiGetsCollisionAndModelAndModelViewReplacesItsModel()
    {
        TestScene.Reset();
        TestScene.Make("Camera", null, typeof(BaseMapCamera)).GetComponent<BaseMapCamera>().m_zoom = 1f;
        GameObject poi = TestScene.Make("Poi", null, typeof(GOStateMachine));
        poi.GetComponent<GOStateMachine>().m_states = new[] { "Active", "Damaged" };
        GameObject placeholder = TestScene.Make("Active", poi.transform);
        // The map object creates a Collision child on the ScalableCollision layer that forwards
        // events to the POI. After a frame at zoom 1 its scale is 1.6.
        poi.AddComponent<PoiMapObject>();
        Transform collision = poi.transform.FindChild("Collision");
        Assert.Equal(LayerMask.NameToLayer("ScalableCollision"), collision.gameObject.layer);
        Assert.Same(poi, collision.GetComponent<UIForwardEvents>().target);
        TestScene.Run(1);
        Assert.Equal(1.6f, collision.localScale.x, 3);

        // Init with a type destroys the placeholder "Active" child and puts a model named Active
        // in its place, wired to send animation events to the POI.
        poi.GetComponent<PoiMapObject>().Init(new MapPOI { m_type = MapPOI.eType.AIRPORT });
        TestScene.Run(1);
        Transform active = poi.transform.FindChild("Active");
        Assert.True(placeholder == null && active.gameObject.activeSelf && collision.gameObject.activeSelf);
        Assert.Same(poi, active.GetComponent<AnimationEventSender>().m_root);
        // Destruction in battle swaps the active model for the Damaged state.
        poi.SendMessage("OnDestroyInBattle");
        Assert.True(poi.transform.FindChild("Damaged").gameObject.activeSelf && !active.gameObject.activeSelf);

        GameObject view = TestScene.Make("View");
        view.layer = 5;
        POIModelView modelView = view.AddComponent<POIModelView>();
        // A second Init replaces the first model, so only the factory remains. The view's layer,
        // 5, is applied to the model's descendants too.
        modelView.Init(MapPOI.eType.HARBOUR);
        modelView.Init(MapPOI.eType.FACTORY);
        TestScene.Run(1);
        Assert.Equal("Factory(Clone)", view.transform.GetChild(0).name);
        Assert.Equal(1, view.transform.childCount);
        Assert.Equal(5, view.transform.GetChild(0).GetChild(1).gameObject.layer);
    }

    [Fact]
    public void CountersShowTanksAndBuildingsOfTheBaseLevelMaximum()
    {
        TestScene.Reset();
        // The label shows the total of all counts: 2 + 3 = 5.
        PlayerData.m_tankInventory = new TankInventory { m_counts = { 2, 3 } };
        UILabel tanks = TestScene.Make("Tanks", null, typeof(UILabel), typeof(NumTanksLabel)).GetComponent<UILabel>();
        TestScene.Run(1);
        Assert.Equal("5", tanks.text);

        BuildingStore.Instance().m_definitions["oil"] = new BuildingDefinition { m_type = eBuildingType.RESOURCE, m_resourceType = eResourceType.OIL };
        // At base level 2 the asserted maximum is 3, the entry at index 1 of {1, 3, 5}, i.e. base
        // level minus one.
        BuildingDefinition metalMine = Def(new BuildingDefinition { m_type = eBuildingType.RESOURCE, m_resourceType = eResourceType.METAL, m_maxAtBaseLevel = new[] { 1, 3, 5 } });
        PlayerData.m_baseData = new BaseData { m_baseLevel = 2 };
        // Both "b" buildings count, including the one being upgraded. The oil building has another
        // definition and is left out, which gives 2/3.
        PlayerData.m_buildingInventory = new BuildingInventory { m_buildings = { new() { m_defID = "b" }, new() { m_defID = "b", m_upgrading = true }, new() { m_defID = "oil" } } };
        // The label class is looked up by name in the game assembly and set up through an Init
        // message.
        GameObject label = TestScene.Make("Available", null, typeof(UILabel), typeof(PlayerData).Assembly.GetType("NumBuildingsAvailableLabel"));
        label.SendMessage("Init", metalMine);
        Assert.Equal("2/3", label.GetComponent<UILabel>().text);
    }
}
