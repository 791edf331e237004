/*
 * Fills a unit details panel from a TankDefinition with stat bars, a title, flavour text, an icon
 * and a 3D model. Awake must run first, because it maps each stat type to its bar and caches each
 * bar's name label and slider. SetTank then reads those caches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnitStatsScreen : MonoBehaviour
{
	[Serializable]
	public class StatBar
	{
		public List<TankStore.UiStatType> m_stats;

		public GameObject m_gameObject;

		[HideInInspector]
		public UILabel m_nameLabel;

		[HideInInspector]
		public UISlider m_slider;
	}

	public StatBar[] m_statBars;

	public UILabel titleLabel;

	public UISprite tankIconSprite;

	/// <summary>
	/// Built in Awake. If a stat appears in more than one bar, the last bar listed wins.
	/// </summary>
	private Dictionary<TankStore.UiStatType, StatBar> m_statBarForStat = new Dictionary<TankStore.UiStatType, StatBar>();

	private Transform m_vehicleNode;

	private GameObject m_vehicle;

	private UILabel m_tankDetailsLabel;

	private void Awake()
	{
		foreach (StatBar statBar in m_statBars)
		{
			foreach (TankStore.UiStatType stat in statBar.m_stats)
			{
				m_statBarForStat[stat] = statBar;
			}
			statBar.m_nameLabel = GameObjectUtils.GetChildComponent<UILabel>(statBar.m_gameObject.transform, "CODE_PropertyName");
			statBar.m_slider = GameObjectUtils.GetChildComponent<UISlider>(statBar.m_gameObject.transform, "NewAmount");
		}
		m_vehicleNode = GameObjectUtils.FindChildTransform(transform, "Vehicles");
		m_tankDetailsLabel = GameObjectUtils.GetChildComponent<UILabel>(transform, "TankDetailsLabel");
	}

	public void SetTank(TankDefinition activeTank)
	{
		List<TankStore.UiStatType> activeStatTypes = TankStore.GetUnitStatTypes(activeTank.m_type);
		foreach (StatBar bar in m_statBars)
		{
			// A bar is shown when any of its stats belongs to the unit type. For example, a bar
			// grouping Damage and FireRate stays visible if the unit has just one of them.
			bar.m_gameObject.SetActive(bar.m_stats.Exists(stat => activeStatTypes.Contains(stat)));
		}
		foreach (TankStore.UiStatType statType in activeStatTypes)
		{
			StatBar statBar = m_statBarForStat[statType];
			// The key is built from the enum name, so Damage gives "TEXT_Damage_Stat".
			statBar.m_nameLabel.text = Localization.Get("TEXT_" + statType + "_Stat");
		}
		// These five sliders are set for every unit, even on hidden bars. Each of these stats must
		// therefore be mapped to some bar, or the dictionary lookup throws.
		m_statBarForStat[TankStore.UiStatType.Damage].m_slider.sliderValue = activeTank.m_uiStats.damage;
		m_statBarForStat[TankStore.UiStatType.Range].m_slider.sliderValue = activeTank.m_uiStats.range;
		m_statBarForStat[TankStore.UiStatType.Speed].m_slider.sliderValue = activeTank.m_uiStats.speed;
		m_statBarForStat[TankStore.UiStatType.Health].m_slider.sliderValue = activeTank.m_uiStats.health;
		m_statBarForStat[TankStore.UiStatType.FireRate].m_slider.sliderValue = activeTank.m_uiStats.fireRate;
		titleLabel.text = activeTank.m_niceName;
		m_tankDetailsLabel.text = Localization.Get("TEXT_UnitFlavourText_" + activeTank.m_type);
		TankSpriteUtils.SetSpriteForTank(tankIconSprite, activeTank);
		SetUpTankModel(activeTank);
	}

	private void SetUpTankModel(TankDefinition activeTank)
	{
		if (m_vehicle != null)
		{
			// Destroy is deferred to the end of the frame, so the old model and the new one
			// briefly exist together.
			Destroy(m_vehicle);
		}
		GameObject prefab = Resources.Load("Frontend/Vehicles/" + activeTank.ID) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("Unable to find frontend vehicle for " + activeTank.ID);
		}
		else
		{
			m_vehicle = Instantiate(prefab);
			// Setting transform.parent keeps the world position, so local scale, position and
			// rotation are reset afterwards to place the model exactly on the node.
			m_vehicle.transform.parent = m_vehicleNode;
			m_vehicle.transform.localScale = Vector3.one;
			m_vehicle.transform.localPosition = Vector3.zero;
			m_vehicle.transform.localRotation = Quaternion.identity;
		}
	}
}
