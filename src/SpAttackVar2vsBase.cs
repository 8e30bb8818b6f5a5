/*
 * Holds the two attackers of a tag special move together with each one's data from the battle
 * ring's character list. One of the two Initialize overloads must run first. Each overload decides
 * which attacker used the skill and which runs with it, and which is main and which is sub, then
 * caches each one's status, ball, life, start position and size. The ApplyTo methods run one
 * action over a chosen group of those statuses, and the 2vs1 and 2vs2 subclasses extend them to
 * reach the receivers as well.
 */
using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// 二対(二対一)で処理を行うエフェクト定義クラス
/// </summary>
/// <remarks>
/// 行動者二人で処理を行う必殺技はこれを継承する。
/// </remarks>
public abstract class SpAttackVar2vsBase
{
	/// <summary>ジャンプのスピード</summary>
	public const float JumpSpeed = 4f;

	/// <summary>ジャンプのハイト</summary>
	public const float JumpHeight = 160f;

	#region * Property

	/// <summary>
	/// 必殺技行動者ID
	/// </summary>
	public int skillUseId { get; private set; }

	/// <summary>
	/// 同時行動者ID
	/// </summary>
	/// <remarks>
	/// このけんは必殺技行動者を行った以外であることに注意。
	/// </remarks>
	public int tagRunId { get; private set; }

	/// <summary>
	/// 必殺技行動者メインID
	/// </summary>
	public int atkMainId { get; private set; }

	/// <summary>
	/// 必殺技行動者サブID
	/// </summary>
	public int atkSubId { get; private set; }

	/// <summary>
	/// 必殺技行動者ステータスデータ
	/// </summary>
	public ChrStatus skillUseStatus { get; private set; }

	/// <summary>
	/// 同時行動者ステータスデータ
	/// </summary>
	public ChrStatus tagRunStatus { get; private set; }

	/// <summary>
	/// 必殺技行動者メインステータスデータ
	/// </summary>
	public ChrStatus atkMainStatus { get; private set; }

	/// <summary>
	/// 必殺技行動者サブステータスデータ
	/// </summary>
	public ChrStatus atkSubStatus { get; private set; }

	/// <summary>
	/// 必殺技行動者GameObject
	/// </summary>
	public ChrBall skillUseBall { get; private set; }

	/// <summary>
	/// 同時行動者GameObject
	/// </summary>
	public ChrBall tagRunBall { get; private set; }

	/// <summary>
	/// 必殺技行動者メインGameObject
	/// </summary>
	public ChrBall atkMainBall { get; private set; }

	/// <summary>
	/// 必殺技行動者サブGameObject
	/// </summary>
	public ChrBall atkSubBall { get; private set; }

	/// <summary>
	/// 必殺技行動者Life情報
	/// </summary>
	public ChrLife skillUseLife { get; private set; }

	/// <summary>
	/// 同時行動者Life情報
	/// </summary>
	public ChrLife tagRunLife { get; private set; }

	/// <summary>
	/// 必殺技行動者メインLife情報
	/// </summary>
	public ChrLife atkMainLife { get; private set; }

	/// <summary>
	/// 必殺技行動者サブLife情報
	/// </summary>
	public ChrLife atkSubLife { get; private set; }

	/// <summary>
	/// 必殺技行動者初期座標
	/// </summary>
	public Vector3 skillUseInitialPos { get; private set; }


	/// <summary>
	/// 同時行動者初期座標
	/// </summary>
	public Vector3 tagRunInitialPos { get; private set; }

	/// <summary>
	/// 必殺技行動者メイン初期座標
	/// </summary>
	public Vector3 atkMainInitialPos { get; private set; }

	/// <summary>
	/// 必殺技行動者サブ初期座標
	/// </summary>
	public Vector3 atkSubInitialPos { get; private set; }

	/// <summary>
	/// 必殺技行動者メインのサイズ(半径)
	/// </summary>
	public float atkMainSize { get; private set; }

	/// <summary>
	/// 必殺技行動者サブのサイズ(半径)
	/// </summary>
	public float atkSubSize { get; private set; }

