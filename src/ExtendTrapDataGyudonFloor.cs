using System;
using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// 拡張トラックパラメータ クラス
/// トラックの固有情報を定義し、セットする場合に情報を渡す為のプログラム
/// </summary>
public class ExtendTrapDataGyudonFloor : EnemyTrapTypeParam
{
	#region 基本情報

	/// <summary>
	/// トラップタイプ
	/// </summary>
	public override EnemyTrapData.Type type { get { return EnemyTrapData.Type.GyudonFloor; } }
	/// <summary>
	/// 基本トラップタイプ
	/// </summary>
	public override EnemyTrapData.Type baseTrapType { get { return EnemyTrapData.Type.GyudonFloor; } }

	#endregion

	#region システム情報

	/// <summary>
	/// 衝突判定半径
	/// </summary>
	public override float hitRadius { get { return 5.0f; } }
	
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
	public override bool isHitAreaCenterFoot { get { return true; } }

	#endregion

	#region バトル情報

	/// <summary>
	/// 再生されるアニメーションID
	/// </summary>
	public override RingExObj.EXOBJANMID animeId { get { return RingExObj.EXOBJANMID.GYUDONFLOOR; } }
	/// <summary>
	/// 表示サイズ
	/// </summary>
	public override float dispScale { get { return 1.0f; } }
	/// <summary>
	/// 敵味方表示でソートするか
	/// </summary>
	public override bool isSortDisp { get { return false; } }
	/// <summary>
	/// 起動直後に衝突判定を行うか
	/// </summary>
	public override bool isShotStartHit { get { return true; } }

	#endregion

	#region 特殊ステータス

	/// <summary>
	/// 回転ギミックか
	/// </summary>
	public override bool isRoundGimmick { get { return true; } }
	#endregion

	#region アニメ情報

	/// <summary>
	/// アニメの登場を再生する
	/// </summary>
	public override void SetAnimeIN(int _objId, Vector2 _stpos, Vector2 _edpos, int _turn)
	{
		// This is identical to the directional floor; only the type and animation id differ.
		RingExObjManager.GetExObj(_objId).G_HitCount = _turn;
		// It reuses the directional floor entry animation and its 1.4 duration.
		RingExObjManager.GetExObj(_objId).SetAnimeDirectionalFloorIN(_stpos, _edpos, 1.4f);
	}
	/// <summary>
	/// アニメの退場を再生する
	/// </summary>
	public override void SetAnimeOUT(int _objId)
	{
		// It reuses the directional floor exit and its 2 duration.
		RingExObjManager.GetExObj(_objId).SetAnimeDirectionalFloorOUT(2f);
	}

	#endregion
}
