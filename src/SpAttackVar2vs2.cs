using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// 二対二で処理を行うエフェクト定義クラス
/// </summary>
/// <remarks>
/// 行動者二人で処理を行い、相手二人で受けるタッグ技はこれを継承する。
/// </remarks>
public abstract class SpAttackVar2vs2 : SpAttackVar2vs1
{
	/// <summary>
	/// 受け手サブID
	/// </summary>
	public int rcvSubId { get; private set; }
	/// <summary>
	/// 受け手サブステータスデータ
	/// </summary>
	public ChrStatus rcvSubStatus { get; private set; }
	/// <summary>
	/// 受け手サブGameObject
	/// </summary>
	public ChrBall rcvSubBall { get; private set; }
	/// <summary>
	/// 受け手サブLife情報
	/// </summary>
	public ChrLife rcvSubLife { get; private set; }
	/// <summary>
	/// 受け手サブ初期座標
	/// </summary>
	public Vector3 rcvSubInitialPos { get; private set; }
	/// <summary>
	/// 受け手サブのサイズ(半径)
	/// </summary>
	public float rcvSubSize { get; private set; }
	/// <summary>
	/// 受け手サブ現在の位置
	/// </summary>
	public Vector3 rcvSubPos
	{
		get { return this.rcvSubStatus.nowpos; }
	}

	/// <summary>
	/// SpAttackVar2vs2の初期化
	/// </summary>
	/// <param name="_atkMainId">必殺技行動者メインID</param>
	/// <param name="_atkSubId">必殺技行動者サブID</param>
	/// <param name="_rcvMainId">受け手メインのID</param>
	/// <param name="_rcvSubId">受け手サブのID</param>
	public virtual void Initialize(int _atkMainId, int _atkSubId, int _rcvMainId, int _rcvSubId)
	{
		base.Initialize(_atkMainId, _atkSubId, _rcvMainId);
		this.InitializeRcvSub(_rcvSubId);
	}

	/// <summary>
	/// SPAttackVar2vs2の初期化(タッグ技)
	/// </summary>
	/// <param name="_sklUseId">必殺技行動者ID</param>
	/// <param name="_tagRunId">同時行動者ID</param>
	/// <param name="_sklHitId">必殺技を受けるID</param>
	/// <param name="_sklHitIdSub">必殺技を受けるもう一方のID</param>
	/// <param name="tagType">タッグ技スキルType</param>
	public virtual void Initialize(int _sklUseId, int _tagRunId, int _sklHitId, int _sklHitIdSub, TagSpecialData.Type tagType)
	{
		// When tagType is not main, the two hit IDs swap roles: _sklHitIdSub becomes the main
		// receiver.
		int rcvMainId = tagType.IsMain() ? _sklHitId : _sklHitIdSub;
		int rcvSubId = tagType.IsMain() ? _sklHitIdSub : _sklHitId;
		// The receiver main is decided before the base call, which sets up the attackers and then
		// receiver main.
		base.Initialize(_sklUseId, _tagRunId, rcvMainId, tagType);
		this.InitializeRcvSub(rcvSubId);
	}

	/// <summary>
	/// 受け手サブを初期化
	/// </summary>
	/// <param name="_rcvSubId">受け手サブのID</param>
	private void InitializeRcvSub(int _rcvSubId)
	{
		this.rcvSubId = _rcvSubId;

		// _rcvSubId must be a valid ChrList index.
		this.rcvSubStatus = SeqBattle.Instance.RingStatus.ChrList[_rcvSubId];
		this.rcvSubBall = this.rcvSubStatus.chrBall;
		this.rcvSubLife = this.rcvSubStatus.chrLife;
		this.rcvSubInitialPos = this.rcvSubStatus.nowpos;
		this.rcvSubSize = this.rcvSubStatus.sizeH;
	}

	/// <summary>
	/// Typeがallのターゲットのすべての状態に対して処理を行う
	/// </summary>
	/// <param name="Apply">実行する処理</param>
	public override void ApplyToAll(System.Action<ChrStatus> Apply)
	{
		// Order of calls: attacker main, attacker sub, receiver main, receiver sub.
		base.ApplyToAll(Apply);
		Apply(this.rcvSubStatus);
	}

	/// <summary>
	/// 受け手のすべての状態に対して処理を行う
	/// </summary>
	/// <param name="Apply">実行する処理</param>
	public override void ApplyToRcv(System.Action<ChrStatus> Apply)
	{
		// Receiver main first, then receiver sub.
		base.ApplyToRcv(Apply);
		Apply(this.rcvSubStatus);
	}

	/// <summary>
	/// Typeがsubのターゲットのすべての状態に対して処理を行う
	/// </summary>
	/// <param name="Apply">実行する処理</param>
	public override void ApplyToSub(System.Action<ChrStatus> Apply)
	{
		base.ApplyToSub(Apply);
		// Attacker sub first, then receiver sub.
		Apply(this.rcvSubStatus);
	}
}