	/// <summary>
	/// 必殺技行動者メイン現在の位置
	/// </summary>
	public Vector3 atkMainPos
	{
		// Reads nowpos on every call, unlike atkMainInitialPos, which keeps the value from
		// Initialize.
		get { return this.atkMainStatus.nowpos; }
	}

	/// <summary>
	/// 必殺技行動者サブ現在の位置
	/// </summary>
	public Vector3 atkSubPos
	{
		get { return this.atkSubStatus.nowpos; }
	}

	/// <summary>
	/// 受けるダメージの合計
	/// </summary>
	public int totalDamage { get; set; }


	/// <summary>
	/// タッグ技のランク(1～4)
	/// </summary>
	public int tagSkillRank
	{
		get
		{
			// Looks the skill user up again by skillUseId instead of using skillUseStatus, so an
			// Initialize overload must have set the ID first.
			ChrStatus chr = SeqBattle.Instance.RingStatus.ChrList[this.skillUseId];
			int charaTagBaseSkill = StageDataManager.Instance.GetCharaSkillRank2(chr.chrid);
			// Keeps the rank within 1 to 4: a stored 0 gives 1, a stored 6 gives 4, and a stored 3
			// stays 3.
			int clampTagSkill = Mathf.Clamp(charaTagBaseSkill, 1, 4);
			return clampTagSkill;
		}
	}

	/// <summary>
	/// 必殺技メインが行動者であるか
	/// </summary>
	public bool isMainExecuting { get { return this.skillUseId == this.atkMainId; } }

	#endregion

	#region * Method

	/// <summary>
	/// エフェクトを処理を行うオブジェクトを初期化
	/// </summary>
	/// <param name="_atkMainId">処理を行うオブジェクトのメインID</param>
	/// <param name="_atkSubId">処理を行うオブジェクトのサブID</param>
	public virtual void Initialize(int _atkMainId, int _atkSubId)
	{
		// This overload receives the pair as main and sub and reads the battle's current
		// G_SkillType2 to learn which of the two used the skill.
		bool isMain = SeqBattle.Instance.G_SkillType2.IsMain();

		// With main 2 and sub 5: if G_SkillType2 is main, skillUseId is 2 and tagRunId is 5;
		// otherwise skillUseId is 5 and tagRunId is 2. In both cases the main and sub IDs below
		// are kept exactly as passed.
		this.skillUseId = isMain ? _atkMainId : _atkSubId;
		this.tagRunId = isMain ? _atkSubId : _atkMainId;

		this.skillUseStatus = SeqBattle.Instance.RingStatus.ChrList[this.skillUseId];
		this.tagRunStatus = SeqBattle.Instance.RingStatus.ChrList[this.tagRunId];
		this.skillUseBall = this.skillUseStatus.chrBall;
		this.tagRunBall = this.tagRunStatus.chrBall;
		this.skillUseLife = this.skillUseStatus.chrLife;
		this.tagRunLife = this.tagRunStatus.chrLife;
		this.skillUseInitialPos = this.skillUseStatus.nowpos;
		this.tagRunInitialPos = this.tagRunStatus.nowpos;

		this.atkMainId = _atkMainId;
		this.atkSubId = _atkSubId;

		// These are separate lookups of the same two characters, so atkMainStatus is the same
		// entry as either skillUseStatus or tagRunStatus.
		this.atkMainStatus = SeqBattle.Instance.RingStatus.ChrList[this.atkMainId];
		this.atkSubStatus = SeqBattle.Instance.RingStatus.ChrList[this.atkSubId];
		this.atkMainBall = this.atkMainStatus.chrBall;
		this.atkSubBall = this.atkSubStatus.chrBall;
		this.atkMainLife = this.atkMainStatus.chrLife;
		this.atkSubLife = this.atkSubStatus.chrLife;
		this.atkMainInitialPos = this.atkMainStatus.nowpos;
		this.atkSubInitialPos = this.atkSubStatus.nowpos;
		this.atkMainSize = this.atkMainStatus.sizeH;
		this.atkSubSize = this.atkSubStatus.sizeH;
	}

