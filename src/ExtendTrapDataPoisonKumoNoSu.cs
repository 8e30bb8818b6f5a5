/*
 * Defines a poison spider-web trap whose base type is the plain spider web. It is a circle of
 * radius 25 that neither bounces nor breaks, is checked for hits as soon as it is set, and carries
 * an additional effect. SetAnimeIN gives the placed object a lifetime in turns and plays the
 * shared web entrance animation. SetExtendDamage poisons the character it touches, taking the
 * poison strength from one of three sources.
 */
using System;
using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// 拡張トラックパラメータ クラス
/// トラックの固有情報を定義し、セットする場合に情報を渡す為のプログラム
/// </summary>
public class ExtendTrapDataPoisonKumoNoSu : EnemyTrapTypeParam
{
	#region 基本情報

	/// <summary>
	/// トラップタイプ
	/// </summary>
	public override EnemyTrapData.Type type { get { return EnemyTrapData.Type.PoisonKumoNoSu; } }
	/// <summary>
	/// 基本トラップタイプ
	/// </summary>
	public override EnemyTrapData.Type baseTrapType { get { return EnemyTrapData.Type.KumoNoSu; } }

	#endregion

	#region システム情報

	/// <summary>
	/// 衝突判定半径
	/// </summary>
	public override float hitRadius { get { return 25.0f; } }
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
	public override RingExObj.EXOBJANMID animeId { get { return RingExObj.EXOBJANMID.POISONSPIDERWEB; } }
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
	/// 追加効果があるか
	/// </summary>
	public override bool hasAdditionalEffect { get { return true; } }
	/// <summary>
	/// 方陣Boxの追加効果
	/// </summary>
	public override float extendValue { get { return 2.0f; } }

	#endregion

	#region アニメ情報

	/// <summary>
	/// アニメの登場を再生する
	/// </summary>
	public override void SetAnimeIN(int _objId, Vector2 _stpos, Vector2 _edpos, int _turn)
	{
		// The turn count becomes the object's lifetime here rather than going into G_HitCount as
		// it does for the floor and block traps, and the next line sets the matching lifetime flag
		// before the entrance animation starts.
		RingExObjManager.GetExObj(_objId).G_ObjLifeTime = _turn;
		RingExObjManager.GetExObj(_objId).G_ObjLifeFlag = true;
		RingExObjManager.GetExObj(_objId).SetAnimeKumoNoSuIN(_stpos, _edpos, 0.375f);
	}

	/// <summary>
	/// 別途ダメージを与える処理(状態異常を与える)
	/// </summary>
	public override void SetExtendDamage(RingExObj _tmpObj, int _chrId)
	{
		int atkPow, poisonValue;

		// Sources are checked in order: a positive G_PopNoEnemyGimmickTurn wins even in PvP mode,
		// then PvP mode, then the normal stage lookup.
		if (_tmpObj.G_PopNoEnemyGimmickTurn > 0)
		{//一時的に無限湧きトラップと同化してる場合
			poisonValue = _tmpObj.GetPopNoEnemyGimmickValue;

			//対戦モード時は、配置されたキャラのデータを取得して、効果を割り出す
		}
		else if (SeqBattle.isPvpMode)
		{
			// The gimmick value for the linked slot is truncated by the int cast, so 12.9 becomes
			// 12.
			poisonValue = (int)RingGimicPvP.Instance.GetGimicValue(_tmpObj.G_LinkSlotID);
		}
		else
		{
			// Outside PvP, the stage's special ability value for the linked slot and object type
			// gives the strength, read with the linked character's break state.
			atkPow = StageDataManager.Instance.GetSpecialAbilityValue(_tmpObj.G_LinkSlotID, _tmpObj.G_ObjType, SeqBattle.GetChrStatus(_tmpObj.G_LinkSlotID).isBreakOn);
			poisonValue = atkPow;
		}
		// Every branch passes the same fixed remaining arguments, so only poisonValue differs
		// between the three sources.
		SeqBattle.GetChrBall(_chrId).SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.POISON, 4, poisonValue, false, _chrId, -1);
	}

	#endregion
}
