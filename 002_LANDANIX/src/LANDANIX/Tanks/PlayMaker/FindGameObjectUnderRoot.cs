using UnityEngine;
using HutongGames.PlayMaker;

namespace LANDANIX.Tanks.PlayMaker
{
	/// <summary>
	/// Find game object with the specified name from the given root. 
	/// </summary>
	public class FindGameObjectUnderRoot : FsmStateAction
	{
		[UIHint(UIHint.Variable)]
		public FsmGameObject m_variable;

		public FsmGameObject m_root;

		public FsmString m_targetObjectName;

		public FsmBool m_mustBeEnabled = true;

		public override void OnEnter()
		{
			// find target object under root
			Transform target = GameObjectUtils.FindChildTransform(m_root.Value.transform, m_targetObjectName.Value);

			// When nothing matches, the variable keeps whatever value it had before.
			if(target != null)
			{
				// activeSelf checks only the target's own flag, not its parents'.
				if(!m_mustBeEnabled.Value || target.gameObject.activeSelf)
				{
					m_variable.Value = target.gameObject;
				}
			}

			Finish();
		}
	}
}
