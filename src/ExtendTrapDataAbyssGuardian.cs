using System;
using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// 拡張トラックパラメータ クラス
/// トラックの固有情報を定義し、セットする場合に情報を渡す為のプログラム
/// </summary>
public class ExtendTrapDataAbyssGuardian : EnemyTrapTypeParam
{
	#region 基本情報

	/// <summary>
	/// トラップタイプ
	/// </summary>
	public override EnemyTrapData.Type type { get { return EnemyTrapData.Type.AbyssGuardian; } }
	/// <summary>
	/// 基本トラップタイプ
	/// </summary>
	public override EnemyTrapData.Type baseTrapType { get { return EnemyTrapData.Type.AbyssGuardian; } }

	#endregion

	#region システム情報

	/// <summary>
	/// 衝突判定半径
	/// </summary>
	public override float hitRadius { get { return 30.0f; } }
	/// <summary>
	/// 衝突時に反発させるか
	/// </summary>
	public override bool isBound { get { return true; } }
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
	public override RingExObj.EXOBJANMID animeId { get { return RingExObj.EXOBJANMID.ABYSSGUARDIAN; } }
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
	/// <summary>
	/// 回転する前に衝突判定を行うか
	/// </summary>
	public override bool isRoundBeforeSet { get { return true; } }
	/// <summary>
	/// 壁から誘爆を受けるか
	/// </summary>
	public override bool isBoundBrake { get { return false; } }

	#endregion

	#region アニメ情報

	/// <summary>
	/// アニメの登場を再生する
	/// </summary>
	public override void SetAnimeIN(int _objId, Vector2 _stpos, Vector2 _edpos, int _turn)
	{
		// The turn count is stored as the hit count, and the guardian appears at the end position
		// only.
		RingExObjManager.GetExObj(_objId).G_HitCount = _turn;
		RingExObjManager.GetExObj(_objId).SetAnimeAbyssGuardianIN(_edpos);
	}
	/// <summary>
	/// アニメの退場を再生する
	/// </summary>
	public override void SetAnimeOUT(int _objId)
	{
		// No duration is passed to this exit.
		RingExObjManager.GetExObj(_objId).SetAnimeAbyssGuardianOUT();
	}

	#endregion
}
