/*
 * Drives one player-side special ring object: a thrown "HeartMakibishi" piece that arcs from a
 * start point to an end point, toggles between a dimmed and a full display state, and fades out
 * before removing itself. Update runs a small state machine: it retries Initialize until it
 * succeeds, registers with RingPlayerExObjManager on INIT, then idles, and deletes the object
 * during EXEC once its life time runs out. GetGimickValue turns an entry ID into a gimmick value
 * by resolving the linked slot. LoadState reads the saved fields in a fixed order, logs each one
 * that differs from the live value, and applies them all in one ResetExObject call.
 */
using Niku.Models.Data;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 各ヒロインの特殊OBJクラス
/// </summary>
public class RingPlayerExObj : RingExObj
{
	/// <summary>OBJ存在表示状態</summary>
	public enum ExObjectDisplayState
	{
		/// <summary>透過表示</summary>
		InActive,
		/// <summary>アクティブ表示</summary>
		Active,
	}

	/// <summary>細胞懐紙アニメーション：INに入る</summary>
	public void SetAnimeHeartMakibishiIn(Vector2 _StPos, Vector2 _EdPos)
	{
		ResetAnimation(_StPos, true);

		//開始前に動かないように消しておく
		g_gameobj.GetComponentsInChildren<ParticleSystem>().ForEach(_ps =>
		{
			// Stopping and clearing every child particle system hides leftover particles during
			// the flight; they are played again only after landing.
			_ps.Stop();
			_ps.Clear();
		});

		//細胞懐紙の開始～終了座標
		g_stpos = _StPos;
		g_edpos = _EdPos;
		//細胞懐紙の射出距離
		g_length = (NikuMath.GetPoint2Dist(_StPos, _EdPos));
		//2点からみた角度
		g_angle = NikuMath.GetPoint2Ang(_StPos, _EdPos);
		//スプライトの表裏反転
		if ((g_angle < 90) && (g_angle > -90))
		{
			// Angles strictly inside -90..90 gain 90 and spin negative; all others, including
			// exactly ±90, lose 90 and spin positive. For example, 30 becomes 120 with g_direc
			// false, and 150 becomes 60 with g_direc true.
			g_angle = g_angle + 90;
			g_direc = false;
		}
		else
		{
			g_angle = g_angle - 90;
			g_direc = true;
		}
		//射出距離比によるスケーリング
		g_scale = (float)g_length / BISI_LEN_MAXTHROW;
		//移動中の角度0°
		G_Rotation = Vector3.zero;

		//Animation起動
		StartCoroutine(_ExObjAnime_HeartMakibishiIn());
	}
	/// <summary>アニメーション_細胞懐紙_IN</summary>
	protected IEnumerator _ExObjAnime_HeartMakibishiIn()
	{
		//１フレーム待機
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//0.5秒掛けて回転
		StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			// This spin is started without yield, so its 0.5 s runs alongside the 0.2 s rise and
			// the 0.3 s fall.
			g_gameobj.transform.localRotation = Quaternion.Euler(0, 0, NORVIRIX.Fade.Lerp(0, g_direc ? 360 : -360, _t, NORVIRIX.Easing.CubicOut));
		}, 0.5f));

		//射出放物線
		Vector2 midPos = NikuMath.GetMedPoint(g_stpos, g_edpos);
		//0.2秒掛けて射出
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			// The lift offset grows from 0 to 80 units up with CubicOut, so the piece peaks 80
			// above the midpoint.
			G_Position = NikuEase.Lerp((Vector3)g_stpos, (Vector3)midPos, _t, NikuEase.EASING.CubicOut)
					   + NikuEase.Lerp((Vector3)(Vector2.zero), (Vector3)(Vector2.up * 80.0f), _t, NikuEase.EASING.CubicOut);
		}, 0.2f));
		//0.3秒掛けて着弾
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			// The offset falls from 80 back to 0 with QuadIn, so the drop speeds up toward g_edpos
			// while the ground track moves at a steady rate.
			G_Position = NikuEase.Lerp((Vector3)midPos, (Vector3)g_edpos, _t, NikuEase.EASING.Linear)
					   + NikuEase.Lerp((Vector3)(Vector2.up * 80.0f), (Vector3)(Vector2.zero), _t, NikuEase.EASING.QuadIn);
		}, 0.3f));

		//細胞懐紙れんじが開く。
		g_gameobj.GetComponentsInChildren<ParticleSystem>().ForEach(_ps => { _ps.Play(); });

		//idle状態へ
		SetPriority(DEFALT_SORT_PRIORITY);
		// The child's local rotation and offset are zeroed after landing so the idle object sits
		// upright at its position.
		g_gameobj.transform.localEulerAngles = Vector3.zero;
		g_gameobj.transform.localPosition = Vector3.zero;
		G_AnimationF = false;
	}

	/// <summary>細胞懐紙_Active状態へ</summary>
	public void HeartMakibishiToActive()
	{
		// In the active look the panel is opaque and the shadow is at half alpha.
		G_BasePanel.alpha = 1.0f;
		this.ShadowOn();
		G_ShadowSprite.alpha = 0.5f;

		// ExecuteEvents calls ChangeDisplayState on every IPlayerExObjEventMessage handler on
		// g_gameobj. The null eventData is never read by the functor.
		ExecuteEvents.Execute<IPlayerExObjEventMessage>
		(
			target	 :  g_gameobj
		  , eventData:  null
		  , functor  :  (target, val) => { target.ChangeDisplayState(ExObjectDisplayState.Active); }
		);
	}
	/// <summary>細胞懐紙_InActive状態へ</summary>
	public void HeartMakibishiToInActive()
	{
		// In the inactive look the panel is at half alpha and the shadow is off.
		G_BasePanel.alpha = 0.5f;
		this.ShadowOff();

		ExecuteEvents.Execute<IPlayerExObjEventMessage>
		(
			target	 :  g_gameobj
		  , eventData:  null
		  , functor:  (target, val) => { target.ChangeDisplayState(ExObjectDisplayState.InActive); }
		);
	}

