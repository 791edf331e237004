/*
 * Checks the front-end screen stack of FEScreenManager and the UI widgets around it.
 * TestScene.FrontEnd builds a manager with the named screens. The tests wire click, input and
 * back-button components onto them, then drive clicks, touches, key presses and frames. They check
 * which screen is current, which are on the stack and which are active. Later tests cover
 * data-dictionary widgets, resolution scaling, a border gizmo and a click animation; Screen.width
 * and Screen.height are static, so the test that changes them sets them back.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

public class ScreenTests
{
    static void Click(FEScreenManager fe, string screen, string button)
    {
        // Finds the button by name under the given screen and sends OnClick as a real click would.
        // The frame run afterwards lets the resulting screen change finish.
        GameObjectUtils.FindChildGameObject(fe.FindScreen(screen).transform, button).SendMessage("OnClick");
        TestScene.Run(1);
    }

    static string Current(FEScreenManager fe)
    {
        return fe.GetCurrentScreen().name;
    }

    [Fact]
    public void ScreensArePushedPoppedReturnedToAndReplaced()
    {
        TestScene.Reset();
        FEScreenManager fe = TestScene.FrontEnd("Main", "Shop", "Popup", "Map", "Tip");
        // An overlay leaves the screen under it shown, as the Shop checks below expect.
        fe.FindScreen("Popup").m_isOverlay = true;
        TestScene.Child(fe, "Main", "ShopButton", typeof(PushScreenOnClick)).GetComponent<PushScreenOnClick>().m_screenName = "Shop";
        TestScene.Child(fe, "Shop", "InfoButton", typeof(PushScreenOnClick)).GetComponent<PushScreenOnClick>().m_screenName = "Popup";
        TestScene.Child(fe, "Shop", "HomeButton", typeof(ReturnToScreenOnClick)).GetComponent<ReturnToScreenOnClick>().m_screenName = "Main";
        TestScene.Child(fe, "Shop", "BackButton", typeof(PopScreenOnClick));
        TransitionToScreenOnClick toMap = TestScene.Child(fe, "Main", "MapButton", typeof(TransitionToScreenOnClick)).GetComponent<TransitionToScreenOnClick>();
        toMap.m_screenName = "Map";
        // Any input while Popup is current pops it.
        fe.FindScreen("Popup").gameObject.AddComponent<PopScreenOnAnyInput>();
        UIDataDictionary shopData = fe.FindScreen("Shop").gameObject.AddComponent<UIDataDictionary>();

        fe.PushScreen("Main");
        Click(fe, "Main", "ShopButton");
        Assert.Equal("Shop", Current(fe));
        // Pushing a normal screen hides the one below.
        Assert.False(fe.FindScreen("Main").gameObject.activeSelf);
        Click(fe, "Shop", "InfoButton");
        Assert.True(fe.IsAtScreen("Popup"));
        Assert.True(fe.FindScreen("Shop").gameObject.activeSelf);
        // A touch in its Began phase is the input that closes the popup, after one frame.
        Input.AddTouch(new Touch { phase = TouchPhase.Began });
        TestScene.Run(1);
        Assert.Equal("Shop", Current(fe));
        Assert.False(fe.FindScreen("Popup").gameObject.activeSelf);

        fe.AddScreenLayer("Tip");
        Assert.True(fe.IsScreenOnStack("Tip"));
        // Removing a layer takes a frame to show; afterwards Tip is off the stack and hidden.
        fe.RemoveScreenLayer("Tip");
        TestScene.Run(1);
        Assert.False(fe.IsScreenOnStack("Tip"));
        Assert.False(fe.FindScreen("Tip").gameObject.activeSelf);

        // Set before leaving Shop, to show that returning past a screen clears its dictionary.
        shopData.Set("item", "tank");
        Click(fe, "Shop", "HomeButton");
        Assert.Equal("Main", Current(fe));
        // Returning to Main pops everything above it, Shop included.
        Assert.False(fe.IsScreenOnStack("Shop"));
        Assert.Equal("none", shopData.Get("item", "none"));
        Click(fe, "Main", "ShopButton");
        Click(fe, "Shop", "BackButton");
        Assert.Equal("Main", Current(fe));
        Assert.True(fe.FindScreen("Main").gameObject.activeSelf);
        // Puts an overlay over Main before the transition.
        fe.PushScreen("Popup");
        Click(fe, "Main", "MapButton");
        Assert.Equal("Map", Current(fe));
        // The transition takes Popup off and puts Map in its place, leaving Main on the stack but
        // hidden.
        Assert.True(fe.IsScreenOnStack("Main") && !fe.IsScreenOnStack("Popup"));
        Assert.False(fe.FindScreen("Main").gameObject.activeSelf);
        fe.PopScreen("Map");
        // Clearing the stack on transition leaves Map with nothing under it.
        toMap.m_clearStack = true;
        Click(fe, "Main", "MapButton");
        Assert.Equal("Map", Current(fe));
        Assert.False(fe.IsScreenOnStack("Main") || fe.IsScreenOnStack("Shop"));
    }

    [Fact]
    public void PopsByAnotherNameAndClicksWhileTransitioningAreIgnored()
    {
        TestScene.Reset();
        FEScreenManager fe = TestScene.FrontEnd("Main", "Slow");
        GameObject slow = fe.FindScreen("Slow").gameObject;
        // Gives Slow a 0.5 second TransitionIn clip. The push below starts it, and clicks are
        // ignored until it ends.
        slow.AddComponent<Animation>()["TransitionIn"].length = 0.5f;
        slow.AddComponent<FEScreenTransition>();
        TestScene.Child(fe, "Slow", "BackButton", typeof(PopScreenOnClick));
        fe.PushScreen("Main");
        fe.PushScreen("Slow");
        // Popping by a name that is not the current screen changes nothing.
        fe.PopScreen("Main");
        Assert.Equal("Slow", Current(fe));
        Click(fe, "Slow", "BackButton");
        // The back click came during the transition, so it was ignored and Slow stays current.
        Assert.True(fe.IsTransitioning());
        Assert.Equal("Slow", Current(fe));
        // Together with the frame run by the first click this makes 0.6 seconds, past the 0.5
        // second clip, so the next click pops.
        TestScene.Run(5);
        Click(fe, "Slow", "BackButton");
        Assert.Equal("Main", Current(fe));
    }

    [Fact]
    public void BackButtonPopsOrForwardsUnlessHidden()
    {
        TestScene.Reset();
        FEScreenManager fe = TestScene.FrontEnd("Main", "Options", "Dialog");
        fe.FindScreen("Dialog").m_isOverlay = true;
        fe.FindScreen("Options").gameObject.AddComponent<PopScreenOnBackButton>();
        GameObject forward = TestScene.Child(fe, "Dialog", "Forward", typeof(SendMessageOnBackButton));
        forward.GetComponent<SendMessageOnBackButton>().m_target = fe.FindScreen("Options").gameObject;
        forward.GetComponent<SendMessageOnBackButton>().m_message = "OnBackButton";
        fe.PushScreen("Main");
        fe.PushScreen("Options");
        fe.PushScreen("Dialog");
        // A zero scale counts as hidden, so the forwarder ignores the back key.
        forward.transform.localScale = Vector3.zero;
        Input.PressKey(KeyCode.Escape);
        TestScene.Run(1);
        // Options' own handler does nothing either while Dialog is on top.
        Assert.Equal("Dialog", Current(fe));
        forward.transform.localScale = Vector3.one;
        Input.PressKey(KeyCode.Escape);
        TestScene.Run(1);
        // The forwarded OnBackButton makes Options' handler pop Dialog.
        Assert.Equal("Options", Current(fe));
        Input.PressKey(KeyCode.Escape);
        TestScene.Run(1);
        // Options is now on top and handles the key itself.
        Assert.Equal("Main", Current(fe));
    }

    [Fact]
    public void DictionaryWidgetsShowTheirValuesAndTickOnAnimationEvents()
    {
        TestScene.Reset();
        GameObject root = TestScene.Make("Screen", null, typeof(UIDataDictionary));
        // Kept inactive while data and widgets are set up; activating the root makes the widgets
        // read their values.
        root.SetActive(false);
        UIDataDictionary data = root.GetComponent<UIDataDictionary>();
        data.Set("name", "Tiger");
        data.Set("state", "Locked");
        data.Set("from", 10);
        data.Set("to", 30);
        data.Set("bonus", 5);
        GameObject label = TestScene.Make("Label", root.transform, typeof(UILabel), typeof(DD_SetLabel));
        label.GetComponent<DD_SetLabel>().m_dataID = "name";
        GameObject states = TestScene.Make("States", root.transform, typeof(SimpleStateMachine), typeof(DD_SetSimpleStateMachine));
        states.GetComponent<DD_SetSimpleStateMachine>().m_dataID = "state";
        GameObject locked = TestScene.Make("Locked", states.transform);
        GameObject open = TestScene.Make("Open", states.transform);
        GameObject ticker = TestScene.Make("Ticker", root.transform, typeof(UILabel), typeof(UILabelNumberTicker), typeof(DD_UINumberTickerSet), typeof(DD_UINumberTickerAdd), typeof(DD_UINumberTickerSub));
        // m_startNumber and m_endNumber name dictionary keys, here from and to, not numbers.
        ticker.GetComponent<DD_UINumberTickerSet>().m_startNumber = "from";
        ticker.GetComponent<DD_UINumberTickerSet>().m_endNumber = "to";
        // The ticker counts only when an animation event with one of these ids arrives.
        ticker.GetComponent<DD_UINumberTickerSet>().m_eventIDs = new List<string> { "count" };
        ticker.GetComponent<DD_UINumberTickerAdd>().m_add = "bonus";
        ticker.GetComponent<DD_UINumberTickerAdd>().m_eventIDs = new List<string> { "add" };
        ticker.GetComponent<DD_UINumberTickerSub>().m_sub = "bonus";
        ticker.GetComponent<DD_UINumberTickerSub>().m_eventIDs = new List<string> { "sub" };
        UILabel count = ticker.GetComponent<UILabel>();

        root.SetActive(true);
        TestScene.Run(1);
        Assert.Equal("Tiger", label.GetComponent<UILabel>().text);
        Assert.True(locked.activeSelf && !open.activeSelf);
        // Before the count event the ticker shows its start value.
        Assert.Equal("10", count.text);
        ticker.SendMessage("OnAnimationEvent", "count");
        TestScene.Run(5);
        // Five frames bring the count from 10 halfway to 30, and six more reach 30.
        Assert.Equal("20", count.text);
        TestScene.Run(6);
        Assert.Equal("30", count.text);
        ticker.SendMessage("OnAnimationEvent", "add");
        ticker.SendMessage("OnAnimationEvent", "add");
        ticker.SendMessage("OnAnimationEvent", "sub");
        TestScene.Run(11);
        // Two adds and one subtract of bonus 5 give 30 + 5 + 5 - 5 = 35.
        Assert.Equal("35", count.text);

        data.Set("name", "Panther");
        data.Set("state", "Open");
        // UpdateWidgets pushes the changed values to the widgets without a frame run.
        data.UpdateWidgets();
        Assert.Equal("Panther", label.GetComponent<UILabel>().text);
        Assert.True(open.activeSelf && !locked.activeSelf);
    }

    [Fact]
    public void ScreensScaleOnlyWithinTheirAspectRatios()
    {
        TestScene.Reset();
        Screen.width = 1024;
        Screen.height = 768;
        GameObject below = TestScene.Make("Below", null, typeof(ScaleScreenBelowResolution));
        GameObject between = TestScene.Make("Between", null, typeof(ScaleScreenBetweenResolution));
        // At 1024 by 768 the below-resolution scaler shrinks to 0.75 and the between scaler stays
        // at 1.
        Assert.Equal(Vector3.one * 0.75f, below.transform.localScale);
        Assert.Equal(Vector3.one, between.transform.localScale);
        Screen.width = 1760;
        Screen.height = 1000;
        // At 1760 by 1000 the results swap: the between scaler gives 0.75 and the below one 1.
        ScaleScreenBetweenResolution scaler = TestScene.Make("Wide", null).AddComponent<ScaleScreenBetweenResolution>();
        Assert.Equal(Vector3.one * 0.75f, scaler.transform.localScale);
        Assert.Equal(Vector3.one, TestScene.Make("Wide", null, typeof(ScaleScreenBelowResolution)).transform.localScale);
        // Restores the static screen size for the tests that follow.
        Screen.width = 1024;
        Screen.height = 768;
    }

    [Fact]
    public void BorderGizmoOutlinesTheScreenInWorldSpace()
    {
        TestScene.Reset();
        GameObject border = TestScene.Make("Border", null, typeof(UIScreenBorderGizmo));
        border.transform.position = new Vector3(10, 0, 0);
        border.transform.localScale = Vector3.one * 2;
        border.SendMessage("OnDrawGizmos");
        Assert.Equal(4, Gizmos.records.Count);
        // The outline is 900 by 600 local units, half-extents 450 and 300. Scale 2 and the x
        // offset of 10 give x from -890 to 910 and y from 600 to -600.
        Assert.Equal(new Vector3(-890, 600, 0), Gizmos.records[0].from);
        Assert.Equal(new Vector3(910, -600, 0), Gizmos.records[3].to);
        Assert.Equal(Color.white, Gizmos.records[0].color);
    }

    [Fact]
    public void ReleasingTheButtonPlaysTheAnimationFromTheStart()
    {
        TestScene.Reset();
        GameObject button = TestScene.Make("Button", null);
        // Set up inactive and activated only once the animation is in place.
        button.SetActive(false);
        PlayAnimationOnClick player = button.AddComponent<PlayAnimationOnClick>();
        player.m_animation = button.AddComponent<Animation>();
        player.m_animationName = "Bounce";
        player.m_animation["Bounce"].length = 0.5f;
        player.m_animation["Bounce"].time = 0.4f;
        button.SetActive(true);
        // Pressing down alone does not start the clip.
        button.SendMessage("OnPress", true);
        Assert.False(player.m_animation.isPlaying);
        button.SendMessage("OnPress", false);
        // After four frames the 0.5 second clip, which had been left at 0.4, still plays, so the
        // release restarted it from 0.
        TestScene.Run(4);
        Assert.True(player.m_animation.isPlaying);
        TestScene.Run(1);
        // One more frame reaches 0.5 and the clip stops.
        Assert.False(player.m_animation.isPlaying);
    }
}
