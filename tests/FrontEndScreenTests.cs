/*
 * Checks front-end widgets and screens built into the shared test scene. Each test resets the
 * scene, creates the GameObjects and components a screen expects, then drives it with messages,
 * simulated input and TestScene.Run steps before asserting label text, active states and the
 * screen stack. The tests cover the leaderboard ticker's timing, the tutorial overlay's closing
 * rules and input pass-through, the unit stats bars and model, and the unit unlock sequence.
 */
using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

public class FrontEndScreenTests
{
    static GameObject Find(Component root, string name)
    {
        return GameObjectUtils.FindChildGameObject(root.transform, name);
    }

    static GameObject Label(string name, Transform parent)
    {
        return TestScene.Make(name, parent, typeof(UILabel));
    }

    [Fact]
    public void LeaderboardTickerShowsCachedRanksInTurn()
    {
        TestScene.Reset();
        // Only "a" and "c" have cached ranks and names. The rank is zero-based, so 0 shows as
        // "1st" and 11 as "12th". "b" and "d" have neither and never appear.
        PlayerData.m_regionData.m_leaderboardIDs = new[] { "a", "b", "c", "d" };
        PlayerData.m_regionData.m_leaderboardNames = new[] { "Local", "", "National", "" };
        PlayerLeaderboardCache.Instance().m_ranks = new() { { "a", 0 }, { "c", 11 } };
        GameObject go = TestScene.Make("Leaderboard", null, typeof(Animation));
        GameObject label = Label("MessageLabel", go.transform);
        // The class is internal: the scene adds it by name.
        go.AddComponent(typeof(PlayerData).Assembly.GetType("LeaderboardUpdateWidget"));
        // With no medals for 6 s, and then during a tutorial lesson for another 6 s, the ticker
        // stays hidden.
        PlayerData.m_medals = 0;
        TestScene.Run(6, 1f);
        PlayerData.m_medals = 10;
        TutorialController.Instance().m_inLesson = true;
        TestScene.Run(6, 1f);
        TutorialController.Instance().m_inLesson = false;
        Assert.False(label.activeSelf);
        // One second after the lesson ends, the first entry shows.
        TestScene.Run(1, 1f);
        Assert.True(label.activeSelf);
        Assert.Equal("1st - Local", label.GetComponent<UILabel>().text);
        // Each entry is shown for a while and then hidden for a gap of over 25 s before the next
        // one, which skips "b".
        TestScene.Run(7, 1f);
        Assert.False(label.activeSelf);
        TestScene.Run(25, 1f);
        Assert.False(label.activeSelf);
        TestScene.Run(1, 1f);
        Assert.Equal("12th - National", label.GetComponent<UILabel>().text);
    }

    static bool Open()
    {
        // Reports whether the tutorial overlay screen is on the stack.
        return FEScreenManager.Instance().IsScreenOnStack("TutorialOverlay");
    }

    static void Tap()
    {
        // Presses the primary mouse button and runs four frames so the overlay can react.
        Input.PressMouseButton(0);
        TestScene.Run(4);
    }

