using System;
using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// 拡張トラックパラメータ クラス
/// トラックの固有情報を定義し、セットする場合に情報を渡す為のプログラム
/// </summary>
public class ExtendTrapDataWarpAddDamage : EnemyTrapTypeParam {
	#region プロパティ, インデクサ

	/// <summary>
	/// トラップタイプ
	/// </summary>
	public override EnemyTrapData.Type type { get { return EnemyTrapData.Type.WarpAddDamage; } }
	/// <summary>
	/// 基本トラップタイプ
	/// </summary>
	public override EnemyTrapData.Type baseTrapType { get { return EnemyTrapData.Type.Warp; } }

	/// <summary>
	/// 衝突判定半径
	/// </summary>
	public override float hitRadius { get { return 33.75f; } }
	/// <summary>
	/// 衝突時に反発させるか
	/// </summary>
	public override bool isBound { get { return false; } }
	/// <summary>
	/// 衝突時に衝突したトラックを削除するか
	/// </summary>
	public override bool canBreak { get { return false; } }
	/// <summary>
	/// 破壊された時に耐久力信頼度を減少させる量
	/// </summary>
	public override int durability { get { return 0; } }
	/// <summary>
	/// 衝突判定をオブジェクトの足元にするか
	/// </summary>
	public override bool isHitAreaCenterFoot { get { return false; } }

	#endregion

	#region バトル情報

	/// <summary>
	/// 再生されるアニメーションID
	/// </summary>
	public override RingExObj.EXOBJANMID animeId { get { return RingExObj.EXOBJANMID.BLACKHOLEDAMAGE; } }
	/// <summary>
	/// 表示サイズ
	/// </summary>
	public override float dispScale { get { return 1.0f; } }
	/// <summary>
	/// 敵味方表示でソートするか
	/// </summary>
	public override bool isSortDisp { get { return true; } }
	/// <summary>
	/// 起動直後に衝突判定を行うか
	/// </summary>
	public override bool isShotStartHit { get { return true; } }

	#endregion

}
