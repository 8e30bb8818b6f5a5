using System;
using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// 拡張トラックパラメータ クラス
/// トラックの固有情報を定義し、セットする場合に情報を渡す為のプログラム
/// </summary>
public class ExtendTrapDataSunaJigoku : EnemyTrapTypeParam
{
	#region 基本情報

	/// <summary>
	/// トラップタイプ
	/// </summary>
	public override EnemyTrapData.Type type { get { return EnemyTrapData.Type.SunaJigoku; } }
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
	public override RingExObj.EXOBJANMID animeId { get { return RingExObj.EXOBJANMID.SANDHELL; } }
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
		// The turn count goes into G_HitCount, as in the other hit-counted traps, rather than into
		// a lifetime.
		RingExObjManager.GetExObj(_objId).G_HitCount = _turn;
		// Unlike the jelly body entry, the start position is not used here; the trap only appears
		// at the end position over 0.5.
		RingExObjManager.GetExObj(_objId).SetAnimeSunaJigokuIN(_edpos, 0.5f);
	}
	/// <summary>
	/// アニメの退場を再生する
	/// </summary>
	public override void SetAnimeOUT(int _objId)
	{
		// The exit uses the same 0.5 duration as the animated entry.
		RingExObjManager.GetExObj(_objId).SetAnimeSunaJigokuOUT(0.5f);
	}

	/// <summary>
	/// アニメなしの登場を再生する
	/// </summary>
	public override void SetNoAnimeIN(int _objId, Vector2 _edpos, int _turn)
	{
		// G_HitCount is set here just as in SetAnimeIN, so both entry paths leave the same count.
		RingExObjManager.GetExObj(_objId).G_HitCount = _turn;
		// The trap is placed at the end position with no entry motion.
		RingExObjManager.GetExObj(_objId).SetNoAnimeSunaJigokuIN(_edpos);
	}

	#endregion
}
