/*
 * Records a battle with ReplayManager and RecordStream, saves it to bytes and loads them back with
 * PlaybackStream. ReplayProbe stands in for replayed objects: playback sends each event by its
 * message name to the object with the recorded m_replayID. The probe writes what it receives into
 * the static g_log, which each test clears first. The load test unpacks the zlib data to alter its
 * first bytes and its tail.
 */
using System.Collections.Generic;
using Ionic.Zlib;
using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

public class ReplayProbe : MonoBehaviour
{
    /// <summary>
    /// Static and so shared by every probe and every test.
    /// </summary>
    public static List<object> g_log = new List<object>();

    void Fire(List<object> p)
    {
        g_log.Add(name + " Fire");
        // Logs the object's name and then every parameter, so one Fire event adds one entry plus
        // one per parameter.
        g_log.AddRange(p);
    }

    void Stop(List<object> p)
    {
        // A recorded null parameter list arrives as an empty one, so Stop logs a count of 0.
        g_log.Add(name + " Stop " + p.Count);
    }
}

public class ReplayTests
{
    static ReplayableObject Replayable(string name, int id)
    {
        ReplayableObject obj = TestScene.Make(name, null, typeof(ReplayableObject), typeof(ReplayProbe)).GetComponent<ReplayableObject>();
        obj.m_replayID = id;
        return obj;
    }

    // A battle records its base, attacker and events; the viewer loads the saved bytes.
    static byte[] Record(params float[] times)
    {
        ReplayManager rm = ReplayManager.Instance();
        rm.m_recordStream = new RecordStream();
        RecordStream rs = rm.m_recordStream;
        BaseData b = new BaseData { m_playerID = "def", m_baseLevel = 4, m_skin = 3 };
        b.m_clanData.m_clanId = "c1";
        // The base carries only the clan id. Registering the clan here lets its name and badge be
        // recorded, and the test clears the clans before loading, so they must come from the saved
        // bytes.
        ClanDataController.Instance().m_clans["c1"] = new ClanData { m_clanId = "c1", m_name = "Wolves", m_badge = 7 };
        rs.AddBaseData(b);
        TankInventory inv = new TankInventory();
        inv.m_definitions.Add(new TankDefinition { ID = "t1", m_type = eTankType.Artillery, m_level = 2 });
        inv.m_counts.Add(5);
        rs.AddAttackerData("att", "DE", inv);
        rs.AddRewardsData(new GetAttackDataLogic.AttackResults { m_metal = 10, m_oil = 20, m_medals = 30 });
        rs.AddSpawnPoints(new List<Vector3> { new Vector3(1, 2, 3) });
        rs.attackTime = 99;
        // The ids 1 and 2 tie recorded events back to these objects.
        ReplayableObject a = Replayable("A", 1), c = Replayable("B", 2);
        rm.RecordEvent(times[0], a, "Fire", new List<object> { 1, 2.5f, true, "x", new Vector3(4, 5, 6) });
        rm.RecordEvent(times[1], c, "Stop", null);
        // An event with no target object. It reaches neither probe, since the log ends with 10
        // entries.
        rm.RecordEvent(times[2], null, "AerialInterceptMissile", new List<object> { 0 });
        rm.RecordEvent(times[3], a, "Fire", new List<object> { 7, null });
        // Save returns zlib-compressed bytes, as the load test shows by unpacking them.
        return rs.Save();
    }

    [Fact]
    public void RecordedBattlePlaysBackInOrder()
    {
        TestScene.Reset();
        ReplayProbe.g_log.Clear();
        byte[] data = Record(0.5f, 1f, 1f, 2f);
        ClanDataController.Instance().m_clans.Clear();

        PlaybackStream ps = new PlaybackStream();
        Assert.Equal(PlaybackStream.eLoadResult.SUCCESS, ps.Load(data));
        BaseData b = ps.CreateBase();
        Assert.Equal("def 4 3 c1 Wolves 7", $"{b.m_playerID} {b.m_baseLevel} {b.m_skin} {b.m_clanData.m_clanId} {b.m_clanData.m_name} {b.m_clanData.m_badge}");
        TankDefinition t = ps.GetAttackerTankInventory().m_definitions[0];
        Assert.Equal("att DE 99 10 20 30 t1 Artillery 2 5", $"{ps.AttackerName} {ps.AttackerCountry} {ps.AttackTime} {ps.Rewards.m_metal} {ps.Rewards.m_oil} {ps.Rewards.m_medals} {t.ID} {t.m_type} {t.m_level} {ps.GetAttackerTankInventory().m_counts[0]}");
        Assert.Equal(new Vector3(1, 2, 3), ps.GetSpawnPoints()[0]);
        // The duration is the time of the last event, 2.
        Assert.Equal(2f, ps.GetDuration());

        ps.StartPlayback();
        // The first event is at 0.5, so nothing plays yet.
        ps.Update(0.4f);
        Assert.Empty(ReplayProbe.g_log);
        ps.Update(1f);
        // The events at 0.5 and 1 play in recorded order.
        Assert.Equal(new object[] { "A Fire", 1, 2.5f, true, "x", new Vector3(4, 5, 6), "B Stop 0" }, ReplayProbe.g_log);
        ps.Update(3f);
        // Entries 7 to 9 come from the event at time 2; its null parameter plays back as an empty
        // string.
        Assert.Equal(new object[] { "A Fire", 7, "" }, ReplayProbe.g_log.GetRange(7, 3));
        Assert.Equal(10, ReplayProbe.g_log.Count);
    }

    [Fact]
    public void LoadRefusesOldNewerAndHackedData()
    {
        TestScene.Reset();
        // Recompressing the unpacked bytes must reproduce the saved bytes, so altered copies
        // differ only where changed.
        byte[] saved = Record(1f, 2f, 3f, 3f), raw = ZlibStream.UncompressBuffer(saved);
        Assert.Equal(ZlibStream.CompressBuffer(raw), saved);
        PlaybackStream ps = new PlaybackStream();
        // A first byte of 7 is refused as too old.
        raw[0] = 7;
        Assert.Equal(PlaybackStream.eLoadResult.OLD_VERSION, ps.Load(ZlibStream.CompressBuffer(raw)));
        raw[0] = 16;
        raw[1] = (byte)(BuildSettings.ClientVersion + 1);
        // A second byte above BuildSettings.ClientVersion is refused as coming from a newer
        // client.
        Assert.Equal(PlaybackStream.eLoadResult.NEWER_CLIENT, ps.Load(ZlibStream.CompressBuffer(raw)));
        raw[1] = (byte)BuildSettings.ClientVersion;
        Assert.Equal(PlaybackStream.eLoadResult.SUCCESS, ps.Load(ZlibStream.CompressBuffer(raw)));
        Assert.Equal(3, ps.CreateBase().GetSkin());

        // An older replay ends before the skin.
        byte[] noSkin = raw[..^4];
        // Dropping the last four bytes removes the skin, which then reads as 0 while the load
        // still succeeds.
        Assert.Equal(PlaybackStream.eLoadResult.SUCCESS, ps.Load(ZlibStream.CompressBuffer(noSkin)));
        Assert.Equal(0, ps.CreateBase().GetSkin());

        // Only the event times differ from recordings that load, yet this one is rejected as
        // HACKED.
        Assert.Equal(PlaybackStream.eLoadResult.HACKED, ps.Load(Record(1f, 1f, 2f, 2f)));
    }
}