    [Fact]
    public void TutorialMessagesCloseOnTapAfterTheirTimeByThemselvesOrWhenAsked()
    {
        TestScene.Reset();
        FEScreenManager fe = TestScene.FrontEnd("Map", "TutorialOverlay");
        FEScreen overlay = fe.FindScreen("TutorialOverlay");
        FEScreen map = fe.FindScreen("Map");
        foreach (string child in new[] { "TopLeft", "TopRight", "BottomLeft", "BottomRight", "Button", "TutorialArrow" })
        {
            Label(child, overlay.transform);
        }
        // Both screens share one UI camera for anchoring. The map is given one external input
        // receiver, which the overlay later copies.
        overlay.GetComponent<UIAnchor>().uiCamera = map.GetComponent<UIAnchor>().uiCamera = TestScene.Make("UI", null, typeof(Camera)).GetComponent<Camera>();
        map.m_externalInputReceivers = new[] { new FEScreen.ExternalInputReceiver() };
        overlay.gameObject.AddComponent<TutorialMessageScreen>();
        fe.PushScreen("Map");
        Camera mapCamera = TestScene.Make("MapCamera", null, typeof(Camera), typeof(BaseMapCamera)).GetComponent<Camera>();
        mapCamera.transform.position = new Vector3(100f, 0f, -10f);
        Transform target = TestScene.Make("Mine").transform;
        target.position = new Vector3(100f, 2.5f, 0f);

        // The arrow points at a map object on the map. The two times are 1 s and 0 s, and the
        // final false means no pass-through to the map.
        TutorialMessageScreen.Show("Hi", 1f, 0f, TutorialMessage.eAlign.BottomLeft, new TutorialArrow(target, TutorialArrow.eType.MAP), false);
        Assert.Equal("Hi", Find(overlay, "BottomLeft").GetComponent<UILabel>().text);
        Assert.True(Find(overlay, "BottomLeft").activeSelf && Find(overlay, "Button").activeSelf && Find(overlay, "TutorialArrow").activeSelf);
        // Seen by the map camera at x 100, the target lands at x 0 with its height kept, so the
        // arrow is placed at (0, 2.5, 0).
        Assert.Equal(new Vector3(0f, 2.5f, 0f), Find(overlay, "TutorialArrow").transform.position);
        // An early tap does not close the message. After eight more frames the button hides and
        // input on the target passes through to the map camera.
        Tap();
        Assert.True(Open());
        TestScene.Run(8);
        Assert.False(Find(overlay, "Button").activeSelf);
        Assert.Equal(target, overlay.m_externalInputReceivers[0].m_roots[0]);
        Assert.Equal(mapCamera, overlay.m_externalInputReceivers[0].m_camera);
        // A tap after that closes the overlay and deactivates it.
        Tap();
        Assert.False(Open() || overlay.gameObject.activeSelf);

        // Passing true copies the map's receivers and adds the map itself, with its camera, as a
        // second receiver. The message closes on its own between 8 and 12 frames.
        TutorialMessageScreen.Show("Go", 0f, 1f, TutorialMessage.eAlign.TopRight, null, true);
        Assert.Equal(map.m_externalInputReceivers[0], overlay.m_externalInputReceivers[0]);
        Assert.Equal(map.transform, overlay.m_externalInputReceivers[1].m_roots[0]);
        Assert.Equal(map.GetCamera(), overlay.m_externalInputReceivers[1].m_camera);
        TestScene.Run(8);
        Assert.True(Open());
        TestScene.Run(4);
        Assert.False(Open());

        // The Map argument keeps this message up against both Escape and a tap.
        TutorialMessageScreen.Show("Stay", 0f, 0f, TutorialMessage.eAlign.TopLeft, null, false, "Map");
        Input.PressKey(KeyCode.Escape);
        Tap();
        // A close requested while a state switch is in progress is held back. The overlay closes
        // only once the switch has ended.
        GameStateController.Instance().m_stateSwitchInProgress = true;
        overlay.GetComponent<TutorialMessageScreen>().CloseScreen();
        TestScene.Run(3);
        GameStateController.Instance().m_stateSwitchInProgress = false;
        Assert.True(Open());
        TestScene.Run(3);
        Assert.False(Open());
    }

