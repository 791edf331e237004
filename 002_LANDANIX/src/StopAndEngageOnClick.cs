/*
 * Halts a unit while a press is held on it so it can engage, and releases it on cancel or timeout.
 * Press and release send OnStopAndEngage and OnCancelStopAndEngage to the unit, which this
 * component also handles; entering a halt adds a PathFinder halt request and cancelling removes
 * it. In StopEngage mode the countdown pauses while a target exists and restarts when one is lost,
 * with warning-icon messages marking a halt without a target.
 */
using UnityEngine;

public class StopAndEngageOnClick : MonoBehaviour
{
  /// <summary>
  /// How long we should wait until stop and engage disabled if not target found
  /// </summary>
  public float m_clickStopTime = 5.0f;

  /// <summary>
  /// How long we should wait until stop and engage disabled if not target found
  /// </summary>
  private float m_waitTime = 5.0f;

  enum State
  {
    DontStop,
    Stop,
    StopEngage,
  }
  private State m_state = State.DontStop;

  private PathFinder m_pathfinder;

  private float m_waitTimeLeft = 0;

  private bool m_hadTarget;

  void Awake()
  {
    m_pathfinder = GetComponent<PathFinder>();
  }

  void OnPress(bool press)
  {
    if (!TutorialController.Instance().IsPathDraggingEnabled())
    {
      return;
    }

    if (Tweakables.Instance().m_disableManualUnitControl)
    {
      return;
    }

    if (press)
    {
      SendMessage("OnStopAndEngage", int.MaxValue);
    }
    else
    {
      SendMessage("OnCancelStopAndEngage");
    }
  }

  void Update()
  {
    if (m_state == State.DontStop)
      return;

    if (m_state == State.StopEngage)
    {
      bool hasTarget = GetComponent<BattleTargetChoice>().GetTarget() != null;
      if (hasTarget)
      {
        if (m_hadTarget == false)
        {
          m_hadTarget = true;
          SendMessage("OnHideWarningIcon");
        }
        return;
      }
      else
      {
        if (m_hadTarget == true)
        {
          m_hadTarget = false;
          m_waitTimeLeft = m_waitTime;
          SendMessage("OnShowWarningIcon");
        }
      }
    }

    // Reached every frame in Stop mode, and in StopEngage only without a target; reaching zero
    // cancels and lifts the halt.
    m_waitTimeLeft -= Time.deltaTime;
    if (m_waitTimeLeft <= 0.0f)
    {
      SendMessage("OnCancelStopAndEngage");
    }
  }

  void OnManualPath(Vector3[] path)
  {
    if (!enabled)
      return;

    SendMessage("OnCancelStopAndEngage");
  }

  void OnStopAndEngage(float time)
  {
    if (m_state == State.StopEngage)
      return;

    // Adding only from DontStop keeps a single halt request when Stop is upgraded to StopEngage.
    if (m_state == State.DontStop)
      m_pathfinder.AddHaltRequest(this);

    bool hasTarget = GetComponent<BattleTargetChoice>().GetTarget() != null;
    m_hadTarget = hasTarget;
    if (hasTarget)
    {
      SendMessage("OnHideWarningIcon");
    }
    else
    {
      SendMessage("OnShowWarningIcon");
    }

    m_state = State.StopEngage;
    m_waitTime = time;
    m_waitTimeLeft = time;
  }

  void OnStopAndDontEngage(float time)
  {
    // Ignored while already halted, so it never downgrades StopEngage or restarts a Stop timer.
    if (m_state != State.DontStop)
      return;

    m_pathfinder.AddHaltRequest(this);

    SendMessage("OnShowWarningIcon");

    m_state = State.Stop;
    m_waitTimeLeft = time;
  }

  void OnCancelStopAndEngage()
  {
    if (m_state == State.DontStop)
      return;

    m_pathfinder.RemoveHaltRequest(this);

    m_state = State.DontStop;

    SendMessage("OnHideWarningIcon");
  }

  void OnDestroyInBattle()
  {
    // Disabling stops Update, and OnManualPath then returns early without cancelling.
    enabled = false;
    SendMessage("OnHideWarningIcon");
  }
}
