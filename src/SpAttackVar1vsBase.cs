/*
 * Caches the single attacker of a special move, looked up by ID in the battle ring's character
 * list, and derives the move's shock wave sizes from that attacker's skill rank. InitializeAtk
 * must run before the position or rank getters are used, because they read atkStatus. The rank is
 * clamped to 1 to 4 and then used as a key into two fixed tables, one of radii and one of scales.
 */
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// 一対一(一対なし）で処理を行うエフェクト定義クラス
/// </summary>
/// <remarks>
/// 行動者一人で処理を行う必殺技はこれを継承する。
/// </remarks>
public abstract class SpAttackVar1vsBase
{
	/// <summary>衝撃波の半径辞書</summary>
	private static readonly Dictionary<int, float> shockWaveRadiusDict = new Dictionary<int, float>()
	{
		{ 1, 78f },
		{ 2, 102f },
		{ 3, 126f },
		{ 4, 156f }
	};

	/// <summary>衝撃波の幅と長さの辞書</summary>
	private static readonly Dictionary<int, Vector3> shockWaveScaleDict = new Dictionary<int, Vector3>()
	{
		{ 1, Vector3.one * 1.0f },
		{ 2, Vector3.one * 1.3f },
		{ 3, Vector3.one * 1.6f },
		{ 4, Vector3.one * 2.0f }
	};

	#region * Property

	/// <summary>
	/// 必殺技行動者ID
	/// </summary>
	public int atkId { get; private set; }
	/// <summary>
	/// 必殺技行動者ステータスデータ
	/// </summary>
	public ChrStatus atkStatus { get; private set; }
	/// <summary>
	/// 必殺技行動者GameObject
	/// </summary>
	public ChrBall atkBall { get; private set; }
	/// <summary>
	/// 必殺技行動者Life情報
	/// </summary>
	public ChrLife atkLife { get; private set; }
	/// <summary>
	/// 必殺技行動者初期座標
	/// </summary>
	public Vector3 atkInitialPos { get; private set; }
	/// <summary>
	/// 必殺技行動者のサイズ(半径)
	/// </summary>
	public float atkSize { get; private set; }
	/// <summary>
	/// 受けるダメージの合計
	/// </summary>
	public int totalDamage { get; set; }
	/// <summary>
	/// 必殺技行動者現在の位置
	/// </summary>
	public Vector3 atkPos
	{
		// Read on every call, so it follows the attacker as it moves, while atkInitialPos keeps
		// the value from InitializeAtk.
		get { return this.atkStatus.nowpos; }
	}

	/// <summary>
	/// 必殺技のランク(1～4)
	/// </summary>
	public int skillRank
	{
		get
		{
			// Fetched from stage data on every access, so shockWaveRadius and shockWaveScale each
			// look it up twice.
			int charaBaseSkill = StageDataManager.Instance.GetCharaSkillRank1(this.atkStatus.chrid);
			// A stored 0 gives rank 1 and a stored 7 gives rank 4, so the tables below always
			// receive a key from 1 to 4.
			int clampSkill = Mathf.Clamp(charaBaseSkill, 1, 4);
			return clampSkill;
		}
	}

	/// <summary>
	/// 衝撃波の半径
	/// </summary>
	public virtual float shockWaveRadius
	{
		get
		{
			float radius = 70f;
			// Example: rank 3 gives radius 126 and rank 1 gives 78, and the 70 is kept only for a
			// rank the table lacks.
			if (SpAttackVar1vsBase.shockWaveRadiusDict.ContainsKey(this.skillRank))
			{
				radius = SpAttackVar1vsBase.shockWaveRadiusDict[this.skillRank];
			}
			return radius;
		}
	}

	/// <summary>
	/// 衝撃波の幅と長さ
	/// </summary>
	public virtual Vector3 shockWaveScale
	{
		get
		{
			Vector3 scale = Vector3.one;
			// Rank 4 scales all three axes by 2, and rank 2 scales them by 1.3.
			if (SpAttackVar1vsBase.shockWaveScaleDict.ContainsKey(this.skillRank))
			{
				scale = SpAttackVar1vsBase.shockWaveScaleDict[this.skillRank];
			}
			return scale;
		}
	}

	/// <summary>
	/// ステータス変化Type
	/// </summary>
	public virtual NIKU_ENUMS.SpStatusChangeType StatusChangeType { get { return NIKU_ENUMS.SpStatusChangeType.None; } }

	/// <summary>
	/// ステータス変化ターン
	/// </summary>
	public virtual int StatusChangeTurn { get { return 0; } }

	/// <summary>
	/// ステータス変化係数
	/// </summary>
	public virtual float StatusChangeCoef { get { return 1f; } }

	#endregion

	#region * Method

	/// <summary>
	/// エフェクトを処理を行うオブジェクトを初期化
	/// </summary>
	/// <param name="_atkId">処理を行うオブジェクトID</param>
	protected void InitializeAtk(int _atkId)
	{
		this.atkId = _atkId;
		// _atkId must be a valid index into ChrList.
		this.atkStatus = SeqBattle.Instance.RingStatus.ChrList[_atkId];
		this.atkBall = this.atkStatus.chrBall;
		this.atkLife = this.atkStatus.chrLife;
		// The start position is copied once here, and later movement shows only through atkPos.
		this.atkInitialPos = this.atkStatus.nowpos;
		this.atkSize = this.atkStatus.sizeH;
	}

	#endregion
}
