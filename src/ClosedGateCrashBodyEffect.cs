/*
 * Scales the body part of a crash effect from character statuses. Setting UserStatus fixes a
 * normalising scale on normalizeScaleBase, and SetBodyScale then stretches the body vertically
 * from the user's chrScale, so UserStatus should be set before SetBodyScale is called.
 */
using UnityEngine;

using Beltelio.Scene;

/// <summary>
/// ClosedGateのキャラクターがクラッシュする時のBody側の演出
/// </summary>
public class ClosedGateCrashBodyEffect : BaseScript
{
	/// <summary> キャラの頭サイズ基準サイズ </summary>
	private const float NormalizeScale = 2.5510204f;

	/// <summary> 计算基于程序 用于标准化身体比例的正常比例尺 </summary>
	[SerializeField]
	private Transform				normalizeScaleBase	= null;
	/// <summary> 胴体の親 </summary>
	[SerializeField]
	private Transform				body				= null;

	/// <summary> 自キャラのステータス </summary>
	private ChrStatus				_userStatus			= null;

	public ChrStatus UserStatus
	{
		private get { return _userStatus; }
		set
		{
			_userStatus = value;
			// 身体部分については何もやらず自キャラのスケールで割った正規化パラメータをセットする
			var _normalizeScale = ClosedGateCrashBodyEffect.NormalizeScale / _userStatus.chrScale;
			normalizeScaleBase.localScale = new Vector3(_normalizeScale, _normalizeScale, 1f); 
		}
	}
	/// <summary> 相手キャラのステータス </summary>
	public ChrStatus TargetStatus { private get; set; }

	/// <summary> body部分の基本サイズ </summary>
	public Vector3 BaseScale
	{
		get
		{
			var _vec = Vector3.one;
			if (UserStatus != null)
			{
				var val = UserStatus.chrScale;
				_vec = new Vector3(val, val, 1);
			}
			return _vec;
		}
	}

	public void SetBodyScale(float _scale)
	{
		var _vec = BaseScale;
		// With chrScale 2 and _scale 3 the body becomes (2, 6, 1); without a user status the base
		// is (1, 1, 1).
		_vec.y *= _scale;
		body.localScale = _vec;
	}
}
