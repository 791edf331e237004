// Stand-in for PlayMaker (the state-machine plug-in): the action base, an FSM that runs the actions
// of the state it enters (OnEnter, then OnUpdate each frame until Finish) and records the events
// it is sent, and the variable types and attributes. Only the members the scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker;

public class PlayMakerFSM : MonoBehaviour
{
    public Fsm Fsm { get; } = new Fsm();

    void Awake() => Fsm.GameObject = gameObject;
    void Update() => Fsm.Update();
}

public class Fsm
{
    List<FsmStateAction> m_actions = new List<FsmStateAction>();
    public GameObject GameObject { get; set; }
    public List<FsmEvent> Events { get; } = new List<FsmEvent>();

    public void EnterState(params FsmStateAction[] actions)
    {
        m_actions = new List<FsmStateAction>(actions);
        foreach (FsmStateAction action in actions)
        {
            action.Fsm = this;
            action.Finished = false;
            action.OnEnter();
        }
    }

    public void Update()
    {
        foreach (FsmStateAction action in m_actions.ToArray()) if (!action.Finished) action.OnUpdate();
    }

    /// <summary>
    /// PlayMaker's Fsm.Event passes the event to the active state, which may then take a
    /// transition; this stub only appends it to Events.
    /// </summary>
    public void Event(FsmEvent fsmEvent) => Events.Add(fsmEvent);
}

public abstract class FsmStateAction
{
    public Fsm Fsm { get; internal set; }
    public GameObject Owner => Fsm.GameObject;
    public bool Finished { get; internal set; }
    public virtual void OnEnter() { }
    public virtual void OnUpdate() { }
    public void Finish() => Finished = true;
}

public class FsmEvent
{
    public string Name { get; private set; }
    public FsmEvent(string name) => Name = name;
}

public class FsmBool
{
    public bool Value { get; set; }
    public static implicit operator FsmBool(bool value) { return new FsmBool { Value = value }; }
}

public class FsmFloat
{
    public float Value { get; set; }
    public static implicit operator FsmFloat(float value) { return new FsmFloat { Value = value }; }
}

public class FsmString
{
    public string Value { get; set; }
    public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
}

public class FsmGameObject
{
    public GameObject Value { get; set; }
    public static implicit operator FsmGameObject(GameObject value) { return new FsmGameObject { Value = value }; }
}

public enum UIHint { None, Variable }

[AttributeUsage(AttributeTargets.Field)]
public sealed class UIHintAttribute : Attribute
{
    public UIHintAttribute(UIHint hint) { }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class RequiredFieldAttribute : Attribute { }

[AttributeUsage(AttributeTargets.Field)]
public sealed class TooltipAttribute : Attribute
{
    public TooltipAttribute(string text) { }
}
