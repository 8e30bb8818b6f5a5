/*
 * Drives a ring-object gimmick that places an enemy trap on the stage on scheduled turns and shows
 * how many turns remain until the next placement. On IN or ON it takes an offset and rotation from
 * the nearest post and refreshes the counter from the current turn. At each turn start it reads
 * the next turn's action. A pop-up action runs a coroutine that, unless its earlier trap still
 * exists, plays light, sound and smoke, clears that trap type at the target block and spawns a new
 * trap. A wait action only refreshes the counter.
 */
using Niku.Models.Data;
using RoundGimmickData = Valtetec.Models.Data.RoundGimmickData;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Valtetec.Models.Data;

/// <summary>
/// Enemy trap spawning gimmick
/// </summary>
public class EnemyGimmick_PopEnemyGimmick : RoundGimmickBase
{
	[SerializeField] private Transform PostBase;
	[SerializeField] private PopEnemyGimmickLight LightAnime;
	[SerializeField] private KinkotsuAttackCounter AttackCounterObj;

	/// <summary>
	/// The counter offsets, image rotations and position offsets are all keyed by the nearest post
	/// ID, so that ID must be 0 to 3 or the indexer throws KeyNotFoundException.
	/// </summary>
	private static readonly Dictionary<int, Vector2> CounterDirectionList = new Dictionary<int, Vector2>()
	{
		{0, new Vector2(57f, -11.5f)},
		{1, new Vector2(-57f, -11.5f)},
		{2, new Vector2(-57f, 17f)},
		{3, new Vector2(57f, 17f)}
	};

	private static readonly Dictionary<int, float> ImageRotList = new Dictionary<int, float>()
	{
		{0, 45f},
		{1, -45f},
		{2, -135f},
		{3, 135f}
	};

	private static readonly Dictionary<int, Vector2> ImageAdjustPosList = new Dictionary<int, Vector2>()
	{
		{0, new Vector2(10.5f, -10.5f)},
		{1, new Vector2(-10.5f, -10.5f)},
		{2, new Vector2(-10.5f, 10.5f)},
		{3, new Vector2(10.5f, 10.5f)}
	};

	/// <summary>
	/// Nearest post ID
	/// </summary>
	private int GetPostId
	{
		get { return NIKU_DATA.GetNearestImagePostId(ringExObj.G_Position); }
	}

	/// <summary>
	/// Angle for the nearest post
	/// </summary>
	private float GetObjectAngle
	{
		get { return ImageRotList[GetPostId]; }
	}

	/// <summary>
	/// Next round turn
	/// </summary>
	private int nextFromAcitonTurn
	{
		// Same turn that nextRoundGimmickActionData reads, so the turn-start paths count down from
		// the coming turn.
		get { return (int)SeqBattle.Instance.G_RoundTurnNum + 1; }
	}

	/// <summary>
	/// Object ID of the spawned enemy trap
	/// </summary>
	private int GetPopNoEnemyActiveRingObjId()
	{
		int res = -1;

		// -1 is what the caller treats as no placed trap, and the manager's result replaces it
		// here.
		res = RingExObjManager.GetPopNoEnemyObjId(ringExObj.G_OptionValue);

		return res;
	}

	/// <summary>
	/// Trap types that are not spawned
	/// </summary>
	/// <param name="_trapType"></param>
	/// <returns></returns>
	private bool IsExceptionalGimmick(EnemyTrapData.Type _trapType)
	{
		// These types, and every type ordered at or after PanishmentHPRecovery, make the pop-up
		// coroutine exit before it changes anything.
		return (_trapType == EnemyTrapData.Type.None) ||
		       (_trapType == EnemyTrapData.Type.Counter) ||
		       (_trapType == EnemyTrapData.Type.EnemyRecover) ||
		       (_trapType == EnemyTrapData.Type.Combo) ||
		       (_trapType == EnemyTrapData.Type.Summon) ||
		       (_trapType == EnemyTrapData.Type.HeartMakibishi) ||
		       (_trapType == EnemyTrapData.Type.PanishmentX) ||
		       (_trapType >= EnemyTrapData.Type.PanishmentHPRecovery);
	}

