/*
 * Pops up the player's rank on one of four region leaderboards from time to time, moving to the
 * next board on each attempt. Update works as a timer: the first attempt comes 5 seconds after
 * Awake, a shown message hides about 5 seconds later, and the next attempt then waits 20 seconds,
 * while a failed attempt retries after 5. Nothing happens while the player has no medals or a
 * tutorial lesson is running.
 */
using UnityEngine;
using System.Collections;

class LeaderboardUpdateWidget : MonoBehaviour
{
	// Public
	public 	string		m_transitionInAnimation = string.Empty;
	public 	string		m_transitionOutAnimation = string.Empty;
	
	// Private
	private UILabel 	m_label = null;
	private Animation 	m_animation;
	/// <summary>
	/// Game time of the next show or hide check.
	/// </summary>
	private float		m_nextChange = -1.0f;
	private bool		m_showing = false;
	/// <summary>
	/// Index, 0 to 3, of the next leaderboard level to try.
	/// </summary>
	private int			m_levelToShow;
	
	private void Awake() 
	{
		m_animation = gameObject.GetComponentInChildren<Animation>();
		m_label = GameObjectUtils.GetChildComponent<UILabel>(transform, "MessageLabel");
		m_nextChange =  Time.time + 5.0f;
	}
	
	void OnEnable() 
	{
		m_showing = false;
		// The children start hidden each time the widget is enabled.
		GameObjectUtils.EnableChildren(transform, false, true);
	}

	void Update()
	{
		// Don't show until they've joined.
		if ( PlayerData.GetMedals() == 0 )
		{
			return ;
		}
		if ( TutorialController.Instance().IsInLesson() )
		{
			return ;
		}

		if (m_showing)
		{
			if ( Time.time > m_nextChange)
			{
				StartCoroutine( Hide() );
				m_nextChange = Time.time + 20.0f;
				m_showing = false;
			}
		}
		else if (Time.time > m_nextChange)
		{
			if ( SetupText() )
			{
				Show();
				m_showing = true;
			}
			m_nextChange = Time.time + 5.0f;  
		}
	}

	private bool SetupText()
	{
		// Player flitter between different scores.
		eLeaderboardLevel level = (eLeaderboardLevel)m_levelToShow;
		// Advances before the rank check, so a board with no rank is passed over on the next
		// attempt: 0, 1, 2, 3, 0 and so on.
		m_levelToShow = (m_levelToShow + 1) % 4;
		
		string id = PlayerData.GetRegionData().GetLeaderboardID(level);
		// A GetRank result of -1 gives rank 0 and no message; a result of 2 shows "3" plus its
		// suffix, then the board name.
		int rank = (PlayerLeaderboardCache.Instance().GetRank( id)+1);
		if ( rank > 0 )
		{
			string name = PlayerData.GetRegionData().GetLeaderboardName(level);
			m_label.text = rank + NGUIUtils.GetSuffixForNumber(rank) + " - " + name;
			return true;
		}
		else
		{
			return false;
		}
	}
	
	private void Show()
	{
		GameObjectUtils.EnableChildren(transform, true, true);
		var animState = m_animation[m_transitionInAnimation];
		animState.time = 0;
		m_animation.Play(m_transitionInAnimation);		
	}

	private IEnumerator Hide()
	{
		AnimationState state = m_animation[m_transitionInAnimation];
		state.time = 0;
		m_animation.Play(m_transitionOutAnimation);
		// The children are hidden only after the out animation finishes.
		while (m_animation.isPlaying)
		{
			yield return null;
		}
		GameObjectUtils.EnableChildren(transform, false, true);
	}
	
	void OnClick()
	{
	}
}
