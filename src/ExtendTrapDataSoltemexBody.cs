using System;
using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// 拡張トラックパラメータ クラス
/// トラックの固有情報を定義し、セットする場合に情報を渡す為のプログラム
/// </summary>
public class ExtendTrapDataSoltemexBody : EnemyTrapTypeParam
{
	#region 基本情報

	/// <summary>
	/// トラップタイプ
	/// </summary>
	public override EnemyTrapData.Type type { get { return EnemyTrapData.Type.SoltemexBody; } }
	/// <summary>
	/// 基本トラップタイプ
	/// </summary>
	public override EnemyTrapData.Type baseTrapType { get { return type; } }

	#endregion

	#region システム情報

	/// <summary>
	/// 衝突判定半径
	/// </summary>
	public override float hitRadius { get { return 35.0f; } }
	/// <summary>
	/// オブジェクトの深度をソートに使用するか
	/// </summary>
	public override bool enableSortDepth { get { return true; } }
	/// <summary>
	/// 衝突時に反発させるか
	/// </summary>
	public override bool isBound { get { return true; } }
	/// <summary>
	/// 衝突時に衝突したトラックを削除するか
	/// </summary>
	public override bool canBreak { get { return true; } }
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
	public override RingExObj.EXOBJANMID animeId { get { return RingExObj.EXOBJANMID.JELLYBODY; } }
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

	#region アニメ情報

	/// <summary>
	/// アニメの登場を再生する
	/// </summary>
	public override void SetAnimeIN(int _objId, Vector2 _stpos, Vector2 _edpos, int _turn)
	{
		// The turn count goes into G_HitCount, not G_ObjLifeTime, so this trap counts hits rather
		// than running on a lifetime timer.
		RingExObjManager.GetExObj(_objId).G_HitCount = _turn;
		// This entry animates from the start to the end position over 0.5; the exit below uses the
		// same 0.5, so change both together to keep them matched.
		RingExObjManager.GetExObj(_objId).SetAnimeSoltemexBodyIN(_stpos, _edpos, 0.5f);
	}
	/// <summary>
	/// アニメの退場を再生する
	/// </summary>
	public override void SetAnimeOUT(int _objId)
	{
		// The exit duration is 0.5, the same as the entry; SetNoAnimeIN has no exit of its own, so
		// this exit also closes traps placed without animation.
		RingExObjManager.GetExObj(_objId).SetAnimeSoltemexBodyOUT(0.5f);
	}

	/// <summary>
	/// アニメなしの登場を再生する
	/// </summary>
	public override void SetNoAnimeIN(int _objId, Vector2 _edpos, int _turn)
	{
		// The no-animation path must set G_HitCount exactly as SetAnimeIN does, or a trap placed
		// without animation would start with a different count.
		RingExObjManager.GetExObj(_objId).G_HitCount = _turn;
		// Only the end position is passed, since with no animation the trap appears directly where
		// it is placed.
		RingExObjManager.GetExObj(_objId).SetNoAnimeSoltemexBodyIN(_edpos);
	}

	#endregion
}
