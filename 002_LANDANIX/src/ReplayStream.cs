/*
 * Holds the state shared by recording and playback, namely base data, tank inventory, player
 * details, rewards, spawn points and the list of timed events. The nested Event class writes and
 * reads a single event as time, target id, message name and a type-tagged parameter list through
 * the ReplayManager's ParamSerialiser, and delivers it at playback as a message to the matching
 * replayable object.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public abstract class ReplayStream
{
    protected const int VERSION = 16;

    protected class Event
    {
        public float m_time = -1;
        public int m_target = -1;
        public string m_message;
        public List<object> m_params;

        public Event()
        {
            // Events built for reading start with an empty list that Read then replaces.
            m_params = new List<object>();
        }

        public Event(float time, int target, string message, List<object> parameters)
        {
            m_time = time;
            m_target = target;
            m_message = message;
            m_params = parameters;
        }

        public void Read(BinaryReader br)
        {
            m_time = br.ReadSingle();
            m_target = br.ReadInt32();
            m_message = br.ReadString();

            int paramCount = br.ReadInt32();
            // Each parameter is stored as a type byte followed by its value; the byte selects
            // which object the serialiser creates before reading into it.
            m_params = new List<object>(paramCount);
            for (int i = 0; i < paramCount; ++i)
            {
                object obj = ReplayManager.Instance().ParamSerialiser.CreateType(br.ReadByte());
                m_params.Add(ReplayManager.Instance().ParamSerialiser.Read(br, obj));
            }
        }

        public void Write(BinaryWriter bw)
        {
            bw.Write(m_time);
            bw.Write(m_target);
            bw.Write(m_message);

            // A null parameter list is written as a count of 0, so it reads back as an empty list.
            int paramCount = (m_params == null) ? 0 : m_params.Count;
            bw.Write(paramCount);

            for (int i = 0; i < paramCount; ++i)
            {
                if (m_params[i] == null)
                {
                    Debug.LogError("NULL PARAM: " + i + " on message: " + m_message);
                    // Replaces the null in the event's own list so a type id can be written; the
                    // event then holds an empty string from this point on.
                    m_params[i] = string.Empty;
                }
                int id = ReplayManager.Instance().ParamSerialiser.GetTypeID(m_params[i].GetType());
                bw.Write((byte)id);
                ReplayManager.Instance().ParamSerialiser.Write(bw, m_params[i]);
            }
        }

        public void Playback()
        {
            ReplayableObject targetObj = ReplayUtils.GetReplayableObject(m_target);
            if (targetObj != null)
            {
                // The whole parameter list goes as one message argument, and an event whose target
                // id matches no object is skipped.
                targetObj.SendMessage(m_message, m_params);
            }
        }
    }

    protected BaseData m_baseData;
    protected TankInventory m_tankInventory;

    protected string m_attackerName;
    protected string m_attackerCountry;
    protected int m_attackTime;

    protected GetAttackDataLogic.AttackResults m_rewards;
    protected List<UnityEngine.Vector3> m_spawnPoints;

    /// <summary>
    /// Starts empty, is filled by RecordStream.AddEvent, and is replaced whole by
    /// PlaybackStream.Load.
    /// </summary>
    protected List<Event> m_events = new List<Event>();
}
