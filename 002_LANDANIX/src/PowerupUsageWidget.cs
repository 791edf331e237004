/*
 * Briefly shows an icon for each powerup the player uses, listening to the powerup data's event
 * only while enabled.
 */
using UnityEngine;
using System.Collections;

public class PowerupUsageWidget : MonoBehaviour 
{
	UISprite m_icon;
	Animation m_animation;
	GameObject m_child;
	
	public float m_activeTime = 3.0f;
	
	private void Awake() 
	{
		m_icon = gameObject.GetComponentInChildren<UISprite>();
		m_animation = gameObject.GetComponentInChildren<Animation>();
		// The first child is the panel being toggled, and it is hidden on every enable and
		// disable.
		m_child = transform.GetChild(0).gameObject;
	}
	
	private void OnEnable() 
	{
		PlayerData.GetPowerupData().m_powerupUsedEvents += OnPowerupUsed;
		m_child.SetActive(false);
	}
	
	private void OnDisable() 
	{
		// Unsubscribes only while the powerup data still exists.
		if (PlayerData.GetPowerupData() != null)
		{
			PlayerData.GetPowerupData().m_powerupUsedEvents -= OnPowerupUsed;
		}
		
		if (m_child != null)
		{
			m_child.SetActive(false);
		}
	}
	
	private void OnPowerupUsed(PowerupData.Powerup powerup) 
	{
		// Stopping the earlier coroutine restarts the timer, so a second powerup shows its icon
		// for a full m_activeTime from the latest use, 3 seconds by default.
		StopAllCoroutines();
		StartCoroutine(ShowPowerup(powerup));
	}
	
	private IEnumerator ShowPowerup(PowerupData.Powerup powerup) 
	{
		TankSpriteUtils.SetSpriteForPowerup(m_icon, powerup.m_powerupType);
		
		m_child.SetActive(true);
		m_animation.Play();
		yield return new WaitForSeconds(m_activeTime);
		m_child.SetActive(false);
	}
}
