/*
 * Places and scales the head and leg parts of a crash effect. Setting UserStatus scales both parts
 * by the user's chrScale, and SetPositionScale pushes the head left and the leg right by offsets
 * that grow with that scale. When the target's span is wider than the user's head-to-leg span, the
 * span is stretched to the target while the head-to-leg ratio is kept. UserStatus must be set
 * before the offsets are read.
 */
using UnityEngine;

using Beltelio.Scene;

/// <summary>
/// ClosedGateのキャラクターがクラッシュする時の演出
/// </summary>
public class ClosedGateCrashEffect : BaseScript
{
	/// <summary> Head位置 </summary>
	[SerializeField]
	private Transform	headPos	= null;
	/// <summary> Head拡大率 </summary>
	[SerializeField]
	private Transform	headScale = null;
	/// <summary> Head部分の基本移動量 </summary>
	[SerializeField]
	private float		baseHeadOffset;

	/// <summary> Leg位置 </summary>
	[SerializeField]
	private Transform	legPos	= null;
	/// <summary> Leg拡大率 </summary>
	[SerializeField]
	private Transform	legScale = null;
	/// <summary> Leg部分の基本移動量 </summary>
	[SerializeField]
	private float		baseLegOffset;

	/// <summary> 自キャラのステータス </summary>
	private ChrStatus	_userStatus = null;

	public ChrStatus UserStatus
	{
		set
		{
			_userStatus = value;
			var vec = new Vector3(_userStatus.chrScale , _userStatus.chrScale , 1);
			headScale.localScale = vec;
			legScale.localScale = vec;
		}
	}
	/// <summary> 相手キャラのステータス </summary>
	public ChrStatus TargetStatus { private get ; set ; }

	/// <summary> head部分の移動量 </summary>
	public float HeadOffset { get { return baseHeadOffset * _userStatus.chrScale; } }
	/// <summary> leg部分の移動量 </summary>
	public float LegOffset { get { return baseLegOffset * _userStatus.chrScale; } }

	public void SetPositionScale(float _scale)
	{
		float kancha_ = 62.72f;

		// The target's span is its sizeH times 0.8 and then doubled, so sizeH 50 gives 80; without
		// a target the fixed 62.72 is used.
		var targetHalfCha = TargetStatus == null ? kancha_ : TargetStatus.sizeH * 0.8f * 2f;
		var headLegDistance = _userStatus == null ? kancha_ : HeadOffset + LegOffset;
		var headRate = HeadOffset / (HeadOffset + LegOffset);
		var legRate = LegOffset / (HeadOffset + LegOffset);

		var _headOffs = HeadOffset;
		var _legOffs = LegOffset;

		// Example: head offset 20 and leg offset 30 give a span of 50, and a target span of 80 is
		// larger, so the head becomes 0.4 × 80 = 32 and the leg 0.6 × 80 = 48, before both are
		// multiplied by _scale.
		if(targetHalfCha > headLegDistance)
		{
			_headOffs = headRate * targetHalfCha;
			_legOffs = legRate * targetHalfCha;
		}
		headPos.localPosition = Vector3.left * _headOffs * _scale; 
		legPos.localPosition = Vector3.right * _legOffs * _scale;
	}
}
