/*
 * Fits a hold effect to two characters. The base is scaled by the attacker's chrScale and both
 * arms are shifted right for the target; the base can also be mirrored and the horizontal arm
 * stretched.
 */
using UnityEngine;

using Beltelio.Scene;

/// <summary>
/// ClosedGateのスリーパーの介錯演出
/// </summary>
public class SleeperHoldKaiEffect : BaseScript
{
	[SerializeField]
	private Transform holdBase = null;
	[SerializeField]
	private Transform vArm = null;
	[SerializeField]
	private Transform hArm = null;

	public void SetAttacker(ChrStatus _attacker)
	{
		var val = _attacker.chrScale;
		holdBase.localScale = new Vector3(val , val , 1);
	}

	public void SetTarget(ChrStatus _targetStatus)
	{
		var arm = Vector3.right;

		// A non-boss still moves the arms one unit, while a boss with chrScale 2 moves them 30;
		// the shift is added, so repeated calls accumulate.
		if(_targetStatus.isBoss)
			arm *= ( 15f * _targetStatus.chrScale );

		vArm.localPosition += arm;
		hArm.localPosition += arm;
	}

	public void FlipHold()
	{
		// Sets an absolute 180 degree turn about y, so calling it again does not flip back.
		holdBase.localRotation = Quaternion.AngleAxis(180f, Vector3.up);

	}
	public void SetHoldScale(float _scale)
	{
		hArm.localScale = new Vector3(_scale , 1 , 1);
	}
}
