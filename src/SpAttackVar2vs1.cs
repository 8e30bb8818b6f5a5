using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// 二対一で処理を行うエフェクト定義クラス
/// </summary>
/// <remarks>
/// 行動者二人で処理を行い、相手一人で処理を受ける必殺技はこれを継承する。
/// </remarks>
public abstract class SpAttackVar2vs1 : SpAttackVar2vsNone
{
	/// <summary>
	/// 受け手メインID
	/// </summary>
	public int rcvMainId { get; private set; }
	/// <summary>
	/// 受け手メインステータスデータ
	/// </summary>
	public ChrStatus rcvMainStatus { get; private set; }
	/// <summary>
	/// 受け手メインGameObject
	/// </summary>
	public ChrBall rcvMainBall { get; private set; }
	/// <summary>
	/// 受け手メインLife情報
	/// </summary>
	public ChrLife rcvMainLife { get; private set; }
	/// <summary>
	/// 受け手メイン初期座標
	/// </summary>
	public Vector3 rcvMainInitialPos { get; private set; }
	/// <summary>
	/// 受け手メインのサイズ(半径)
	/// </summary>
	public float rcvMainSize { get; private set; }
	/// <summary>
	/// 受け手メイン現在の位置
	/// </summary>
	public Vector3 rcvMainPos
	{
		get { return this.rcvMainStatus.nowpos; }
	}

	/// <summary>
	/// SPAttackVar2vs1の初期化
	/// </summary>
	/// <param name="_atkMainId">必殺技行動者メインID</param>
	/// <param name="_atkSubId">必殺技行動者サブID</param>
	/// <param name="_rcvMainId">受け手メインのID</param>
	public virtual void Initialize(int _atkMainId, int _atkSubId, int _rcvMainId)
	{
		// The attacker pair is set up first, then the receiver.
		base.Initialize(_atkMainId, _atkSubId);
		this.InitializeRcvMain(_rcvMainId);
	}

	/// <summary>
	/// SPAttackVar2vs1の初期化(タッグ技)
	/// </summary>
	/// <param name="_sklUseId">必殺技行動者ID</param>
	/// <param name="_tagRunId">同時行動者ID</param>
	/// <param name="_sklHitId">必殺技を受けるID</param>
	/// <param name="tagType">タッグ技スキルType</param>
	public virtual void Initialize(int _sklUseId, int _tagRunId, int _sklHitId, TagSpecialData.Type tagType)
	{

		// Tag-move path: tagType decides which of the two attackers becomes main.
		base.Initialize(_sklUseId, _tagRunId, tagType);
		this.InitializeRcvMain(_sklHitId);
	}

	/// <summary>
	/// 受け手メインを初期化
	/// </summary>
	/// <param name="_rcvMainId">受け手メインのID</param>
	private void InitializeRcvMain(int _rcvMainId)
	{
		this.rcvMainId = _rcvMainId;

		// _rcvMainId must be a valid ChrList index.
		this.rcvMainStatus = SeqBattle.Instance.RingStatus.ChrList[_rcvMainId];
		this.rcvMainBall = this.rcvMainStatus.chrBall;
		this.rcvMainLife = this.rcvMainStatus.chrLife;
		this.rcvMainInitialPos = this.rcvMainStatus.nowpos;
		this.rcvMainSize = this.rcvMainStatus.sizeH;
	}

	/// <summary>
	/// TypeがallでターゲットのChrStatusを指定の処理で実行する
	/// </summary>
	/// <param name="Apply">exe内容</param>
	public override void ApplyToAll(System.Action<ChrStatus> Apply)
	{
		// Runs on both attackers first and then on the main receiver, so the callback runs three
		// times.
		base.ApplyToAll(Apply);
		Apply(this.rcvMainStatus);
	}

	/// <summary>
	/// TypeがmainでターゲットのChrStatusを指定の処理で実行する
	/// </summary>
	/// <param name="Apply">exe内容</param>
	public override void ApplyToMain(System.Action<ChrStatus> Apply)
	{
		base.ApplyToMain(Apply);
		// The attacker main is handled first, then the receiver main.
		Apply(this.rcvMainStatus);
	}

	/// <summary>
	/// 受け手のChrStatusを指定の処理で実行する
	/// </summary>
	/// <param name="Apply">exe内容</param>
	public virtual void ApplyToRcv(System.Action<ChrStatus> Apply)
	{
		// With a single receiver, only rcvMainStatus is affected; SpAttackVar2vs2 adds the sub
		// receiver.
		Apply(this.rcvMainStatus);
	}
}