    [Fact]
    public void UnitStatsShowTheUnitTypesBarsAndOneModel()
    {
        TestScene.Reset();
        GameObject screen = TestScene.Make("UnitStats");
        screen.SetActive(false);
        Transform vehicles = TestScene.Make("Vehicles", screen.transform).transform;
        Label("TankDetailsLabel", screen.transform);
        UnitStatsScreen stats = screen.AddComponent<UnitStatsScreen>();
        stats.titleLabel = screen.AddComponent<UILabel>();
        stats.tankIconSprite = screen.AddComponent<UISprite>();
        // Bar i is bound to the i-th UiStatType value. Each bar has a name label and a slider for
        // the new amount.
        stats.m_statBars = new UnitStatsScreen.StatBar[5];
        for (int i = 0; i < 5; i++)
        {
            GameObject bar = TestScene.Make("Bar", screen.transform);
            Label("CODE_PropertyName", bar.transform);
            TestScene.Make("NewAmount", bar.transform, typeof(UISlider));
            stats.m_statBars[i] = new UnitStatsScreen.StatBar { m_gameObject = bar, m_stats = new() { (TankStore.UiStatType)i } };
        }
        screen.SetActive(true);
        TankDefinition artillery = new TankDefinition { ID = "Artillery01", m_niceName = "Howitzer", m_type = eTankType.Artillery };
        artillery.m_uiStats.range = 0.9f;
        // For the artillery unit, bar 1 shows the range stat at 0.9 and bar 4 is hidden. The title
        // shows the unit's nice name.
        stats.SetTank(artillery);
        Assert.True(stats.m_statBars[1].m_gameObject.activeSelf && !stats.m_statBars[4].m_gameObject.activeSelf);
        Assert.Equal("TEXT_Range_Stat", stats.m_statBars[1].m_nameLabel.text);
        Assert.Equal(0.9f, stats.m_statBars[1].m_slider.sliderValue);
        Assert.Equal("Howitzer", stats.titleLabel.text);
        // Switching to another unit shows bar 4, and after a frame a single model, named from the
        // tank ID, sits under Vehicles.
        stats.SetTank(new TankDefinition { ID = "Tank01" });
        TestScene.Run(1);
        Assert.True(stats.m_statBars[4].m_gameObject.activeSelf);
        Assert.Equal(1, vehicles.childCount);
        Assert.StartsWith("Tank01", vehicles.GetChild(0).name);
    }

    [Fact]
    public void UnitUnlockShowsUnitThenInfoThenLeaves()
    {
        TestScene.Reset();
        FEScreenManager fe = TestScene.FrontEnd("Base", "UnitUnlock");
        GameObject screen = fe.FindScreen("UnitUnlock").gameObject;
        // A half-second TransitionIn clip delays the first state until the screen has finished
        // entering.
        screen.AddComponent<Animation>()["TransitionIn"].length = 0.5f;
        screen.AddComponent<FEScreenTransition>();
        UIDataDictionary data = screen.AddComponent<UIDataDictionary>();
        string[] names = { "UnitUnlock", "Info", "Exit" };
        GameObject[] states = System.Array.ConvertAll(names, name => TestScene.Make(name, screen.transform));
        screen.AddComponent<GOStateMachine>().m_states = names;
        Transform node = TestScene.Make("CODE_UnitNode", screen.transform).transform;
        screen.AddComponent<UnitUnlockScreen>();
        fe.PushScreen("Base");
        fe.PushScreen("UnitUnlock");
        // Init stores the unit name in the data dictionary and places one model under
        // CODE_UnitNode.
        screen.GetComponent<UnitUnlockScreen>().Init(new TankDefinition { ID = "Tank01", m_niceName = "Panzer" });
        Assert.Equal("Panzer", data.Get("unit_name", null));
        Assert.Equal(1, node.childCount);
        Assert.False(states[0].activeSelf);
        // The UnitUnlock state shows only once the transition has finished.
        TestScene.Run(8);
        Assert.True(states[0].activeSelf);
        // Each Next moves to the following state: Info, then Exit. Exit pops the screen back to
        // Base.
        screen.SendMessage("OnNextClicked");
        Assert.True(states[1].activeSelf && !states[0].activeSelf);
        screen.SendMessage("OnNextClicked");
        Assert.True(states[2].activeSelf && !states[1].activeSelf);
        Assert.Equal("Base", fe.GetCurrentScreen().name);
    }
}