/***************************
 * 消去アニメ設定 : 細胞懐紙
 *****/
	/// <summary>細胞懐紙_消去アニメ設定</summary>
	public void SetAnimeHeartMakibishiOUT(float _speed = 1.0f)
	{
		G_AnimationF = true;
		g_speed = _speed;
		//消去アニメ起動
		G_ObjStatus = EXOBJ_STS.DELETE;
		StartCoroutine(_ClearHeartMakibishiAnime());
	}
	/// <summary>アニメーション_細胞懐紙_消去</summary>
	IEnumerator _ClearHeartMakibishiAnime()
	{
		//１フレーム待機
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Capturing the current alphas lets the fade start from either the active (1.0) or the
		// inactive (0.5) look.
		float baseAlpha = G_BasePanel.alpha;
		float shadowAlpha = G_ShadowSprite.alpha;

		// The fade lasts g_speed seconds, so the default speed of 1.0 gives a one-second fade.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			G_BasePanel.alpha = NikuEase.Lerp(baseAlpha, 0.0f, _t, NikuEase.EASING.Linear);
			G_ShadowSprite.alpha = NikuEase.Lerp(shadowAlpha, 0.0f, _t, NikuEase.EASING.Linear);
		}, g_speed));

		//影を消す
		ShadowOff();

		G_AnimationF = false;

		//オブジェクトを削除する
		Clear(false);
	}

	/***********************************************
	 * 初期化処理開始
	 *****/
	void Start()
	{
		//未初期化であれば実行
		if (!(G_Initialized = Initialize()))
		{
			// If Initialize fails here, G_Initialized stays false and Update keeps retrying on
			// each frame.
			Debug.LogError("プレイヤー特殊OBJ初期化エラー：" + GetType().FullName + " オブジェクト名：" + gameObject.name);
			return;
		}
	}

	/***********************************************
	 * 特殊攻撃駒OBJ制御
	 *****/
	void Update()
	{
		//初期化されていなければ初期化する
		if (!G_Initialized)
		{
			G_Initialized = Initialize();
			// After a successful retry the state machine is skipped for that frame and starts on
			// the next one.
			return;
		}
		switch (G_ObjStatus)
		{
		//初期化
		case EXOBJ_STS.INIT:
			//ObjectType未定
			SetExObject(EnemyTrapData.Type.None, -1);
			//自分のエントリーIDを取得する
			G_MyEntryID = RingPlayerExObjManager.Entry(this);
			// INIT is handled once: after registration the object moves to IDLE and is hidden
			// until it is used.
			G_ObjStatus = EXOBJ_STS.IDLE;
			//特殊攻撃駒Objを隠す
			Clear(true);
			break;
		//待機
		case EXOBJ_STS.IDLE:
			break;
		//実行
		case EXOBJ_STS.EXEC:
			//生存時間が無くなったら削除
			if (G_ObjLifeTime <= 0)
			{
				// The check runs every frame, so a life time of zero or below deletes the object
				// on the next EXEC frame.
				DeleteObject();
			}
			break;
		}
	}
	/// <summary>リングギミック取得</summary>
	protected override int GetGimickValue(int _objId, EnemyTrapData.Type _type)
	{
		// When no case applies, the result falls through as 0.
		int _gimmick = 0;
		//エントリー番号が無効なら0
		if (_objId < 0)
			return _gimmick;

		if (_type == EnemyTrapData.Type.PanishmentX)
		{
			// PanishmentX takes the stage-wide value in both PvP and solo play, before any slot
			// lookup.
			return (int)StageDataManager.Instance.GetRingPniXGimmickValue();
		}
		// Both modes resolve the slot through the player manager; solo play uses it only for
		// slots 0 to 19, otherwise the value stays 0.
		if (SeqBattle.isPvpMode)
		{
			//プレイヤー駒取得
			int _jewelSlotID = RingPlayerExObjManager.ChkLinkSlotID(_objId);
			_gimmick = (int)RingGimicPvP.Instance.GetGimicValue(_jewelSlotID);
		}
		else
		{
			//プレイヤー駒取得
			int _jewelSlotID = RingPlayerExObjManager.ChkLinkSlotID(_objId);
			//特殊増減値取得処理
			if ((_jewelSlotID < 20) && (_jewelSlotID >= 0))
			{
				ChrStatus B = SeqBattle.GetChrStatus(_jewelSlotID);
				// The slot's break state feeds into the value; for example, slot 20 or -1 skips
				// this and returns 0.
				_gimmick = StageDataManager.Instance.GetSpecialAbilityValue(_jewelSlotID, _type, B.isBreakOn);
			}
		}
		return _gimmick;
	}


	/// <summary>表示切り替え。実行もする。</summary>
	/// <param name="_state"></param>
	public void ChangeDisplayState(ExObjectDisplayState _state)
	{
		// The per-type parameter object for G_ObjType supplies the display coroutine, which runs
		// on this object.
		StartCoroutine(ExtendTrapDataClasses.GetParam(this.G_ObjType).ChangeDisplayState(this, _state));
	}

	public override void LoadState(ByteStream readOnlyData)
	{
		// The locals start from the live values. Each Read fills its local from the stream,
		// compares it with the value passed in, and logs through the callback on a mismatch.
		Vector3 position = G_Position;
		int status = (int)G_ObjStatus;
		int objType = (int)G_ObjType;
		int hitCount = G_HitCount;
		int linkSlotId = G_LinkSlotID;
		bool lifeFlag = G_ObjLifeFlag;
		int lifeTime = G_ObjLifeTime;
		int optionValue = G_OptionValue;
		int popNoEnemyGimmickTurn = G_PopNoEnemyGimmickTurn;

		// The read order is fixed: position, status, type, hit count, slot, life flag, life time,
		// option value, pop turn. Reordering them shifts every later field.
		readOnlyData.Read(ref position, G_Position,
		                  assertFailLog => { BattleLogger.LogException("Desynchronized RingPlayerExObj.G_Position: " + assertFailLog); });
		readOnlyData.Read(ref status, (int)G_ObjStatus,
		                  assertFailLog => { BattleLogger.LogException("Desynchronized RingPlayerExObj.G_ObjStatus: " + assertFailLog); });
		readOnlyData.Read(ref objType, (int)G_ObjType,
		                  assertFailLog => { BattleLogger.LogException("Desynchronized RingPlayerExObj.G_ObjType: " + assertFailLog); });
		readOnlyData.Read(ref hitCount, G_HitCount,
		                  assertFailLog => { BattleLogger.LogException("Desynchronized RingPlayerExObj.G_HitCount: " + assertFailLog); });
		readOnlyData.Read(ref linkSlotId, G_LinkSlotID,
		                  assertFailLog => { BattleLogger.LogException("Desynchronized RingPlayerExObj.G_LinkSlotID: " + assertFailLog); });
		readOnlyData.Read(ref lifeFlag, G_ObjLifeFlag,
		                  assertFailLog => { BattleLogger.LogException("Desynchronized RingPlayerExObj.G_ObjLifeFlag: " + assertFailLog); });
		readOnlyData.Read(ref lifeTime, G_ObjLifeTime,
		                  assertFailLog => { BattleLogger.LogException("Desynchronized RingPlayerExObj.G_ObjLifeTime: " + assertFailLog); });
		readOnlyData.Read(ref optionValue, G_OptionValue,
		                  assertFailLog => { BattleLogger.LogException("Desynchronized RingPlayerExObj.G_OptionValue: " + assertFailLog); });
		readOnlyData.Read(ref popNoEnemyGimmickTurn, G_PopNoEnemyGimmickTurn,
		                  assertFailLog =>
			                  {
				                  BattleLogger.LogException("Desynchronized RingExObj.G_PopNoEnemyGimmick: " + assertFailLog);
			                  });

		// All fields are applied together only after every read has finished.
		ResetExObject((EnemyTrapData.Type)objType, linkSlotId, (EXOBJ_STS)status, hitCount, lifeFlag, lifeTime,
		              position, optionValue, popNoEnemyGimmickTurn);
	}
}
