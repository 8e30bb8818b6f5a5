using System;
using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// 拡張トラックパラメータ クラス
/// トラックの固有情報を定義し、セットする場合に情報を渡す為のプログラム
/// </summary>
public class ExtendTrapDataPopEnemyGimmick : EnemyTrapTypeParam
{
	#region 基本情報

	/// <summary>
	/// トラップタイプ
	/// </summary>
	public override EnemyTrapData.Type type { get { return EnemyTrapData.Type.PopEnemyGimmick; } }
	/// <summary>
	/// 基本トラップタイプ
	/// </summary>
	public override EnemyTrapData.Type baseTrapType { get { return EnemyTrapData.Type.PopEnemyGimmick; } }

	#endregion

	#region システム情報

	/// <summary>
	/// 衝突判定半径
	/// </summary>
	public override float hitRadius { get { return 0.0f; } }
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
	public override RingExObj.EXOBJANMID animeId { get { return RingExObj.EXOBJANMID.POPENEMYGIMMICK; } }
	/// <summary>
	/// 表示サイズ
	/// </summary>
	public override float dispScale { get { return 1.0f; } }
	/// <summary>
	/// 敵味方表示でソートするか
	/// </summary>
	public override bool isSortDisp { get { return false; } }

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
	/// 削除処理の優先順位を設定
	/// これがtrueのアイテムは削除しない
	/// </summary>
	public override bool isFixPriority { get { return true; } }

	#endregion

	#region アニメ情報

	/// <summary>
	/// アニメの登場を再生する
	/// </summary>
	public override void SetAnimeIN(int _objId, Vector2 _stpos, Vector2 _edpos, int _turn)
	{
		// The animated entry stores the turn count as a hit count, while the no-animation entry
		// below stores it as a lifetime, so the two paths are not interchangeable.
		RingExObjManager.GetExObj(_objId).G_HitCount = _turn;
		// The position is snapped to the nearest image post id, because the spawn animation takes
		// a post id rather than coordinates.
		int postId = NIKU_DATA.GetNearestImagePostId(_edpos);
		RingExObjManager.GetExObj(_objId).SetAnimePopEnemyGimmickIN(postId);
	}

	/// <summary>
	/// アニメなしの登場を再生する
	/// </summary>
	public override void SetNoAnimeIN(int _objId, Vector2 _edpos, int _turn)
	{
		// Unlike SetAnimeIN, this stores the turn count in G_ObjLifeTime and does not set
		// G_ObjLifeFlag.
		RingExObjManager.GetExObj(_objId).G_ObjLifeTime = _turn;
		// Both entry paths look up the post id the same way and then play the same animation.
		int postId = NIKU_DATA.GetNearestImagePostId(_edpos);
		RingExObjManager.GetExObj(_objId).SetAnimePopEnemyGimmickIN(postId);
	}
	/// <summary>
	/// アニメの退場を再生する
	/// </summary>
	public override void SetAnimeOUT(int _objId)
	{
		// No duration is passed to this exit.
		RingExObjManager.GetExObj(_objId).SetAnimePopEnemyGimmickOUT();
	}

	#endregion
}
