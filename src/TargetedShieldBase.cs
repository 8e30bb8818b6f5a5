/*
 * Base for shields placed around a target object; setting the target re-runs the overridable
 * layout step.
 */
using UnityEngine;

// base class for whole centered spotshield.
internal class TargetedShieldBase : BaseShield {

	[SerializeField]
	protected GameObject targetWidget;

	#region Property
	public virtual GameObject TargetWidget {
		set {
			targetWidget = value;
			AdjustShieldPosition();
		}
	}
	#endregion Property

	#region Method
	protected virtual void AdjustShieldPosition() {

	}
	#endregion Method
}
