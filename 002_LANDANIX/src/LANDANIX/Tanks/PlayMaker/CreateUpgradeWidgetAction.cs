using HutongGames.PlayMaker;
using UnityEngine;

namespace LANDANIX.Tanks.PlayMaker
{
	/// <summary>
	/// Create the upgrade widget underneath the VIEW_Upgrading parent of the fsm owner.
	/// </summary>
	public class CreateUpgradeWidgetAction : FsmStateAction
	{
		private bool m_created = false;

		public FsmBool m_isBuilding = true;

		public override void OnEnter()
		{
			// One-shot per action instance. Re-entering the state only finishes.
			if (m_created)
			{
				Finish();
				return;
			}

			m_created = true;

			GameObject upgradeWidgetPrefab;

			if (m_isBuilding.Value == true)
			{
				upgradeWidgetPrefab = Resources.Load("Buildings/CONSTRUCTION/UPGRADE", typeof(GameObject)) as GameObject;
			}
			else
			{
				upgradeWidgetPrefab = Resources.Load("Buildings/CONSTRUCTION/ROAD_UPGRADE", typeof(GameObject)) as GameObject;
			}

			Transform upgradingView = GameObjectUtils.FindChildTransform(this.Owner.transform, "VIEW_Upgrading");

			GameObject constructionWidget = GameObjectUtils.InstanitateUnderParent(upgradingView, upgradeWidgetPrefab);

			// hack to ensure widget is completely created before move
			// this stops the animation controller from being tracked to null
			while (constructionWidget.transform.childCount > 0)
			{
				constructionWidget.transform.GetChild(0).parent = upgradingView;
			}

			Finish();
		}
	}
}
