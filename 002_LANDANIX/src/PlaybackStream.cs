/*
 * Rebuilds a recorded replay from zlib-compressed bytes and then plays its events back against
 * game time. Load reads the version and client-version bytes, player details, base data, rewards,
 * tank inventory, spawn points, the event list and optional trailing clan and skin data, in the
 * same order RecordStream.Save writes them. After StartPlayback, each Update call plays every
 * event whose time has been reached, once each and in list order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Ionic.Zlib;

public class PlaybackStream : ReplayStream
{
    public enum eLoadResult
    {
        SUCCESS,
        OLD_VERSION,
        NEWER_CLIENT,
        HACKED
    }
    /// <summary>
    /// Replays written with exactly this version carry every section; versions 8 through 15 are
    /// still accepted, and each later read is gated by its own version check.
    /// </summary>
    const int NON_DATA_VERSIONS = 16;

    public string AttackerName { get { return m_attackerName; } }
    public string AttackerCountry { get { return m_attackerCountry; } }
    public int AttackTime { get { return m_attackTime; } }
    public GetAttackDataLogic.AttackResults Rewards { get { return m_rewards; } }

    public int Version { get { return m_ver; } }
    private int m_ver;

    /// <summary>
    /// Stays -1 until StartPlayback, which Update uses to refuse playback before it starts.
    /// </summary>
    private int m_nextEvent = -1;

    public PlaybackStream()
        : base()
    {

    }

    public void StartPlayback()
    {
        m_nextEvent = 0;
    }

    public void Update(float time)
    {
        if (m_nextEvent < 0)
        {
            UnityEngine.Debug.LogError("ERROR: playback not started yet");
            return;
        }

        // Stops at the first event later than the given time, so events play in list order and a
        // later-listed event never plays ahead of an earlier one. With events at 0.5, 1.0 and 2.0
        // and time 1.2, the first two play and m_nextEvent becomes 2.
        for (int i = m_nextEvent; i < m_events.Count; ++i)
        {
            if (m_events[i].m_time > time)
            {
                return;
            }

            m_events[i].Playback();
            // Advanced after every played event so repeated Update calls never play an event
            // twice.
            m_nextEvent = i + 1;
        }
    }

    public eLoadResult Load(byte[] data)
    {
        using (Stream ms = new MemoryStream(data))
        {
            using (Ionic.Zlib.ZlibStream zStream = new Ionic.Zlib.ZlibStream(ms, Ionic.Zlib.CompressionMode.Decompress))
            {
                BinaryReader br = new BinaryReader(zStream);

                m_ver = br.ReadByte();
                // Version 16 passes straight through, 8 to 15 are allowed with fewer sections, and
                // anything else, such as 7 or 17, returns OLD_VERSION.
                if (m_ver != NON_DATA_VERSIONS)
                {
                    if (m_ver >= 8 && m_ver < NON_DATA_VERSIONS)
                    {
                        // Support non-data importable versions
                    }
                    else
                    {
                        UnityEngine.Debug.LogWarning("Replay data is out of date");
                        return eLoadResult.OLD_VERSION;
                    }
                }

                int clientVersion = br.ReadByte();
                // A replay from a higher client version is rejected before any further data is
                // read.
                if (clientVersion > BuildSettings.ClientVersion)
                {
                    if (GameTweaks.Instance().m_verboseBiLogs)
                    {
                        Dictionary<string, string> analyticsMap = AnalyticsTracker.Instance().GetParamsDictionary();
                        analyticsMap["attacker_version"] = clientVersion.ToString();
                        AnalyticsTracker.Instance().LogEvent("replay_client_version_mismatch", analyticsMap);
                    }
                    UnityEngine.Debug.LogWarning("Replay data recorded with a newer client version");
                    return eLoadResult.NEWER_CLIENT;
                }

                m_attackerName = br.ReadString();
                m_attackerCountry = br.ReadString();
                m_attackTime = br.ReadInt32();

                m_baseData = new BaseData();
                m_baseData.Read(br, m_ver);

                // Clan data is read only for versions 11 and up; older versions keep whatever
                // BaseData sets up by default.
                if (m_ver >= 11)
                {
                    m_baseData.GetClanData().Read(br);
                }

                m_rewards = new GetAttackDataLogic.AttackResults(br, m_baseData);

                m_tankInventory = new TankInventory();
                m_tankInventory.Read(br);

                // Versions below 10 have no spawn point section and leave GetSpawnPoints returning
                // null.
                if (m_ver >= 10)
                {
                    int pointCount = br.ReadInt32();
                    m_spawnPoints = new List<UnityEngine.Vector3>(pointCount);
                    for (int i = 0; i < pointCount; ++i)
                    {
                        float x = br.ReadSingle();
                        float y = br.ReadSingle();
                        float z = br.ReadSingle();
                        m_spawnPoints.Add(new UnityEngine.Vector3(x, y, z));
                    }
                }
                else
                {
                    m_spawnPoints = null;
                }

                // Collects each distinct event time once, to count them after the whole stream has
                // been read.
                List<float> uniqueTimestamps = new List<float>();
                int eventCount = br.ReadInt32();
                m_events = new List<Event>(eventCount);
                for (int i = 0; i < eventCount; ++i)
                {
                    Event evt = new Event();
                    evt.Read(br);
                    m_events.Add(evt);

                    if (!uniqueTimestamps.Contains(evt.m_time))
                    {
                        uniqueTimestamps.Add(evt.m_time);
                    }
                }

                // Trailing clan replay data exists only for version 12 and up, and only when the
                // base is in a clan, the same condition under which RecordStream writes it.
                if (m_ver >= 12 && m_baseData.GetClanData().IsInClan())
                {
                    ClanDataController.Instance().ReadReplayClanData(br);
                    m_baseData.GetClanData().ReplayFixup();
                }

                try
                {
                    // Try to read skin data from newer replays
                    int skin = br.ReadInt32();
                    m_baseData.SetSkin(skin);
                }
                catch (System.Exception)
                {
                    // Just the end of the file, this is an older replay with no skin.
                }

                // This check comes last, so a stream with fewer than three distinct event times
                // still fills every field but returns HACKED.
                if (uniqueTimestamps.Count < 3)
                {
                    return eLoadResult.HACKED;
                }
            }
        }

        return eLoadResult.SUCCESS;
    }

    public BaseData CreateBase()
    {
        return m_baseData;
    }

    public TankInventory GetAttackerTankInventory()
    {
        return m_tankInventory;
    }

    public List<UnityEngine.Vector3> GetSpawnPoints()
    {
        return m_spawnPoints;
    }

    /// <summary>
    /// Returns the time of the last event in the list, or 0 when there are no events.
    /// </summary>
    public float GetDuration()
    {
        if (m_events.Count > 0)
        {
            return m_events[m_events.Count - 1].m_time;
        }

        return 0f;
    }
}
