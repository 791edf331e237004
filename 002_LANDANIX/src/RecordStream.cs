/*
 * Collects a replay while it is recorded and serialises it into a zlib-compressed byte array that
 * PlaybackStream.Load can read. Events and data are added through the Add methods, and Save writes
 * every section in the fixed order Load expects, stamping the current format version and client
 * version first. GetUniqueTimestamps applies the same distinct-time count that Load uses to judge
 * a replay.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ionic.Zlib;

public class RecordStream : ReplayStream
{
    const int CURRENT_VER = 16;

    public int attackTime { set { m_attackTime = value; } }

    public string defenderName { get { return m_baseData.GetPlayerID(); } }

    public static int Version { get { return CURRENT_VER; } }

    public RecordStream()
        : base()
    {

    }

    public void AddEvent(float time, int target, string message, List<object> parameters = null)
    {
        m_events.Add(new Event(time, target, message, parameters));
    }

    public void AddBaseData(BaseData baseData)
    {
        m_baseData = baseData;
    }

    public void AddAttackerData(string attackerName, string attackerCountry, TankInventory inventory)
    {
        m_attackerName = attackerName;
        m_attackerCountry = attackerCountry;
        m_tankInventory = new TankInventory(inventory);
    }

    public void AddRewardsData(GetAttackDataLogic.AttackResults rewards)
    {
        m_rewards = rewards;
    }

    public void AddSpawnPoints(List<UnityEngine.Vector3> points)
    {
        // Stores the caller's list itself, so later changes to it appear in the saved data.
        m_spawnPoints = points;
    }

    public byte[] Save()
    {
        using (MemoryStream ms = new MemoryStream())
        {
            using (Ionic.Zlib.ZlibStream zStream = new Ionic.Zlib.ZlibStream(ms, Ionic.Zlib.CompressionMode.Compress, Ionic.Zlib.CompressionLevel.BestCompression))
            {
                BinaryWriter bw = new BinaryWriter(zStream);
                bw.Write((byte)CURRENT_VER);
                bw.Write((byte)BuildSettings.ClientVersion);
                bw.Write(m_attackerName);
                bw.Write(m_attackerCountry);
                bw.Write(m_attackTime);

                m_baseData.Write(bw);
                // Clan data is always written here, which matches Load reading it for every
                // version from 11 up.
                m_baseData.GetClanData().Write(bw);
                m_rewards.Write(bw);
                m_tankInventory.Write(bw);

                bw.Write(m_spawnPoints.Count);
                foreach (UnityEngine.Vector3 p in m_spawnPoints)
                {
                    bw.Write(p.x);
                    bw.Write(p.y);
                    bw.Write(p.z);
                }

                bw.Write(m_events.Count);
                for (int i = 0; i < m_events.Count; ++i)
                {
                    m_events[i].Write(bw);
                }

                // Written only for clan members, the same condition Load checks before reading
                // this section.
                if (m_baseData.GetClanData().IsInClan())
                {
                    ClanDataController.Instance().WriteReplayClanData(bw, m_baseData.GetClanData().GetClanId());
                }

                // The skin comes last, which lets Load treat a failed read at this point as an
                // older replay.
                bw.Write(m_baseData.GetSkin());
            }

            // Called after the zlib stream is disposed, which flushes the compressed data into the
            // memory stream.
            return ms.ToArray();
        }
    }

    public int GetUniqueTimestamps()
    {
        // Each event time is checked against the list, so cost grows with the square of the event
        // count.
        List<float> uniqueTimestamps = new List<float>();

        foreach (Event evt in m_events)
        {
            if (!uniqueTimestamps.Contains(evt.m_time))
            {
                uniqueTimestamps.Add(evt.m_time);
            }
        }

        return uniqueTimestamps.Count;
    }
}
