using System;
using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// 拡張トラックパラメータ クラス
/// トラックの固有情報を定義し、セットする場合に情報を渡す為のプログラム
/// </summary>
public class ExtendTrapDataWaxLarge : EnemyTrapTypeParam {
	#region プロパティ, インデクサ

	/// <summary>
	/// トラップタイプ
	/// </summary>
	public override EnemyTrapData.Type type { get { return EnemyTrapData.Type.WaxLarge; } }
	/// <summary>
	/// 基本トラップタイプ
	/// </summary>
	public override EnemyTrapData.Type baseTrapType { get { return EnemyTrapData.Type.Wax; } }

	/// <summary>
	/// 衝突判定半径
	/// </summary>
	public override float hitRadius { get { return 75.0f; } }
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
	#region プロパティ, インデクサ

	/// <summary>
	/// 再生されるアニメーションID
	/// </summary>
	public override RingExObj.EXOBJANMID animeId { get { return RingExObj.EXOBJANMID.WAX300; } }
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
	public override bool isShotStartHit { get { return false; } }

	#endregion

	#region アニメ情報

	/// <summary>
	/// アニメの登場を再生する
	/// </summary>
	public override void SetAnimeIN(int _objId, Vector2 _stpos, Vector2 _edpos, int _turn)
	{
		// This is the same lifetime setup as the medium wax; only the radius and the animation id
		// differ.
		RingExObjManager.GetExObj(_objId).G_ObjLifeTime = _turn;
		// The flag enables the expiry countdown for the lifetime set above.
		RingExObjManager.GetExObj(_objId).G_ObjLifeFlag = true;
		// It reuses the web entry animation and its 0.375 timing.
		RingExObjManager.GetExObj(_objId).SetAnimeKumoNoSuIN(_stpos, _edpos, 0.375f);
	}

	#endregion
}
