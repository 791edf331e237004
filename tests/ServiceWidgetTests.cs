/*
 * Exercises the game's analytics tracker and service widgets inside a reset test scene, driving
 * them through messages, public fields and reflection. Each test starts with TestScene.Reset, sets
 * shared singletons such as GameTweaks, PlayerData and SegmentParams directly, then builds the
 * GameObjects, screens and state children a component needs before adding it. Widget resolves a
 * component type by name, and Shown reads whether a named state child is active. Because that
 * global state carries over between steps, each assertion depends on the steps before it in the
 * same method.
 */
using System;
using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;
using static GooglePlayServicesController.eState;

public class ServiceWidgetTests
{
    /// <summary>
    /// Resolves the type by name from PlayerData's assembly, so the string has to match the type's
    /// full name there.
    /// </summary>
    static Component Widget(string type, GameObject go) => go.AddComponent(typeof(PlayerData).Assembly.GetType(type));

    /// <summary>
    /// Looks at activeSelf only, so a state child counts as shown even when a parent is inactive.
    /// </summary>
    static bool Shown(GameObject w, string state) => GameObjectUtils.FindChildGameObject(w.transform, state).activeSelf;

    [Fact]
    public void TrackerWaitsForSettingsThenLogsEverything()
    {
        TestScene.Reset();
        SegmentParams.SetSegmentData(null);
        AnalyticsTracker tracker = new GameObject("Analytics").AddComponent<AnalyticsTracker>();
        tracker.NewInstall("ref");
        TestScene.Run(2);
        // With no R2Settings yet, the tracker has not created R2Analytics after two run steps,
        // even though an install was already logged.
        Assert.Null(tracker.GetComponent<R2Analytics>());
        tracker.StartSession();
        tracker.LogPurchaseConfirmed("gem_pack_1", "$4.99");
        // Once settings with an app uid exist, the install, session and purchase made earlier all
        // show up as recorded calls, with the install first.
        new GameObject("Settings").AddComponent<R2Settings>().m_appUid = "app";
        TestScene.Run(2);
        var c = tracker.GetComponent<R2Analytics>().calls;
        Assert.Equal(new object[] { "Installed", 1, SystemInfo.deviceUniqueIdentifier, null }, c[0].args);
        tracker.NewInstall("ref2");
        // The second install is recorded at once as c[1], and each call keeps its own referrer.
        Assert.Equal(new[] { "ref", "ref2" }, new[] { c[0].parameters["referrer"], c[1].parameters["referrer"] });

        SegmentParams.SetSegmentData(new SegmentParams { m_segmentID = "s1" });
        tracker.StartSession();
        tracker.LogEvent("opened");
        // After segment data is set, the session start carries the app uid as its third argument
        // and the event carries the segment id under seg.
        Assert.Equal(new object[] { "app", "s1" }, new object[] { c[2].args[2], c[3].parameters["seg"] });

        tracker.LogPurchaseConfirmed("gem_pack_1", "4,99 EUR", 100, "shop");
        // Each confirmed purchase records two calls, Confirmed then RealMoneySpent. Here "4,99
        // EUR" yields 4.99, so the comma acts as the decimal separator.
        Assert.Equal(new object[] { "Confirmed", "Google", "Gems", 100f, Locale.GetCurrency(), 4.99f, "shop" }, c[4].args);
        // Price keeps the raw string, while Cost is the parsed float turned back into a string.
        Assert.Equal(new[] { "gem_pack_1", "RealMoneySpent", 4.99f.ToString(), "4,99 EUR" }, new[] { c[4].parameters["ProductID"], c[5].args[0], c[5].parameters["Cost"], c[5].parameters["Price"] });
        tracker.LogPurchaseConfirmed("", "free");
        // An empty product id gives null in the arguments and "null" as a parameter, and the
        // unparseable "free" gives zero amount and zero cost.
        Assert.Equal(new object[] { null, 0f, 0f, "null", "0" }, new object[] { c[6].args[2], c[6].args[3], c[6].args[5], c[7].parameters["ProductID"], c[7].parameters["Cost"] });
        tracker.LogPurchaseConfirmed("gem_pack_2", "¥1,200", 500, "shop");
        // c[8] is the Confirmed call, so c[9] holds the spend. In "¥1,200" the comma is a
        // thousands separator, which gives "1200".
        Assert.Equal("1200", c[9].parameters["Cost"]);
    }

