/*
 * Defines a poison caltrop trap whose base type is the plain caltrop. It is a circle of radius 36
 * that does not bounce, costs 1 durability when broken, and is sorted in the ally/enemy display.
 * Both entrance paths, animated or not, give the object a lifetime in turns. SetAnimeAnti hands a
 * hit to the battle sequence's caltrop handler, and SetExtendDamage poisons the touched character.
 */
using System;
using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// 拡張トラックパラメータ クラス
/// トラックの固有情報を定義し、セットする場合に情報を渡す為のプログラム
/// </summary>
public class ExtendTrapDataPoisonMakibishi : EnemyTrapTypeParam {
	#region プロパティ, インデクサ

	/// <summary>
	/// トラップタイプ
	/// </summary>
	public override EnemyTrapData.Type type { get { return EnemyTrapData.Type.PoisonMakibishi; } }
	/// <summary>
	/// 基本トラップタイプ
	/// </summary>
	public override EnemyTrapData.Type baseTrapType { get { return EnemyTrapData.Type.Makibishi; } }

	/// <summary>
	/// 衝突判定半径
	/// </summary>
	public override float hitRadius { get { return 36.0f; } }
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
	public override int durability { get { return 1; } }
	/// <summary>
	/// 衝突判定をオブジェクトの足元にするか
	/// </summary>
	public override bool isHitAreaCenterFoot { get { return false; } }

	#endregion

	#region バトル情報

	/// <summary>
	/// 再生されるアニメーションID
	/// </summary>
	public override RingExObj.EXOBJANMID animeId { get { return RingExObj.EXOBJANMID.POISONMAKIBISHI; } }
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

	#region public / virtual メソッド

	/// <summary>
	/// アニメの登場を再生する
	/// </summary>
	public override void SetAnimeIN(int _objId, Vector2 _stpos, Vector2 _edpos, int _turn) {
		// As with the spider web, _turn becomes the lifetime and the next line sets the lifetime
		// flag before the caltrop entrance animation plays from _stpos to _edpos.
		RingExObjManager.GetExObj(_objId).G_ObjLifeTime = _turn;
		RingExObjManager.GetExObj(_objId).G_ObjLifeFlag = true;
		RingExObjManager.GetExObj(_objId).SetAnimeMakibishiIn(_stpos, _edpos);
	}
	/// <summary>
	/// アニメの退場を再生する
	/// </summary>
	public override void SetAnimeOUT(int _objId) {
			RingExObjManager.GetExObj(_objId).SetAnimeMakibishiOUT(0.5f);
	}

	/// <summary>
	/// アニメの攻撃キャラ側を実行する
	/// </summary>
	public override void SetAnimeAnti(RingExObj _tmpObj, int _chrId) {
		// The attacking character's side of the hit is left entirely to the battle sequence, which
		// receives this trap object and the character id.
		SeqBattle.Instance._ExeAntiMakibishi(_tmpObj, _chrId);
	}

	/// <summary>
	/// 別途ダメージを与える処理(状態異常を与える)
	/// </summary>
	public override void SetExtendDamage(RingExObj _tmpObj, int _chrId) {
		int atkPow, poisonValue;

		// The source order is the same as the spider web's, but the non-PvP branch here reads the
		// linked character's attack power instead of a stage ability value.
		if (_tmpObj.G_PopNoEnemyGimmickTurn > 0) {//一時的に無限湧きトラップと同化してる場合
			poisonValue = _tmpObj.GetPopNoEnemyGimmickValue;

			//対戦モード時は、配置されたキャラのデータを取得して、効果を割り出す
		} else if (SeqBattle.isPvpMode) {
			poisonValue = (int)RingGimicPvP.Instance.GetGimicValue(_tmpObj.G_LinkSlotID);
		} else {
			// The int cast truncates the attack power, so an atkpow of 150.7 gives a poison value
			// of 150.
			atkPow = (int)SeqBattle.GetChrStatus(_tmpObj.G_LinkSlotID).atkpow;
			poisonValue = atkPow;
		}
		// The same fixed arguments are passed in every branch, so only poisonValue varies.
		SeqBattle.GetChrBall(_chrId).SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.POISON, 4, poisonValue, false, _chrId, -1);
	}

	/// <summary>
	/// アニメなしの登場を再生する
	/// </summary>
	public override void SetNoAnimeIN(int _objId, Vector2 _edpos, int _turn) {
		// The object is fetched once and reused for every step, whereas SetAnimeIN looks it up
		// again for each assignment.
		RingExObj tmpTrap = RingExObjManager.GetExObj(_objId);
		tmpTrap.G_ObjLifeTime = _turn;
		tmpTrap.G_ObjLifeFlag = true;
		tmpTrap.SetNoAnimeCommonIN(_edpos);
		// This path has no entrance animation; after placing the object at _edpos, it is the only
		// one here that turns on the shadow.
		tmpTrap.ShadowOn();
	}

	#endregion
}
