/*
 * Plays timed battle animations as coroutines on SeqBattle. One sequence moves an attacker onto a
 * receiver, shrinks the Toppoki transforms, squashes both characters and applies two damage steps.
 * Another gathers the target characters near the receiver, jumps the attacker to each of them and
 * then to the receiver, applies damage and plays a reaction for each living character that was
 * hit. Each skill keeps its positions, effects and damage in an info object that every step reads
 * and writes. The elbow drop phase must run setup before the attacks and exit after them, so that
 * the effects built in setup are destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	#region 電撃殴り-

	private IEnumerator ToppokiCoilStart(ToppokiCoilInfo _sklInfo)
	{
		// 敵オーラとアタックチャージ演出の為 1Frame待ち
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// After one fixed update, the attacker stays still for a full second before it starts
		// moving.
		yield return this.WaitForFixedSeconds(1.0f);

		_sklInfo.atkStatus.setStatusFlag(0x10000000ul);

		//攻撃者位置から受け片目縁辺りへの線形補完移動
		Vector3 startPos = _sklInfo.atkStatus.nowpos;
		// The target point sits above the receiver by 0.8 of standWidth. For example, a standWidth
		// of 100 puts it 80 units above nowpos.
		Vector3 endPos = _sklInfo.rcvStatus.nowpos + Vector3.up * (_sklInfo.standWidth * 0.8f);
		// The sign of offsetLen flips the sideways bulge, which is negative when isLeftStand is
		// set.
		var offsetLen = _sklInfo.isLeftStand ? -_sklInfo.standWidth : _sklInfo.standWidth;

		yield return StartCoroutine(Fade.FloatFade(t =>
		{
			var nowPos = Vector3.Lerp(startPos, endPos, t);

			// 下段のカーブは、オフセットで対応する
			if (_sklInfo.isDownStand) {
				// Only down stands get this sideways term. All other stands follow the straight
				// Lerp line between startPos and endPos.
				nowPos += Vector3.right * NikuMath.LerpWave(0.0f, offsetLen, t, NikuMath.EASINGWAVE.SinWave);
			}

			// The position is written through the status object on every fade step, so the
			// attacker's nowpos ends at endPos.
			_sklInfo.atkStatus.setNowPos(nowPos);
		}, 0.2f));

		yield return this.WaitForFixedSeconds(0.2f);

		// The Toppoki object appears only after the 0.2 s move and a further 0.2 s wait.
		_sklInfo.toppokiObject.SetActive(true);

		//被攻撃者はのけぞってポーズ。被攻撃者がふらつきポーズ中止
		_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		_sklInfo.rcvBall.ChgChrIdleOFF();

		yield return this.WaitForFixedSeconds(0.2f);

		_StartSkillOnomatopoeia(_sklInfo.atkId, 100f, 100f, true);

		// Each Toppoki transform starts stretched 1.2 times on x and eases back to one over
		// TESLACOIL_STRETCH_MOVE.
		var startScale = new Vector3(1.2f, 1f, 1f);
		// Each shrink coroutine is collected here so the group wait below can hold until all of
		// them finish.
		var coList		= new List<Coroutine>();

		//ビリビリ爆発前の収縮演出
		if (_sklInfo.toppokiObject.script.Toppoki.Length == 3)
		{
			// The three fades start only when exactly three Toppoki transforms exist. With any
			// other count, coList stays empty and no shrink runs.
			coList.Add(StartCoroutine(Fade.FloatFade((t) =>
			{
				_sklInfo.toppokiObject.script.Toppoki[0].localScale = NikuEase.Lerp(startScale, Vector3.one, t, NikuEase.EASING.Linear);
			}, TESLACOIL_STRETCH_MOVE)));

			// Each fade starts 0.01 s after the previous one, so the three shrinks are staggered
			// slightly.
			yield return this.WaitForFixedSeconds(0.01f);
			
			coList.Add(StartCoroutine(Fade.FloatFade((t) =>
			{
				_sklInfo.toppokiObject.script.Toppoki[1].localScale = NikuEase.Lerp(startScale, Vector3.one, t, NikuEase.EASING.Linear);
			}, TESLACOIL_STRETCH_MOVE)));
			
			yield return this.WaitForFixedSeconds(0.01f);
			
			coList.Add(StartCoroutine(Fade.FloatFade((t) =>
			{
				_sklInfo.toppokiObject.script.Toppoki[2].localScale = NikuEase.Lerp(startScale, Vector3.one, t, NikuEase.EASING.Linear);
			}, TESLACOIL_STRETCH_MOVE)));
		}

		// The second onomatopoeia starts while the shrinks are still running, and its first
		// position is JRS_RCVSTAND_X rather than 100.
		_StartSkillOnomatopoeia(_sklInfo.atkId, JRS_RCVSTAND_X, 100f, true);
		yield return this.WaitForCoroutineGroup(coList);

		yield return this.WaitForFixedSeconds(0.1f);
	}

	private IEnumerator ToppokiCoilBind1(ToppokiCoilInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_sklInfo.atkBall.SetCharaVibe(0.5f);
		_sklInfo.rcvBall.SetCharaVibe(0.5f);

		//攻撃者
		var atkEndOffset = _sklInfo.atkStatus.sizeH * 0.2f * 1.2f;
		//被攻撃者
		var rcvEndOffset = _sklInfo.rcvStatus.sizeH * 0.2f;

		// Over DEVIL_WAIT_TIME, atkScaY grows from 1 to 1.2 and rcvScaY falls from 1 to 0.95.
		yield return StartCoroutine(Fade.FloatFade((t) =>
		{
			var atkScaY = NikuEase.Lerp(1f, 1.2f, t, NikuEase.EASING.Linear);
			var rcvScaY = NikuEase.Lerp(1f, 0.95f, t, NikuEase.EASING.Linear);

			// The attacker's y scale is atkScaY times 1.2, so it reaches 1.44. Both characters
			// take rcvScaY as their x scale.
			var atkScale = new Vector2(rcvScaY, atkScaY * 1.2f);
			var rcvScale = new Vector2(rcvScaY, atkScaY);

			//攻撃者と受けの移動、拡大
			_sklInfo.atkBall.SetBodyOnlyScale(atkScale);
			_sklInfo.rcvBall.SetBodyScale(rcvScale);

			//攻撃者と受けのポジション移動
			_sklInfo.atkBall.SetOffsetPos(Vector2.up * NikuEase.Lerp(0f, atkEndOffset, t, NikuEase.EASING.Linear));
			// The attacker's offset ends at sizeH times 0.24 and the receiver's at sizeH times
			// 0.2. For example, a sizeH of 100 gives 24 and 20.
			_sklInfo.rcvBall.SetOffsetPos(Vector2.up * NikuEase.Lerp(0f, rcvEndOffset, t, NikuEase.EASING.Linear));

			//ひびエフェクトのサイズを攻撃者の拡大率にあわせて変更
			var toppokiScale = new Vector3(rcvScaY, 1f / (atkScaY * MIXER_SCA_UP_MOVE), 1f);
			foreach (var element in _sklInfo.toppokiObject.script.Toppoki)
			{
				 element.localScale = toppokiScale;
			}
		}, DEVIL_WAIT_TIME));

		// Both vibrations set at the start are cleared only after the squash fade has finished.
		_sklInfo.atkBall.ClrCharaVibe();
		_sklInfo.rcvBall.ClrCharaVibe();

		// The first damage lands between the squash and the receiver's timed vibration.
		ToppokiCoilDamageOther(_sklInfo);

		// Control waits here until SetCharaVibeTime completes, so the next step starts only after
		// the shake.
		yield return StartCoroutine(_sklInfo.rcvBall.SetCharaVibeTime(1.0f, 0.5f));
	}

	private IEnumerator ToppokiCoilBind2(ToppokiCoilInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_sklInfo.atkBall.SetCharaVibe(0.5f);
		_sklInfo.rcvBall.SetCharaVibe(0.5f);

		//移動前
		var atkStartOffset = _sklInfo.atkStatus.sizeH * 0.2f * 1.2f;
		// The start offsets equal Bind1's end offsets, so the characters continue from where Bind1
		// left them without a jump.
		var rcvStartOffset = _sklInfo.rcvStatus.sizeH * 0.2f;

		// The end offsets grow to 0.36 and 0.3 of sizeH. For example, a sizeH of 100 moves the
		// attacker from 24 to 36.
		var atkEndOffset = _sklInfo.atkStatus.sizeH * 0.3f * 1.2f;
		var rcvEndOffset = _sklInfo.rcvStatus.sizeH * 0.3f;

		// This second squash lasts DEVIL_WAIT_TIME times 20, twenty times as long as the first.
		yield return StartCoroutine(Fade.FloatFade((t) =>
		{
			// The scales resume from Bind1's final values, 1.2 and 0.95, and go on to 1.3 and 0.9.
			var atkScaY = NikuEase.Lerp(1.2f, 1.3f, t, NikuEase.EASING.Linear);
			var rcvScaY = NikuEase.Lerp(0.95f, 0.9f, t, NikuEase.EASING.Linear);

			var atkScale = new Vector2(rcvScaY, atkScaY * 1.2f);
			var rcvScale = new Vector2(rcvScaY, atkScaY);

			//攻撃者と受けの移動、拡大
			_sklInfo.atkBall.SetBodyOnlyScale(atkScale);
			_sklInfo.rcvBall.SetBodyScale(rcvScale);

			//攻撃者と受けのポジション移動
			_sklInfo.atkBall.SetOffsetPos(Vector2.up * NikuEase.Lerp(atkStartOffset, atkEndOffset, t, NikuEase.EASING.Linear));
			_sklInfo.rcvBall.SetOffsetPos(Vector2.up * NikuEase.Lerp(rcvStartOffset, rcvEndOffset, t, NikuEase.EASING.Linear));

			//ひびエフェクトのサイズを攻撃者の拡大率にあわせて変更
			var toppokiScale = new Vector3(rcvScaY, 1f / (atkScaY * MIXER_SCA_UP_MOVE), 1f);
			foreach (var element in _sklInfo.toppokiObject.script.Toppoki)
			{
				element.localScale = toppokiScale;
			}
		}, DEVIL_WAIT_TIME * 20f));

		_sklInfo.atkBall.ClrCharaVibe();
		_sklInfo.rcvBall.ClrCharaVibe();

		yield return this.WaitForFixedSeconds(0.2f);

		// This stronger shake of 0.7 runs for 1.5 s on the receiver alone.
		_sklInfo.rcvBall.SetCharaVibe(0.7f);
		yield return this.WaitForFixedSeconds(1.5f);
		_sklInfo.rcvBall.ClrCharaVibe();

		yield return this.WaitForFixedSeconds(0.2f);

		// The effect is hidden and the receiver's scale and offset are reset before the final
		// damage. The attacker stays stretched until Landing restores it.
		_sklInfo.toppokiObject.SetActive(false);
		_sklInfo.rcvBall.SetBodyScale(Vector2.one);
		_sklInfo.rcvBall.SetOffsetPos(Vector2.zero);

		// The final hit is the last step of this coroutine.
		ToppokiCoilDamageLast(_sklInfo);
	}

	private IEnumerator ToppokiCoilLanding(ToppokiCoilInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//防御側が生存している場合は、奥にシュワシュワ移動
		if (_sklInfo.rcvStatus.chkAliveChara())
		{
			// Only a living receiver slides away. A downed receiver just waits.
			Vector3 startPos = _sklInfo.rcvStatus.nowpos;
			// The receiver moves 2 times sizeH toward x = 0. For example, with x = 50 and a sizeH
			// of 40, endPos.x becomes -30.
			Vector3 endPos = startPos + Vector3.right * (startPos.x > 0 ? -_sklInfo.rcvStatus.sizeH * 2 : _sklInfo.rcvStatus.sizeH * 2);

			// The rotation direction depends on which side of x = 0 the receiver stands.
			float endAngle = startPos.x > 0 ? 90 : -90;
			float DownJumpHeight = _sklInfo.rcvStatus.sizeH * 2.0f;

			yield return StartCoroutine(Fade.FloatFade(t =>
			{
				_sklInfo.rcvStatus.setNowPos(Vector3.Lerp(startPos, endPos, t));

				_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, endAngle, t, NikuEase.EASING.Linear));
				// The vertical hop uses DownJumpHeight, which is twice sizeH.
				_sklInfo.rcvBall.SetOffsetPos(Vector2.up * NikuMath.LerpWave(0f, DownJumpHeight, t, NikuMath.EASINGWAVE.SinWave));
			}, 0.3f));

			// A second, smaller hop of 16 units over 0.1 s follows the slide.
			yield return StartCoroutine(Fade.FloatFade(t => _sklInfo.rcvBall.SetOffsetPos(Vector2.up * NikuMath.LerpWave(0.0f, 16f, t, NikuMath.EASINGWAVE.SinWave)), 0.1f));
		}
		// 防御側がダウンした場合は、時間稼ぎの待機をする
		else
		{
			// This wait stands in for the slide and hop, which take 0.4 s in total.
			yield return this.WaitForFixedSeconds(0.5f);
		}

		yield return this.WaitForFixedSeconds(0.2f);

		//攻撃者も広がる
		var atkStartOffset = _sklInfo.atkStatus.sizeH * 0.3f * 1.2f;
		// The attacker starts from Bind2's end state, a y scale of 1.3 times 1.2 (1.56) and an
		// offset of sizeH times 0.36, and returns to 1 and 0 over 0.1 s.
		yield return StartCoroutine(Fade.FloatFade((t) =>
		{
			_sklInfo.atkBall.SetBodyOnlyScale(new Vector2(1.0f, NikuEase.Lerp(1.3f * 1.2f, 1.0f, t, NikuEase.EASING.Linear)));
			_sklInfo.atkBall.SetOffsetPos(Vector2.up * NikuEase.Lerp(atkStartOffset, 0f, t, NikuEase.EASING.Linear));
		}, 0.1f));

		yield return StartCoroutine(Fade.FloatFade((t) =>
		{
			// After flattening back, the attacker's body y scale moves between 1.0 and 1.1 through
			// a SinWave.
			var g = NikuMath.LerpWave(1.0f, 1.1f, t, NikuMath.EASINGWAVE.SinWave);
			_sklInfo.atkBall.SetBodyScale(new Vector2(1.0f, g));
		}, DEVIL_WAIT_TIME));
	}

	/// <summary>
	/// 拘束中のダメージ
	/// </summary>
	private void ToppokiCoilDamageOther(ToppokiCoilInfo _sklInfo)
	{
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_27);
		this._SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);
		// The value this call returns is not used. The hit is applied with hitDamage, a hit count
		// of 5 and HIT_COUNT_TYPE.LAST.
		this.BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
	}

	/// <summary>
	/// 最後のダメージ
	/// </summary>
	private void ToppokiCoilDamageLast(ToppokiCoilInfo _sklInfo)
	{
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
		G_BoundEffect.SetBoundEx(50.0f, 0.1f);

		// The returned amount is stored in totalDamage for later steps.
		_sklInfo.totalDamage = (int)this.ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 15, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		// The number shown is totalDamage minus firstDamage. For example, a total of 300 with a
		// firstDamage of 120 shows 180.
		this.SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.totalDamage - _sklInfo.firstDamage, false, false, true);

		_sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
		this._SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);
	}
	#endregion

	/// <summary>
	/// テスラコイルエフェクトのオン・オフ
	/// </summary>
	private void ToppokiCoilEffectChange(bool _b, params int[] _ids)
	{
		// Each id indexes G_Ring.ChrList and G_ChrBall directly, so it must be a valid index in
		// both.
		foreach (var i in _ids)
		{
			/** 必要な変数の確保. */
			ChrStatus chrStat = this.G_Ring.ChrList[i];
			ChrBall chrBall = this.G_ChrBall[i];
			
			/** エフェクトオン・オフ処理. */
			if (_b)
			{
				chrStat.ShowLifeGaugeIfMyClientEnemy();
				chrBall.ChgChrIdleON();
				chrBall.BackFireReStart();
			}
			else
			{
				chrStat.HideLifeGaugeIfMyClientEnemy();
				chrBall.ChgChrIdleOFF();
				chrBall.BackFireStop();
			}

			// _DispBossFire receives the same flag for every id, whether that flag turns the
			// effects on or off.
			chrBall._DispBossFire(_b);
		}
	}

	#region ジュラ紀Ｒロワイアルスマッシャー-
	#region ファイアフェザー-

	public void PhaseSP_HumanBulletElbowDrop_Start()
	{
		//バトルでのフェーズ開始処理
		this._PhaseSP_HumanBulletElbowDrop_Start();
	}

	/// <summary>
	/// アイスホッケーの矢印更新処理
	/// </summary>
	/// <param name="_firstFlag">true:呼ばれた時点で表示。false:一定時間待ってから表示。</param>
	public void HumanBulletElbowDropSkillArrow(bool _firstFlag)
	{
		// 引数ソートでプレイヤーを通過するには x >= 222.4f 必要（大砲を外すことは考慮しない） ⇒ 222.4f / 2.0f
		const float GOUKARIN_AFFECTED_RANGE_H = 111.2f;
		this._UpdateSingleTargetArrowWithArea(_firstFlag, GOUKARIN_AFFECTED_RANGE_H);
	}
	/// <summary>
	/// アイスホッケーフェーズのバトル面での演出開始
	/// </summary>
	private void _PhaseSP_HumanBulletElbowDrop_Start()
	{
		// The status is set before the coroutine starts. StartCoroutine returns at its first
		// yield, so the phase stays at SKLEXECWAIT until the coroutine sets TURNEND.
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

		// The info object is built from G_SklUseID and G_SklHitID, and every later step of this
		// skill receives it.
		var sklInfo = new HumanBulletElbowDropInfo(this.G_SklUseID, this.G_SklHitID);

		// 外周ジュラ紀消去処理
		this.HumanBulletElbowDropFilterBackOutsideOfCircle(sklInfo);

		// hitChrList must already be filled at this point, because setup and every attack step
		// iterate over it.
		StartCoroutine(this._PhaseSP_HumanBulletElbowDrop(sklInfo));
	}

	/// <summary>
	/// アイスホッケーの移動処理
	/// </summary>
	private IEnumerator _PhaseSP_HumanBulletElbowDrop(HumanBulletElbowDropInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		// Setup runs after one fixed update and creates the effects that HumanBulletElbowDropExit
		// later destroys.
		this.HumanBulletElbowDropSetUp(_sklInfo);

		// The side targets are hit first, one after another, and the main receiver is hit after
		// all of them.
		yield return StartCoroutine(this.HumanBulletElbowDropSubAttack(_sklInfo));
		yield return StartCoroutine(this.HumanBulletElbowDropMainAttack(_sklInfo));

		// This runs only after both attack coroutines have completed.
		this.HumanBulletElbowDropUpdateDamage(_sklInfo);

		// 攻撃待機位置へ戻る処理と、防御者が笑顔になる演出は並列で処理する
		var atkCoroutine	= StartCoroutine(this.HumanBulletElbowDropAtkRetunJump(_sklInfo));
		// The return jump was started without waiting. The clack reactions are awaited first, then
		// the jump's coroutine.
		yield return StartCoroutine(this.HumanBulletElbowDropRcvClack(_sklInfo));
		yield return atkCoroutine;
		
		// spMobAnaStart receives _sklInfo.totalDamage and must finish before exit runs.
		yield return StartCoroutine(this.spMobAnaStart(_sklInfo.totalDamage));
		
		// リソースの解放等終了処理
		this.HumanBulletElbowDropExit(_sklInfo);

		// スペシャル終了
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	#region アイスホッケー

	/// <summary>
	/// 外周ジュラ紀消去処理
	/// </summary>
	private void HumanBulletElbowDropFilterBackOutsideOfCircle( HumanBulletElbowDropInfo _sklInfo )
	{
		// Only characters for which isTargetChr returns true can enter hitChrList.
		List<ChrStatus> prmChrList = this.G_Ring.ChrList.FindAll(aChrStatus => aChrStatus.isTargetChr());

		_sklInfo.hitChrList = prmChrList.FindAll(aChrStatus =>
		{
			// A character counts as hit when it lies within 190 plus its sizeH of rcvPos. For
			// example, a sizeH of 40 gives a range of 230. This is the same 190 that the main
			// attack passes to ShowCommonShockWaveEffect.
			float	range	= 190f + aChrStatus.sizeH;
			// The receiver is always kept when it passes isTargetChr, whatever its distance.
			if (aChrStatus.getChrid() == _sklInfo.rcvId)
			{
				return true;
			}

			return NikuMath.GetPoint2Dist(_sklInfo.rcvPos, aChrStatus.nowpos) < range;
		});

		// 取得した対象だけバックレイヤーにする,その他はフィルバック
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);
		// Only the characters in hitChrList stay on the back layer. The others go to the filter
		// back.
		CommonDropOtherToFilterBack(_sklInfo, _sklInfo.hitChrList);
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	private void HumanBulletElbowDropSetUp( HumanBulletElbowDropInfo _sklInfo )
	{
		_sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		// The attacker's rotation is cleared so the first jump starts level.
		_sklInfo.atkBall.SetOffsetRotZ(0f);

		this._DispSpChrEffectJump(false, _sklInfo.atkId);
		this.HumanBulletElbowDropAllEffectsOnOff(false, _sklInfo.atkId);

		foreach (var chrStatus in _sklInfo.hitChrList)
		{
			int	id = chrStatus.getChrid();
			this._DispSpChrEffectDefaultChrId(false, id);
			this.HumanBulletElbowDropAllEffectsOnOff(false, id);

			ChrBall	ball = chrStatus.chrBall;
			// Dictionary.Add throws if the same id appears twice in hitChrList, and the HeadAnim
			// path must exist under each ball.
			var	effect = new SpSkillEffect<GameObject>(ball.transform.FindChild("Layer1/Layer23/ChrBase/HeadAnim").gameObject, SpSkillEffectPrefabType.Other, "Clack", null);
			if (effect != null)
			{
				_sklInfo.clackEffectDict.Add(id, effect);

				var	spriteAnimation = effect.transform.GetComponentInChildren<UISpriteAnimation>();
				if (spriteAnimation != null)
				{
					_sklInfo.clackSpriteAnimationDict.Add(id, spriteAnimation);
					// Each clack sprite animation is disabled and reset here.
					// HumanBulletElbowDropClackAnimation enables it later.
					_sklInfo.clackSpriteAnimationDict[id].enabled = false;
					_sklInfo.clackSpriteAnimationDict[id].Reset();
				}
			}
		}

		// The elbow effect is attached to the attacker's G_TransChrBase. It is hidden on the
		// return jump and destroyed in exit.
		_sklInfo.elbowEffect = new SpSkillEffect<GameObject>(_sklInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main, null, null);
	}

	/// <summary>
	/// 終了時処理
	/// </summary>
	private void HumanBulletElbowDropExit( HumanBulletElbowDropInfo _sklInfo )
	{
		//作成したエフェクトの削除
		_sklInfo.elbowEffect.SafeDestroy();
		// Each clack effect is destroyed before both dictionaries are cleared.
		foreach (var effect in _sklInfo.clackEffectDict.Values)
		{
			effect.SafeDestroy();
		}

		_sklInfo.clackEffectDict.Clear();
		_sklInfo.clackSpriteAnimationDict.Clear();

		this._DispSpChrEffectJump(true, _sklInfo.atkId);
		this.HumanBulletElbowDropAllEffectsOnOff(true, _sklInfo.atkId);

		//防御側の星と加速ブースターエフェクトON
		foreach (var chrStatus in _sklInfo.hitChrList)
		{
			// The default effect is restored for every hit character. The pose, rotation and all
			// other effects are restored only for living ones.
			this._DispSpChrEffectDefaultChrId(true, chrStatus.chrid);
			if( isChrAlive(chrStatus.chrid) )
			{
				chrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
				chrStatus.chrBall.ClearOffsetRotZ();

				this.HumanBulletElbowDropAllEffectsOnOff(true, chrStatus.chrid);
			}
		}
	}

	/// <summary>
	/// 対象の横へジャンプする
	/// </summary>
	/// <summary>
	/// 攻撃者の副攻撃
	/// 主目標以外の巻き込んだキャラへ順に跳んで打ち付ける
	/// </summary>
	private IEnumerator HumanBulletElbowDropSubAttack(HumanBulletElbowDropInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		foreach (ChrStatus hitChrStatus in _sklInfo.hitChrList)
		{
			// The receiver is skipped here. Every other character is hit in hitChrList order.
			if (hitChrStatus.chrid == _sklInfo.rcvId) continue;

			yield return StartCoroutine(this.HumanBulletElbowDropJumpAttack(_sklInfo, hitChrStatus));
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);

			this._SetSkillHitEffect(_sklInfo.atkId, hitChrStatus.chrid, hitChrStatus.nowpos, 0.2f, false, false, _sklInfo.atkStatus);
			hitChrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

			// Each side hit uses that character's GetSkillDmage and SubHitNum hits, and the amount
			// is shown at once.
			int tmpDamage = (int)this.BKUP_SP_UpdateDmage(hitChrStatus.chrid, _sklInfo.atkId, (int)this.GetSkillDmage(hitChrStatus.chrid),
											HumanBulletElbowDropConst.SubHitNum, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			this.SetHitDmagePos(hitChrStatus.chrid, _sklInfo.atkId, tmpDamage, true, false, false);

			// A 0.2 s pause follows each side hit before the next jump.
			yield return this.WaitForFixedSeconds(0.2f);
		}
	}

	private IEnumerator HumanBulletElbowDropJumpAttack(HumanBulletElbowDropInfo _sklInfo, ChrStatus _hitChrStatus)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//アタッカー初期座標
		Vector3 stPos = _sklInfo.atkPos;
		// The landing point is sizeH from the target, to the right when targetLeftFlg is set and
		// to the left otherwise.
		Vector3 edPos = _hitChrStatus.nowpos + (_sklInfo.targetLeftFlg ? Vector3.right * _hitChrStatus.sizeH : Vector3.left * _hitChrStatus.sizeH);

		Vector2 stOffsetPos = _sklInfo.atkBall.GetOffsetPos();
		// The jump peak is SD_OFS_JUMPHEIGHT for the main receiver and 150 for every other target.
		Vector3 jumpOffsetPos = Vector2.up * (_hitChrStatus.getChrid() == _sklInfo.rcvId ? SD_OFS_JUMPHEIGHT : 150.0f);
		// The attacker's offset ends 1.5 sizeH above the landing point.
		Vector2 edOffsetPos = Vector2.up * (_hitChrStatus.sizeH * 1.5f);

		float stAngle		= 0f;
		float edAngle		= _sklInfo.targetLeftFlg ? 30.0f : -30.0f;

		// A non-zero rotation means an earlier jump left the attacker tilted. That tilt becomes
		// the start angle, and the end angle becomes 0.
		if ( _sklInfo.atkBall.GetOffsetRotZ() != 0f )
		{
			stAngle			= _sklInfo.targetLeftFlg ? 30.0f : -30.0f;
			edAngle			= 0f;
		}

		yield return StartCoroutine(Fade.FloatFade((t) =>
		{
			_sklInfo.atkStatus.setNowPos(Vector3.Lerp(stPos, edPos, t));

			//ジャンプするように距離の2/3はジャンプ調整
			Vector2 jumpPos = NikuEase.LerpWave(Vector3.zero, jumpOffsetPos, t, NikuEase.EASINGWAVE.QuadOutInWave);
			Vector2 vecOfs = Vector2.Lerp(stOffsetPos, edOffsetPos, t);
			_sklInfo.atkBall.SetOffsetPos(jumpPos + vecOfs);

			// On a first jump, stAngle is 0, so ad stays 0 and the rotation goes linearly from 0
			// to plus or minus 30.
			float ad = NikuEase.LerpWave(stAngle, 0f, t, NikuEase.EASINGWAVE.LinearWave);
			float ap = NikuEase.Lerp(0f, edAngle, t, NikuEase.EASING.Linear);
			_sklInfo.atkBall.SetOffsetRotZ(ad + ap);
		}, 0.3f));
	}
	#endregion
	#region 変更

	/// <summary>
	/// 攻撃者の主攻撃
	/// 装着したロケットパンチで
	/// センターチキンに対してドスン！と打ち付けるイメージ
	/// </summary>
	private IEnumerator HumanBulletElbowDropMainAttack(HumanBulletElbowDropInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The main receiver is hit with the same jump as the side targets, but with its own jump
		// height.
		yield return StartCoroutine(this.HumanBulletElbowDropJumpAttack(_sklInfo, _sklInfo.rcvStatus));
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);

		//バウンドエフェクト
		G_BoundEffect.SetBoundEx(70.0f, 0.5f);

		this._StartSkillOnomatopoeia(_sklInfo.atkId, 150.0f, 130.0f, true);

		this._SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.2f, false, false, _sklInfo.atkStatus);
		_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

		// The shockwave and the damage come 0.8 s after the landing.
		yield return this.WaitForFixedSeconds(0.8f);

		this.ShowCommonShockWaveEffect(_sklInfo.rcvPos, 190.0f, null, true);

		// The main hit uses the receiver's GetSkillDmage and _GetSkillHitNum instead of SubHitNum.
		int tmpDamage = (int)this.BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, (int)this.GetSkillDmage(_sklInfo.rcvId),
											(int)this._GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

		this.SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, tmpDamage, true, false, false);

		yield return this.WaitForFixedSeconds(0.4f);
	}

	/// <summary>
	/// ダメージに反映する
	/// </summary>
	private void HumanBulletElbowDropUpdateDamage( HumanBulletElbowDropInfo _sklInfo )
	{
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);

		// For each hit character, the loop shows the hit effect, the damage animation and the life
		// gauge, then calls SetBoundEx. The bound therefore fires once per character.
		for (int i = 0; i < _sklInfo.hitChrList.Count; i++)
		{
			//打点位置の設定
			this._SetSkillHitEffect(_sklInfo.atkId, _sklInfo.hitChrList[i].chrid, _sklInfo.hitChrList[i].nowpos, 0.2f, false, false, _sklInfo.atkStatus);
			//ダメージアニメーションの開始
			_sklInfo.hitChrList[i].chrLife.ShowDamageAnime();
			// ライフゲージの表示
			_sklInfo.hitChrList[i].ShowLifeGaugeIfMyClientEnemy();

			// Every character gets zero damage and zero hits here. The visible amounts were
			// already applied during the attacks.
			ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.hitChrList[i].chrid, _sklInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

			//ダメージ値の加算
			this.SetHitDmagePos(_sklInfo.hitChrList[i].chrid, _sklInfo.atkId, 0, false, false, true);

			//振動
			G_BoundEffect.SetBoundEx(50.0f, 0.1f);
		}

	}

	/// <summary>
	/// 攻撃者の待機位置に戻る
	/// Retun:返る
	/// </summary>
	private IEnumerator HumanBulletElbowDropAtkRetunJump( HumanBulletElbowDropInfo _sklInfo )
	{
		// The zoom-out starts before the jump and is awaited at the end, so both run side by side.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 攻撃者の元の座標に戻る位置へ戻るジャンプが少し遅い為、ここでズームアウトさせる
		Coroutine cr = StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));

		//エフェクトをオフ
		_sklInfo.elbowEffect.SetActive(false);

		//アタッカー初期座標
		float stAngle		= _sklInfo.targetLeftFlg ? 30.0f : -30.0f;
		// The spin runs from plus or minus 30 to minus or plus 720. For example, targetLeftFlg
		// gives 30 to -720, which is 750 degrees in 0.3 s.
		float edAngle		= _sklInfo.targetLeftFlg ? -720f : 720f;

		Vector3 stPos = _sklInfo.atkPos;
		// The attacker goes from atkPos back to atkInitialPos.
		Vector3 edPos = _sklInfo.atkInitialPos;

		// The offset left by the last jump eases back to zero while a 200-unit hop is added.
		Vector2 stOffsetPos = _sklInfo.atkBall.GetOffsetPos();
		Vector2 jumpOffsetPos = Vector2.up * 200.0f;

		yield return StartCoroutine(Fade.FloatFade((t) =>
		{
			_sklInfo.atkStatus.setNowPos(Vector3.Lerp(stPos, edPos, t));
			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(stAngle, edAngle, t, NikuEase.EASING.Linear));

			//ジャンプするように距離の2/3はジャンプ調整
			Vector2 jumpPos = NikuEase.LerpWave(Vector3.zero, (Vector3)jumpOffsetPos, t, NikuEase.EASINGWAVE.QuadOutInWave);
			Vector2 vecOfs = Vector2.Lerp(stOffsetPos, Vector2.zero, t);
			_sklInfo.atkBall.SetOffsetPos(jumpPos + vecOfs);
		}, 0.3f));

		// ズームアウトの完了待ち
		yield return cr;
	}
	#endregion
	#region 追加

	/// <summary>
	/// 防御側の一斉カチンコ演出
	/// </summary>
	private IEnumerator HumanBulletElbowDropRcvClack( HumanBulletElbowDropInfo _sklInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var clackCrList = new List<Coroutine>();

		for (int i = 0; i < _sklInfo.hitChrList.Count; i++)
		{
			// Downed characters get no clack reaction.
			if (this.isChrAlive(_sklInfo.hitChrList[i].chrid) == false)
			{
				continue;
			}

			// Every clack coroutine starts at once, so all living characters react in parallel.
			clackCrList.Add(this.StartCoroutine(this.HumanBulletElbowDropClackAnimation(_sklInfo, _sklInfo.hitChrList[i].chrid)));
		}

		// Control waits until every reaction in the group has finished.
		yield return this.WaitForCoroutineGroup(clackCrList);
	}

	/// <summary>
	/// 防御側一人分のカチンコ演出
	/// </summary>
	private IEnumerator HumanBulletElbowDropClackAnimation(HumanBulletElbowDropInfo _sklInfo, int _chrID)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The ball is looked up by _chrID in G_ChrBall and is shaken before the clack shows.
		var	hitChrBall = this.G_ChrBall[_chrID];

		// 当たったら振る
		yield return this.StartCoroutine(this.CommonVibrationTransform(15, 2.0f, 0.05f, 1f, hitChrBall.transform));

		// 効果音を鳴らす
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_30);

		// The clack shows only when setup registered both the effect and its sprite animation for
		// this id.
		if (_sklInfo.clackSpriteAnimationDict.ContainsKey(_chrID) && _sklInfo.clackEffectDict.ContainsKey(_chrID))
		{
			_sklInfo.clackEffectDict[_chrID].SetActive(true);

			_sklInfo.clackSpriteAnimationDict[_chrID].enabled = true;
			_sklInfo.clackSpriteAnimationDict[_chrID].Reset();

			// アニメーションが終わるまで待つべき
			// UISpriteAnimationにはOnFinished的なAPIが存在していない…
			// というわけで終わったのだーってのを0.3fと仮定する
			yield return this.WaitForFixedSeconds(0.30f);
		}

		yield return this.WaitForFixedSeconds(0.2f);

		// ランダムで正か負に傾く
		var	leftSideFlg = NikuMath.GetRandLogic(2, 0, true) == 0 ? true : false;
		// The character tips toward plus 90 when GetRandLogic returns 0 and toward minus 90
		// otherwise.
		var	edAngle = leftSideFlg ? 90.0f : -90.0f;

		// After the 0.2 s tilt, a random pause from GetRandFLogic(0.3f, 0) comes before the second
		// shake.
		yield return StartCoroutine(Fade.FloatFade((t) =>
		{
			hitChrBall.SetOffsetRotZ(NikuEase.Lerp(0f, edAngle, t, NikuEase.EASING.Linear));
		},	0.2f));

		// 傾いたまま一瞬待つ
		yield return this.WaitForFixedSeconds((float)(NikuMath.GetRandFLogic(0.3f, 0)));

		// 再び振る
		yield return this.StartCoroutine(this.CommonVibrationTransform(10, 2.0f, 0.05f, 1f, hitChrBall.transform));

		// やられ終わったらオフ
		if (_sklInfo.clackEffectDict.ContainsKey(_chrID))
		{
			// The tilt stays in place. The rotation is cleared for living characters in
			// HumanBulletElbowDropExit.
			_sklInfo.clackEffectDict[_chrID].SetActive(false);
		}
	}

	/// <summary>
	/// エフェクトのオン・オフ
	/// </summary>
	private void HumanBulletElbowDropAllEffectsOnOff(bool _b, int _id)
	{
		/** 必要な変数の確保. */
		ChrStatus chrStat = this.G_Ring.ChrList[_id];
		// _id indexes G_Ring.ChrList, G_ChrBall and G_ChrLife directly, so it must be valid in all
		// three.
		ChrBall chrBall = this.G_ChrBall[_id];
		ChrLife chrLife = this.G_ChrLife[_id];

		/** ボスファイアエフェクトのオン・オフ処理. */
		chrBall._DispBossFire(_b);

		/** エフェクトオン・オフ処理. */
		if (_b)
		{
			chrStat.ShowLifeGaugeIfMyClientEnemy();
			chrBall.ChgChrIdleON();
			chrLife.ShowDamageAnime();
		}
		else
		{
			chrStat.HideLifeGaugeIfMyClientEnemy();
			chrBall.ChgChrIdleOFF();
			chrLife.HideDamageAnime();
		}
	}
	#endregion
	#endregion
	#endregion
	#region 対クロマグロ戦潜水艦-

	public void PhaseSubmarineModelStart()
	{
		//バトルでのフェーズ開始処理
		this.SubmarineModelStart();
	}

	/// <summary>
	/// アイスホッケーの矢印更新処理
	/// </summary>
	/// <param name="_firstFlag">true:呼ばれた時点で表示。false:一定時間待ってから表示。</param>
	public void SubmarineModelSkillArrow(bool _firstFlag)
	{
		// 引数ソートでプレイヤーを通過するには x >= 222.4f 必要（大砲を外すことは考慮しない） ⇒ 222.4f / 2.0f
		const float GOUKARIN_AFFECTED_RANGE_H = 111.2f;
		// This uses the same 111.2 half-width as the elbow drop arrow, so both phases share one
		// target area.
		this._UpdateSingleTargetArrowWithArea(_firstFlag, GOUKARIN_AFFECTED_RANGE_H);
	}

	#endregion
}