    /// <summary>
    /// Builds a front end with Main and two overlay dialogs, enables Google Play, clears the
    /// account name, pushes Main and adds a fresh controller.
    /// </summary>
    static FEScreenManager GoogleScene(out GooglePlayServicesController gp)
    {
        TestScene.Reset();
        GameTweaks.Instance().m_googlePlayServicesEnabled = true;
        PlayerData.m_googleAccountName = null;
        FEScreenManager fe = TestScene.FrontEnd("Main", "MessageDialog", "ConfirmationScreen");
        foreach (Type dialog in new[] { typeof(MessageDialog), typeof(ConfirmationScreen) })
        {
            fe.FindScreen(dialog.Name).m_isOverlay = true;
            // The dialog component goes on the parent of its MessageLabel.
            TestScene.Child(fe, dialog.Name, "MessageLabel", typeof(UILabel)).transform.parent.gameObject.AddComponent(dialog);
        }
        TestScene.Child(fe, "ConfirmationScreen", "TitleLabel", typeof(UILabel));
        fe.PushScreen("Main");
        gp = new GameObject("GooglePlay").AddComponent<GooglePlayServicesController>();
        return fe;
    }

    static string Current(FEScreenManager fe) => fe.GetCurrentScreen().name;

    [Fact]
    public void SignInWidgetSignsInAndOutAndAsksBeforeRelinking()
    {
        FEScreenManager fe = GoogleScene(out GooglePlayServicesController gp);
        GameObject w = TestScene.Child(fe, "Main", "SignIn");
        Transform states = TestScene.Make("States", w.transform, typeof(SimpleStateMachine)).transform;
        TestScene.Make("SIGNED_OUT", states);
        TestScene.Make("SIGNED_IN", states);
        Widget("GooglePlaySignInWidget", w);
        // Clicking while signed out signs in, shows SIGNED_IN, records an account name and shows
        // the synced message.
        w.SendMessage("OnClick");
        Assert.True(Shown(w, "SIGNED_IN"));
        Assert.Equal("TEXT_GooglePlay_Synced", fe.FindScreen("MessageDialog").GetComponentInChildren<UILabel>().text);
        Assert.NotNull(PlayerData.m_googleAccountName);
        fe.PopScreen("MessageDialog");
        // With the dialog popped, a second click signs out.
        w.SendMessage("OnClick");
        Assert.True(gp.GetState() == SIGNED_OUT && Shown(w, "SIGNED_OUT"));

        // After a cloud save, setting the local db id to db2 with no account makes the next
        // sign-in ask for confirmation first.
        gp.SyncSavedGameWithCloud(true, null);
        (PlayerData.m_dbID, PlayerData.m_googleAccountName) = ("db2", null);
        w.SendMessage("OnClick");
        Assert.Equal("ConfirmationScreen", Current(fe));
        // Answering no returns to Main and leaves the account unlinked.
        fe.FindScreen("ConfirmationScreen").SendMessage("OnNoClicked");
        Assert.True(Current(fe) == "Main" && PlayerData.m_googleAccountName == null);
        gp.SignOut();
        w.SendMessage("OnClick");
        // Answering yes links the account, shows the message dialog, and a later cloud load
        // reports db2.
        fe.FindScreen("ConfirmationScreen").SendMessage("OnYesClicked");
        Assert.Equal("MessageDialog", Current(fe));
        Assert.NotNull(PlayerData.m_googleAccountName);
        gp.SyncSavedGameWithCloud(false, (ok, data) => Assert.Equal("db2", data["dbid"]));
    }

    [Fact]
    public void UIWidgetOpensItsUIWhenSignedIn()
    {
        FEScreenManager fe = GoogleScene(out GooglePlayServicesController gp);
        Component ui = Widget("GooglePlayUIWidget", TestScene.Child(fe, "Main", "Achievements"));
        // The first click only signs in. Later clicks open the UI selected by m_type: 0 opens
        // achievements and 1 opens quests.
        ui.SendMessage("OnClick");
        Assert.True(gp.GetState() == SIGNED_IN && gp.m_uiShown == null);
        ui.SendMessage("OnClick");
        Assert.Equal("ACHIEVEMENTS", gp.m_uiShown);
        ui.GetType().GetField("m_type").SetValue(ui, 1);
        ui.SendMessage("OnClick");
        Assert.Equal("QUESTS", gp.m_uiShown);

        // With services disabled, a click no longer signs in.
        GameTweaks.Instance().m_googlePlayServicesEnabled = false;
        gp.SignOut();
        ui.SendMessage("OnClick");
        Assert.Equal(SIGNED_OUT, gp.GetState());
        // Reactivating the widget while services are disabled leaves it inactive.
        ui.gameObject.SetActive(false);
        ui.gameObject.SetActive(true);
        Assert.False(ui.gameObject.activeSelf);
    }