	private void Initialize(float angle)
	{
		transform.localPosition = ImageAdjustPosList[GetPostId];

		// The post art is rotated only about the Z axis, while the counter is only moved to a
		// per-post offset.
		if (PostBase) PostBase.localEulerAngles = Vector3.forward * angle;
		if (AttackCounterObj) AttackCounterObj.transform.localPosition = CounterDirectionList[GetPostId];

		int currentTurn = (int)SeqBattle.Instance.G_RoundTurnNum;
		// Counts from the current turn, unlike OnTurnStart and the pop-up coroutine, which count
		// from the next turn.
		CountDownAction(currentTurn);
	}

	/// <summary>
	/// IN
	/// </summary>
	public override void AnimationPlayIN(float _frame)
	{
		Initialize(GetObjectAngle);
	}

	/// <summary>
	/// ON
	/// </summary>
	public override void AnimationPlayON()
	{
		Initialize(GetObjectAngle);
	}

	public override void OnTurnStart()
	{
		var gimmickAction = nextRoundGimmickActionData;

		// Any other action type leaves the gimmick and its counter untouched this turn.
		switch (gimmickAction.actionTypeEnum)
		{
			case RoundGimmickActionData.ActionType.PopEnemyGimmickPopUp:
				StartCoroutine(TurnStartPopUpAction(gimmickAction));
				break;

			case RoundGimmickActionData.ActionType.PopEnemyGimmickWait:
				CountDownAction(nextFromAcitonTurn);
				break;
		}
	}

	/// <summary>
	/// Spawn action at turn start
	/// </summary>
	/// <param name="gimmickAction"></param>
	/// <returns></returns>
	IEnumerator TurnStartPopUpAction(RoundGimmickActionData gimmickAction)
	{
		// valueA carries the trap type, valueB and valueC the stage block, and valueD the turn
		// value handed to SetExObjOn.
		EnemyTrapData.Type trapType = (EnemyTrapData.Type)gimmickAction.valueA;

		if (IsExceptionalGimmick(trapType))
		{
			yield break;
		}

		// The flag is raised only after the type check, so excluded types never set it.
		ringExObj.G_AnimationF = true;

		// The counter shows 0 during the spawn, and CountDownAction at the end puts the real count
		// back.
		SetCounterNum(0);
		int trapObjId = GetPopNoEnemyActiveRingObjId();
		// A trap counts as active only when an ID was found and the manager still holds an object
		// for it. In that case the spawn is skipped and only the counter is refreshed.
		bool isPopUpGimmickActive = !((trapObjId == -1) || (RingExObjManager.GetExObj(trapObjId) == null));

		if (!isPopUpGimmickActive)
		{
			Coroutine lightco = null;

			if (LightAnime)
			{
				lightco = StartCoroutine(LightAnime.StartLightAnime());
			}

			int turn = gimmickAction.valueD;
			var edpos = NikuMath.StageBlocktoPos(gimmickAction.valueB, gimmickAction.valueC);

			SoundManagerUI.Instance.PlaySE(SeId.SE_70, 1f);

			ParticleEffect.Instance.SetEffect(edpos.x, edpos.y, null,
											   ParticleEffect.EFCNO.POPNOENEMYSMOKE, true,
											   1.75f, null);

			// The trap appears 0.35 seconds into the smoke. Any object of the same trap type at
			// that position is removed first.
			yield return this.WaitForFixedSeconds(0.35f);

			RingExObjManager.DeleteObject(trapType, edpos);
			trapObjId = RingExObjManager.SetExObjOn(ringExObj.G_OptionValue, trapType, edpos, turn, nextFromAcitonTurn);

			yield return this.WaitForFixedSeconds(1.4f);

			// After 0.35 + 1.4 = 1.75 seconds this waits for the rest of the light animation,
			// whose center glow takes about 3.06 seconds.
			yield return lightco;
		}

		CountDownAction(nextFromAcitonTurn);

		yield return this.WaitForFixedSeconds(0.2f);

		// Cleared 0.2 seconds after the counter update, which ends the window in which
		// G_AnimationF is set.
		ringExObj.G_AnimationF = false;
	}

	/// <summary>
	/// Shows the turns left until the next spawn
	/// </summary>
	/// <param name="_roundTurn"></param>
	private void CountDownAction(int _roundTurn)
	{
		int count = roundGimmickData.GetTurnToNextAction(_roundTurn, RoundGimmickActionData.ActionType.PopEnemyGimmickPopUp);
		SetCounterNum(count);
	}

	/// <summary>
	/// Sets the counter
	/// </summary>
	/// <param name="_num"></param>
	void SetCounterNum(int _num)
	{
		if (AttackCounterObj)
		{
			AttackCounterObj.SetCounter(_num);
		}
	}
}
