using UnityEngine;

/// <summary>
/// 一対一で処理を行うエフェクト定義クラス
/// </summary>
/// <remarks>
/// 行動者と相手一人で処理を行う必殺技はこれを継承する。
/// </remarks>
public abstract class SpAttackVar1vs1 : SpAttackVar1vsNone
{
	/// <summary>
	/// 受け手ID
	/// </summary>
	public int rcvId { get; private set; }
	/// <summary>
	/// 受け手ステータスデータ
	/// </summary>
	public ChrStatus rcvStatus { get; private set; }
	/// <summary>
	/// 受け手GameObject
	/// </summary>
	public ChrBall rcvBall { get; private set; }
	/// <summary>
	/// 受け手Life情報
	/// </summary>
	public ChrLife rcvLife { get; private set; }
	/// <summary>
	/// 受け手初期座標
	/// </summary>
	public Vector3 rcvInitialPos { get; private set; }
	/// <summary>
	/// 受け手のサイズ(半径)
	/// </summary>
	public float rcvSize { get; private set; }
	/// <summary>
	/// 受け手現在の位置
	/// </summary>
	public Vector3 rcvPos
	{
		// Reads the live position each time, unlike rcvInitialPos, which is captured once at
		// initialization.
		get { return this.rcvStatus.nowpos; }
	}

	/// <summary>
	/// SPAttackVar1vs1の初期化
	/// </summary>
	/// <param name="_atkId">必殺技行動者ID</param>
	/// <param name="_rcvId">受け手のID</param>
	public virtual void Initialize(int _atkId, int _rcvId)
	{
		// The attacker must be set up before the receiver, since both read from the same ChrList.
		base.Initialize(_atkId);
		this.InitializeRcv(_rcvId);
	}

	/// <summary>
	/// 受け手を初期化
	/// </summary>
	/// <param name="_rcvId">受け手のID</param>
	private void InitializeRcv(int _rcvId)
	{
		// _rcvId indexes ChrList directly, so it must be a valid index when this runs.
		this.rcvId = _rcvId;

		this.rcvStatus = SeqBattle.Instance.RingStatus.ChrList[_rcvId];
		this.rcvBall = this.rcvStatus.chrBall;
		this.rcvLife = this.rcvStatus.chrLife;
		// Captures the position at initialization time, so later movement does not change it.
		this.rcvInitialPos = this.rcvStatus.nowpos;
		this.rcvSize = this.rcvStatus.sizeH;
	}
}