    [Fact]
    public void OfferwallShowsAfterTutorialWhenOn()
    {
        TestScene.Reset();
        GameTweaks tweaks = GameTweaks.Instance();
        tweaks.m_metapsEnabled = tweaks.m_getjarEnabled = true;
        // Each widget is built fresh and judged after one run step.
        Func<GameObject> offerwall = () => Widget("OfferwallWidget", new GameObject("Offerwall")).gameObject;
        GameObject metaps = offerwall();
        TestScene.Run(1);
        Assert.True(metaps.activeSelf);
        metaps.SendMessage("OnClick");
        Assert.Equal(Offerwall.eType.METAPS, Offerwall.m_lastOpened);

        // An unfinished tutorial keeps the widget hidden, and so does turning Metaps off while
        // GetJar stays on.
        TutorialController.Instance().m_finished = false;
        GameObject early = offerwall();
        TestScene.Run(1);
        TutorialController.Instance().m_finished = true;
        tweaks.m_metapsEnabled = false;
        GameObject none = offerwall();
        TestScene.Run(1);
        Assert.False(early.activeSelf || none.activeSelf);
    }

    [Fact]
    public void SubscriptionWidgetShowsEachState()
    {
        TestScene.Reset();
        GameObject busy = TestScene.FrontEnd("BusyTransactionDialog").FindScreen("BusyTransactionDialog").gameObject;
        busy.AddComponent<BusyTransactionDialog>();
        SegmentParams.SetSegmentData(new SegmentParams { m_iapParams = new IAPParams { m_subscriptionGems = 50, m_subscriptionDays = 30 } });
        PurchaseController.Instance().m_prices["sub"] = "$4.99";
        long now = ServerTime.GetCurrentTimeInSeconds();
        // Five days remain with 100 gems, and collection became due ten seconds ago.
        SubscriptionData data = PlayerData.m_subscriptionData = new SubscriptionData { m_days = 5, m_gems = 100, m_expiryTime = now + 5 * 86400, m_collectTime = now - 10 };
        PlayerData.m_gems = 0;

        GameObject go = new GameObject("Subscription");
        // The object starts inactive so the state machine and label fields are in place before it
        // is enabled.
        go.SetActive(false);
        Transform states = TestScene.Make("States", go.transform, typeof(SimpleStateMachine)).transform;
        foreach (string state in Enum.GetNames(typeof(SubscriptionData.eState))) TestScene.Make(state, states);
        SubscriptionWidget w = go.AddComponent<SubscriptionWidget>();
        w.m_stateMachine = new[] { states.GetComponent<SimpleStateMachine>() };
        w.m_productId = "sub";
        string[] fields = { "m_title", "m_numGems", "m_numDaysLabel", "m_daysRemaining", "m_waitTime", "m_price" };
        UILabel[] l = Array.ConvertAll(fields, f => TestScene.Make(f, go.transform, typeof(UILabel)).GetComponent<UILabel>());
        // Each label field holds an array of labels, set here through reflection.
        for (int i = 0; i < 6; i++) w.GetType().GetField(fields[i]).SetValue(w, new[] { l[i] });
        go.SetActive(true);
        // Collection is already due, so the wait reads 0:00 and COLLECT is shown.
        Assert.Equal(new[] { "", "100", "30 Days", "5 days left", "0:00", "$4.99" }, Array.ConvertAll(l, label => label.text));
        Assert.True(Shown(go, "COLLECT"));

        // Collecting credits 100 gems and shows the busy dialog, which closes after two run steps.
        go.SendMessage("OnBuyOrCollectClicked");
        Assert.Equal(100, PlayerData.m_gems);
        Assert.True(busy.activeSelf);
        TestScene.Run(2);
        Assert.False(busy.activeSelf);
        Assert.True(Shown(go, "WAITING"));
        // The next collection is roughly a day away, so the wait shows 23 or 24 hours.
        Assert.Matches("^2[34]:..:..$", l[4].text);

        (data.m_days, data.m_gems, data.m_expiryTime, data.m_collectTime) = (1, 0, now - 1, now - 1);
        // Init(false) deactivates the widget.
        w.Init(false);
        Assert.False(go.activeSelf);
        w.Init(true);
        // With no gems and the subscription expired, the segment's 50 gems are shown, and one day
        // left uses a text key.
        Assert.Equal(new[] { "50", "TEXT_OneDayLeft" }, new[] { l[1].text, l[3].text });
        Assert.True(Shown(go, "RENEW"));
        go.SendMessage("OnBuyOrCollectClicked");
        TestScene.Run(1);
        // Clicking renew and running one step leaves the gem count unchanged.
        Assert.Equal(100, PlayerData.m_gems);

        data.m_collectTime = now - 86400;
        TestScene.Run(1);
        // Once collection is a full day overdue, the widget switches to RESUMABLE.
        Assert.True(Shown(go, "RESUMABLE"));
    }
}