	/// <summary>
	/// エフェクトを処理を行うオブジェクトを初期化(タッグ技)
	/// </summary>
	/// <param name="_sklUseId">処理を行うオブジェクト1のID</param>
	/// <param name="_tagRunId">処理を行うオブジェクト2のID</param>
	/// <param name="tagType">タッグ技スキルType</param>
	public virtual void Initialize(int _sklUseId, int _tagRunId, TagSpecialData.Type tagType)
	{
		// This overload receives the user and the runner directly and works out main and sub from
		// tagType, not from the battle's current skill type.
		this.skillUseId = _sklUseId;
		this.tagRunId = _tagRunId;

		this.skillUseStatus = SeqBattle.Instance.RingStatus.ChrList[this.skillUseId];
		this.tagRunStatus = SeqBattle.Instance.RingStatus.ChrList[this.tagRunId];
		this.skillUseBall = this.skillUseStatus.chrBall;
		this.tagRunBall = this.tagRunStatus.chrBall;
		this.skillUseLife = this.skillUseStatus.chrLife;
		this.tagRunLife = this.tagRunStatus.chrLife;
		this.skillUseInitialPos = this.skillUseStatus.nowpos;
		this.tagRunInitialPos = this.tagRunStatus.nowpos;

		// This is the reverse mapping: with user 5, runner 2 and a tagType that is not main,
		// atkMainId is 2 and atkSubId is 5, which matches Initialize(2, 5) when G_SkillType2 is
		// not main.
		this.atkMainId = tagType.IsMain() ? this.skillUseId : this.tagRunId;
		this.atkSubId = tagType.IsMain() ? this.tagRunId : this.skillUseId;

		this.atkMainStatus = SeqBattle.Instance.RingStatus.ChrList[this.atkMainId];
		this.atkSubStatus = SeqBattle.Instance.RingStatus.ChrList[this.atkSubId];
		this.atkMainBall = this.atkMainStatus.chrBall;
		this.atkSubBall = this.atkSubStatus.chrBall;
		this.atkMainLife = this.atkMainStatus.chrLife;
		this.atkSubLife = this.atkSubStatus.chrLife;
		this.atkMainInitialPos = this.atkMainStatus.nowpos;
		this.atkSubInitialPos = this.atkSubStatus.nowpos;
		this.atkMainSize = this.atkMainStatus.sizeH;
		this.atkSubSize = this.atkSubStatus.sizeH;
	}

	/// <summary>
	/// TypeがallでターゲットのすべてのChrStatusを指定の処理で実行する
	/// </summary>
	/// <param name="Apply">exe内容</param>
	public virtual void ApplyToAll(System.Action<ChrStatus> Apply)
	{
		// This base version reaches only the attackers; the 2vs1 and 2vs2 overrides call it first
		// and then add the receivers, so attackers always come before receivers.
		this.ApplyToAtk(Apply);
	}

	/// <summary>
	/// Typeがentryでターゲットの行動者ChrStatusを指定の処理で実行する
	/// </summary>
	/// <param name="Apply">exe内容</param>
	public void ApplyToAtk(System.Action<ChrStatus> Apply)
	{
		// Calls the action on main first, then on sub.
		Apply(this.atkMainStatus);
		Apply(this.atkSubStatus);
	}

	/// <summary>
	/// TypeがmainでターゲットのChrStatusを指定の処理で実行する
	/// </summary>
	/// <param name="Apply">exe内容</param>
	public virtual void ApplyToMain(System.Action<ChrStatus> Apply)
	{
		// Only the main attacker is handled here; the 2vs1 override adds the main receiver after
		// it.
		Apply(this.atkMainStatus);
	}

	/// <summary>
	/// TypeがsubでターゲットのChrStatusを指定の処理で実行する
	/// </summary>
	/// <param name="Apply">exe内容</param>
	public virtual void ApplyToSub(System.Action<ChrStatus> Apply)
	{
		// Only the sub attacker is handled here; the 2vs2 override adds the sub receiver after it.
		Apply(this.atkSubStatus);
	}

	#endregion
}
