using System;
using UnityEngine;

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

	public void ShowContextMenu(ContextMenuItems items) { throw new NotImplementedException(); }
}
