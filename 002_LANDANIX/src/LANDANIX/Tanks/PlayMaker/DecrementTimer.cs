/*
 * Counts a PlayMaker float variable down by frame time on each update and fires an event when it
 * crosses from positive to zero or below. Unless negative time is allowed, the timer is clamped to
 * 0 and the action finishes at that point.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Tooltip = HutongGames.PlayMaker.TooltipAttribute;

namespace LANDANIX.Tanks.PlayMaker
{
	/// <summary>
	/// Decrements the timer variable by the gain variable
	/// </summary>
	public class DecrementTimer : FsmStateAction
	{
		[UIHint(UIHint.Variable)]
		[RequiredField]
		public FsmFloat m_timer;
		[Tooltip("Event to fire when the timer hits 0")]
		public FsmEvent m_timerHitZeroEvent;
		[Tooltip("Is the timer allowed to continue decrementing below 0")]
		public bool m_allowNegativeTime;
		[Tooltip("Should the event fire if the timer is below or at 0 when the action starts")]
		public bool m_checkTimeOnEnter = true;

		public override void OnEnter()
		{
			if (m_checkTimeOnEnter)
			{
				if (m_timer.Value <= 0)
				{
					TimerEvent();
				}
			}
		}

		public override void OnUpdate()
		{
			float prevValue = m_timer.Value;

			if (m_allowNegativeTime || prevValue > 0)
			{
				m_timer.Value -= Time.deltaTime;
			}
			// Fires only on the frame it crosses zero. With negative time allowed, the event is
			// therefore sent once rather than on every frame below zero.
			if (prevValue > 0 && m_timer.Value <= 0)
			{
				TimerEvent();
			}
		}

		private void TimerEvent()
		{
			if (m_allowNegativeTime)
			{
				Fsm.Event(m_timerHitZeroEvent);
			}
			else
			{
				m_timer.Value = 0f;
				Fsm.Event(m_timerHitZeroEvent);
				Finish();
			}
		}
	}
}
