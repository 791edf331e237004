/*
 * Shows exactly the context-menu buttons whose flags are set and hides the rest;
 * OnClearContextMenu hides them all.
 */
using System;
using UnityEngine;

// The context menu's buttons are children named after the items.
public class ViewBaseScreen : MonoBehaviour
{
	[Flags]
	public enum ContextMenuItems
	{
		None = 0,
		Info = 1,
		Finish = 2,
		Reposition = 4,
		Upgrade = 8,
		Powerup = 16,
		UpgradeUnits = 32,
		RepairMetal = 64,
		RepairOil = 128
	}

	public void ShowContextMenu(ContextMenuItems items)
	{
		foreach (ContextMenuItems item in Enum.GetValues(typeof(ContextMenuItems)))
		{
			if (item != ContextMenuItems.None)
			{
				// Each flag is a single bit, so for example Upgrade | Powerup activates just the
				// children named Upgrade and Powerup.
				GameObjectUtils.FindChildGameObject(transform, item.ToString()).SetActive((items & item) != 0);
			}
		}
	}

	void OnClearContextMenu()
	{
		ShowContextMenu(ContextMenuItems.None);
	}
}
