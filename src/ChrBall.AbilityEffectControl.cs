/*
 * Drives the battle visuals for one character's abilities: gigantification, target markers, rope
 * recovery, and a set of persistent ability effects (the Niku guard, Goukano Kusodikara fire,
 * evasion, stop, initial attack buff and counter), plus invisibility, gankyou and madness mask
 * transitions. Most persistent effects share one pattern: a Control method reads the character's
 * state and either activates the effect object or starts a Clr/Clear coroutine. That coroutine
 * waits a fixed update, plays back, waits, then calls a Clear...Object method that destroys the
 * object and nulls its field. Disp methods only forward show or hide while the object is active.
 * Evasion also shares the isWaitingForEvadeAnimation flag between its start, finish and turn-end
 * checks.
 */
using System.Collections;
using UnityEngine;
using NORVIRIX;

public partial class ChrBall : UIPartsBase
{
    //************************
    //ギガンティ合体変身アニメの再生のためにリソースを再読み込み
    public System.Collections.IEnumerator ResetGigantification() //*ギガンテス
    {
        // Yields one fixed-update step before any work, so nothing below runs in the same frame
        // the coroutine was started.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //↓↓-----------事前にギガンティキャラの攻撃力アップの率取得/設定--------
        float gigantAttackUpRare = chrStatus.HasGigantificationPowerUpRate();
        // The rate is stored as the giant buff coefficient before the display is rebuilt, so the
        // refresh and gauge setup below run with the new coefficient already set.
        chrStatus.SetBuffPowerGiantCoef(gigantAttackUpRare);
        //↑↑----

        // - GigantificationCharaEffects をOFF -
        GigantificationCharaEffectsOnOff(false);
        // The effects stay off across the display rebuild, the end-of-frame wait and the gauge
        // placement, and come back on only after the gauge has been sized.
        _UpdateChrDisp();

        // 001044352032 巨大化キャラへギガントエフェクトが表示されない不具合
        yield return YieldInstructionCache.WaitForEndOfFrame;
        // The battle-wide display refresh and ball stack check run only after the frame that held
        // this character's own rebuild has ended.
        SeqBattle.Instance.charaDispUpdate();
        SeqBattle.Instance.ChkBallStack(false);

        // キャラゲージ位置調整
        float size = RingCashManager.GetCharaSize(G_ObjIndex);
        // The life gauge is placed from the size RingCashManager reports for this object index, so
        // a changed character size moves the gauge.
        chrLife.PlayerGuageSetUp(size);

        // - GigantificationCharaEffects をON -
        GigantificationCharaEffectsOnOff(true);

        // A caller yielding on this coroutine resumes only after the effects are back on and one
        // more frame has ended.
        yield return YieldInstructionCache.WaitForEndOfFrame;
    }

    //キラー黄色ターゲット
    public void KillerEffectOn()
    {
        // No null check here or in KillerEffectOff, so G_KillerTargetObj must be assigned before
        // either is called.
        G_KillerTargetObj.SetActive(true);
    }

    public void KillerEffectOff()
    {
        G_KillerTargetObj.SetActive(false);
    }

    //ガード青色ターゲット
    public void GuardedEffectOn()
    {
        // Same on/off pair as the killer marker; both need G_GuardedTargetObj to be assigned.
        G_GuardedTargetObj.SetActive(true);
    }

    public void GuardedEffectOff()
    {
        G_GuardedTargetObj.SetActive(false);
    }

    //ロープ回復エフェクト
    public void RopeRecoveryEffect()
    {
        GameObject	effect = null;
        // The same vector is used as the spawn position and as the local position after parenting.
        // The local position is the one that stays.
        Vector3		vec3 = new Vector3(0f, 0f, 1f);

        // LookRotation of Vector3.forward is the identity rotation. After parenting, the scale is
        // reset to 1 and the local position to (0, 0, 1) under the character transform.
        effect = Instantiate(G_EffectObjects[54], vec3, Quaternion.LookRotation(Vector3.forward)) as GameObject;
        effect.transform.parent = G_TransChara;
        effect.transform.localScale = new Vector3(1f, 1f, 1f);
        effect.transform.localPosition = vec3;

        if (effect != null)
        {
            // The instance removes itself one second after spawning, so callers have nothing to
            // clean up.
            Destroy(effect, 1f);
        }
    }


    //011158716526 闘魂再起：闘魂再起を受けた場合は肉の構えをなしにする
    //---肉の構え状態　ON→OFF時　OFF→ON時をサポート
    public void ControlNikuNoCutainEffect()
    {
        // Follows ChkArmor: when true, an inactive object is activated; when false, an active
        // object is cleared through the playback coroutine. Once cleared the field is null, so
        // later calls do nothing until it is assigned again.
        if (G_NikuNoCutainEffectObj != null)
        {
            if (RingStatus.Instance.ChrList[G_ObjIndex].ChkArmor())
            {
                //肉の構え：発動中
                if (G_NikuNoCutainEffectObj.activeSelf == false )
                {
                    G_NikuNoCutainEffectObj.SetActive(true);
                }
            }
            else
            {
                //肉の構え：終了
                if (G_NikuNoCutainEffectObj.activeSelf)
                {
                    // Running the clear as a coroutine keeps the one-second playback wait off the
                    // caller.
                    StartCoroutine(ClrNikuNoCutainEffect());
                }
            }
        }
    }

    public IEnumerator ClrNikuNoCutainEffect()
    {
        // After the fixed-update wait, the object may already be destroyed or hidden by other
        // calls, so it is checked again.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // A character in the WAIT display pattern is switched to the damage pattern before the
        // playback; any other pattern is left alone.
        if (G_NikuNoCutainEffectObj != null && G_NikuNoCutainEffectObj.activeSelf)
        {
            //002012417139 カウンター演出後にダメージ演出
            if ((int)RingStatus.Instance.ChrList [G_ObjIndex].getDispPat() == (int)NIKU_ENUMS.DISPPAT.WAIT)
            {
                //ダメージ演出
                SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.DMAGE);
            }


            //再生完了待ち
            if (G_NikuNoCurtainScript != null)
            {
                // There is no completion signal here; a fixed one-second wait covers the playback.
                // Without a script, the object is destroyed right after the pattern check.
                G_NikuNoCurtainScript.AnimationPlayBack();
                //再生完了するまで待つ。
                yield return this.WaitForFixedSeconds(1f);
            }

            ClearNikuNoCutainObject();
        }
    }


    //---肉の構え状態を ON→OFF　OFF→ON時のON表示OFF処理
    public void DispNikuNoCutainEffect(bool _b)
    {
        // Forwarding happens only while the object is active, so show or hide never activates an
        // inactive effect object.
        if (G_NikuNoCutainEffectObj != null && G_NikuNoCutainEffectObj.activeSelf)
        {
            //表示・非表示
            if(G_NikuNoCurtainScript != null)
            {
                G_NikuNoCurtainScript.DispOnOffEffect(_b);
            }
        }
    }


    //---肉の構え状態を ON→OFF　OFF→ON時のオブジェクト自体のクリア
    public void ClearNikuNoCutainObject()
    {
        if (G_NikuNoCutainEffectObj != null)
        {
            // Unity's Destroy is deferred, but the field is nulled at once, so every null check in
            // this class treats the effect as gone from this point on.
            Destroy(G_NikuNoCutainEffectObj);
            G_NikuNoCutainEffectObj = null;
        }
    }
	//011158716526 闘魂再起：闘魂再起を受けた場合は肉の構えをなしにする

    /// <summary>
    /// 業火で焼かれる演出を開始
    /// </summary>
    public void ControlGoukanoKusodikaraEffect(int _level)
    {
		// Nothing happens unless both object and script are set. The level is then clamped: 4 or
		// more becomes 4, 0 or less hides the effect and returns, and 1 to 3 pass through. For
		// example, 7 plays as 4 and -1 hides it.
		if (G_GoukanoKusodikaraEffectObj != null && G_GoukanoKusodikaraScript != null)
		{
			// レベルが４以上の場合は 収束値4に設定
			if( 4 <= _level)
			{
				_level = 4;
			}
            // 0レベル以下なら終了
			else if( _level <= 0)
			{
                DispGoukanoKusodikaraEffect(false);
                return;
			}

            // The object is switched on before the level is applied, so SetFireEffect works on an
            // active object.
            DispGoukanoKusodikaraEffect( true );

			// 炎レベル設定（中で表示を切り替えてます）
			G_GoukanoKusodikaraScript.SetFireEffect( _level );

		}
    }


    //---業火で焼かれる表示／非表示切り替え
    public void DispGoukanoKusodikaraEffect(bool _b)
    {
        if (G_GoukanoKusodikaraEffectObj != null)
        {
			// 表示（炎、火花、煙、炎の光）
			G_GoukanoKusodikaraEffectObj.SetActive( _b );
        }
    }


    //---業火で焼かれる演出をリセットする
    public void ResetGoukanoKusodikaraEffect()
    {
		// Only the script is reset; whether the object is active is left unchanged.
		if(G_GoukanoKusodikaraScript != null)
		{
			// リセット（炎、火花、煙、炎の光）
			G_GoukanoKusodikaraScript.ResetFireEffect();
		}
    }


	/// <summary>
	/// 業火で焼かれるの演出を削除
	/// </summary>
    public void ClearGoukanoKusodikaraObject()
    {
        if (G_GoukanoKusodikaraEffectObj != null)
        {
            // After this the Control and Disp calls do nothing, but G_GoukanoKusodikaraScript
            // itself is not cleared.
            Destroy(G_GoukanoKusodikaraEffectObj);
            G_GoukanoKusodikaraEffectObj = null;
        }
    }

    /// <summary>
    /// 回避アビリティの発動完了をチェック
    /// </summary>
    /// <returns><c>true</c>, if turn end evade was finished, <c>false</c> otherwise.</returns>
	public bool IsTurnEndEvadeFinished
	{
		get
		{
			// True when the object or script is missing, or when the script reports no running
			// animation and no finish coroutine is waiting. A character without the effect
			// therefore always counts as finished.
			return G_EvasionEffectObj == null || G_EvasionEffectScript == null || (G_EvasionEffectObj != null && G_EvasionEffectScript != null && !G_EvasionEffectScript.isAnimationRunning && !isWaitingForEvadeAnimation);
		}
	}


    //回避演出ここから

    /// <summary>
    /// 回避演出を開始
    /// </summary>
    public void ControlEvasionEffect()
    {
        if (G_EvasionEffectObj != null)
        {
            // When ChkEvasionLimit is true, an inactive object is activated and ToggleON plays
            // once. When it is false, an active object is cleared through the coroutine.
            if (RingStatus.Instance.ChrList[G_ObjIndex].ChkEvasionLimit())
            {
                //回避発動：発動中
                if (G_EvasionEffectObj.activeSelf == false)
                {
                    G_EvasionEffectObj.SetActive(true);

					if(G_EvasionEffectScript != null)
					{
						G_EvasionEffectScript.ToggleON();
					}
                }
            }
            else
            {
                //回避発動：終了
                if (G_EvasionEffectObj.activeSelf)
                {
                    StartCoroutine(ClearEvasionEffect());
                }
            }
        }
    }

    /// <summary>
    /// 回避演出のクリアを再生
    /// </summary>
    public IEnumerator ClearEvasionEffect()
    {
        // One fixed update passes before the recheck, so an object destroyed or hidden in between
        // turns this into a no-op.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (G_EvasionEffectObj != null && G_EvasionEffectObj.activeSelf)
        {

            //再生完了待ち
            if (G_EvasionEffectScript != null)
            {
				// エフェクトの逆再生。
				G_EvasionEffectScript.ToggleOFF();
                //再生完了するまで待つ。
                yield return this.WaitForFixedSeconds(1f);
            }

            // With a script, ToggleOFF plays first and a one-second fixed wait covers it. Without
            // one, the object is destroyed right after the fixed update.
            ClearEvasionObject();
        }
    }

    /// <summary>
    /// 回避演出のフラグオブジェクトを表示／非表示
    /// </summary>
    /// <param name="_b">If set to <c>true</c> b.</param>
    public void DispEvasionEffect(bool _b)
    {
        if (G_EvasionEffectObj != null && G_EvasionEffectObj.activeSelf && G_EvasionEffectScript != null)
        {
			// Only the flag part of the effect is toggled, and only while the object is active and
			// has a script.
			G_EvasionEffectScript.SetFlagObjectDisplay(_b);
        }
    }

    /// <summary>
    /// キャラが回避アビリティを発動した直後のエフェクトを再生。
    /// </summary>
	public void PlayEvasionStartEffect()
    {
        //004972789538 ここでアニメーション実行フラグのチェックを入れる。実行中（別のキャラの回避アビリティ演出）は実行不可
        if (G_EvasionEffectObj != null && G_EvasionEffectScript != null && !isWaitingForEvadeAnimation)
        {
			// Skipped while isWaitingForEvadeAnimation is set, so a forward play cannot start
			// while WaitEvasionToFinish is still running.
			G_EvasionEffectScript.AnimateForward();
        }
    }

    /// <summary>
    /// キャラの回避アビリティ終了時のエフェクトを再生。
    /// </summary>
	public void PlayEvasionFinishEffect()
    {
		//004972789538
		if(G_EvasionEffectObj != null && G_EvasionEffectScript != null)
		{
			//004988362465 巻き込みエフェクトを迎撃エフェクトと誤認して停止するのを防ぐ
			if(!G_EvasionEffectScript.IsAnimationRunningForward)
			{
				// If the script is not playing forward, the call returns without starting the
				// finish sequence or touching the flag.
				return;
			}

			if (!isWaitingForEvadeAnimation)
			{
				// The flag is read by PlayEvasionStartEffect and IsTurnEndEvadeFinished. It stays
				// set until WaitEvasionToFinish reaches its last line, so a second finish call in
				// the meantime starts nothing.
				StartCoroutine(WaitEvasionToFinish());
				isWaitingForEvadeAnimation = true;
			}
		}
    }

    /// <summary>
    /// キャラが回避アビリティを発動した後のエフェクトを再生。
    /// </summary>
    IEnumerator WaitEvasionToFinish()
    {
		if(G_EvasionEffectObj != null && G_EvasionEffectScript != null)
		{	//004988362465 巻き込みエフェクトを迎撃エフェクトと誤認して停止するのを防ぐ。
			if(G_EvasionEffectScript.isAnimationRunning && G_EvasionEffectScript.IsAnimationRunningForward)
			{	//004988362465 forward再生中であれば再生完了を待つ。
				// A forward animation still playing is awaited first, so the reverse never
				// overlaps it; otherwise the reverse starts at once.
				yield return G_EvasionEffectScript.WaitForAnimation();
			}

			// 回避終了。
			G_EvasionEffectScript.AnimateReverse();

			yield return G_EvasionEffectScript.WaitForAnimation();
		}
		else
		{
			// With nothing to animate, a 0.2-second fixed wait stands in before the state is
			// resynced.
			yield return this.WaitForFixedSeconds(0.2f);
		}

        // The effect is kept or cleared according to the evasion limit at this moment. The flag is
        // cleared only after that, so IsTurnEndEvadeFinished stays false until the resync is done.
        ControlEvasionEffect();
		isWaitingForEvadeAnimation = false;
    }

	/// <summary>
	/// 攻撃時に発動成功したが追加攻撃で消滅するとき
	/// </summary>
	public void PlayEvasionFlagBeforeAttack()
	{
		// This local chrStatus comes from SeqBattle for this object index and hides the field of
		// the same name within this method.
		var chrStatus = SeqBattle.GetChrStatus(G_ObjIndex);

		// Plays only when the character is not already evading and still has at least one evasion
		// use; a limit of 0 plays nothing.
		if (G_EvasionEffectObj != null && G_EvasionEffectScript != null && !chrStatus.IsInEvasion && chrStatus.EvasionUsageLimit > 0)	//004962518180 回避アビリティ使用制限を追加とワザ&ラン発動時回避アビリティ使用制限数判定
		{
			G_EvasionEffectScript.AnimateFlagBeforeAttack();
		}
	}

    /// <summary>
    /// 回避が成功した場合の（回避）エフェクト
    /// </summary>
    public void PlayEvasionFlagAfterAttack()
    {
		var chrStatus = SeqBattle.GetChrStatus(G_ObjIndex);

		if (G_EvasionEffectObj != null && G_EvasionEffectScript != null && !chrStatus.IsInEvasion && chrStatus.EvasionUsageLimit > 0)	//004962518180 回避アビリティ使用制限を追加とワザ&ラン発動時回避アビリティ使用制限数判定
		{
			// Runs as a coroutine so it can wait for a before-attack flag animation that is still
			// running.
			this.StartCoroutine(PlayEvasionFlagAfterAttack_Inner());
		}
    }

    IEnumerator PlayEvasionFlagAfterAttack_Inner()
	{
		if(G_EvasionEffectObj != null && G_EvasionEffectScript != null)
		{
			// AnimateFlagAfterAttack starts only when the before-attack flag is still animating,
			// after that animation ends. In every case the coroutine then waits once more on
			// WaitForAttackRelatedFlagAnimation.
			if(G_EvasionEffectScript.IsFlagAnimatingBeforeAttack)
			{
				yield return G_EvasionEffectScript.WaitForAttackRelatedFlagAnimation();
				G_EvasionEffectScript.AnimateFlagAfterAttack();
			}

			yield return G_EvasionEffectScript.WaitForAttackRelatedFlagAnimation();
		}
		else
		{
			yield return this.WaitForFixedSeconds(0.2f);
		}
	}

    /// <summary>
    /// 回避アビリティ演出のオブジェクトを削除
    /// </summary>
    public void ClearEvasionObject()
    {
        if (G_EvasionEffectObj != null)
        {
            // The script reference is dropped along with the object, so IsTurnEndEvadeFinished and
            // the other checks see the effect as absent immediately.
            G_EvasionEffectScript = null;
            Destroy(G_EvasionEffectObj);
            G_EvasionEffectObj = null;
        }
    }

	//回避演出ここまで
	//停止アビリティエフェクトここから

    /// <summary>
    /// 停止アビリティ演出を開始
    /// </summary>
    public void ControlStopAbilityEffect()
    {
		// Same pattern as the other Control methods, keyed on isStopAbility; a null object returns
		// at once.
		if( G_StopAbilityEffectObj == null ) return;
		
		// キャラの停止状態を判定
		if( RingStatus.Instance.ChrList[G_ObjIndex].isStopAbility )
		{
			// 停止状態：発動中
			if( !G_StopAbilityEffectObj.activeSelf )
			{
				G_StopAbilityEffectObj.SetActive(true);
			}
		}
        else
        {
			// 停止状態：終了
			if( G_StopAbilityEffectObj.activeSelf )
			{
				StartCoroutine(ClrStopAbilityEffect());
			}
        }
    }

    /// <summary>
    /// 停止アビリティ演出のクリアを再生
    /// </summary>
    public IEnumerator ClrStopAbilityEffect()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Either early exit leaves things as they are if the object was destroyed or deactivated
        // during the fixed-update wait.
        if( G_StopAbilityEffectObj == null ) yield break;
		if( !G_StopAbilityEffectObj.activeSelf ) yield break;
		
		// 再生完了待ち
		if( G_StopAbilityEffectScript != null )
		{
			G_StopAbilityEffectScript.AnimationPlayBack();
			
			// 再生完了するまで待つ。
			yield return this.WaitForFixedSeconds(1f);
		}

		ClearStopAbilityObject();
    }

    /// <summary>
    /// 停止アビリティ演出のオブジェクトを表示／非表示
    /// </summary>
    /// <param name="_b">If set to <c>true</c> b.</param>
    public void DispStopAbilityEffect(bool _b)
    {
		if( G_StopAbilityEffectObj == null || G_StopAbilityEffectScript == null || !G_StopAbilityEffectObj.activeSelf )
		{
			return;
		}
		
		// 表示・非表示
		G_StopAbilityEffectScript.DispOnOffEffect(_b);
    }

	/// <summary>
	/// 停止アビリティ演出を削除
	/// </summary>
    public void ClearStopAbilityObject()
    {
        if (G_StopAbilityEffectObj != null)
        {
            Destroy(G_StopAbilityEffectObj);
            G_StopAbilityEffectObj = null;
            // The script reference is cleared here too, so ActionClearStopAbilityObject does
            // nothing after a clear.
            G_StopAbilityEffectScript = null;
        }
    }

	/// <summary>
	/// ブキのワザとランから呼ばれるアビリティ解除演出再生
	/// </summary>
	public void ActionClearStopAbilityObject()
	{
		if( G_StopAbilityEffectScript != null )
		{
			// Only the script is checked, so this depends on the script field being nulled
			// together with the object in ClearStopAbilityObject.
			G_StopAbilityEffectScript.AnimationHitAction();
		}
	}

    //停止アビリティエフェクトここまで
    /// <summary>
    /// 初手攻撃力アビリティ演出を開始
    /// </summary>
    public void ControlInitialAttackBuffEffect(bool isAtRoundStart = false)
    {
        if (G_InitialAttackBuffEffectObj != null)
        {
            // While ChkInitialAttackBuffLimit holds, ShowFlags runs on every call, not only on
            // first activation. It gets the remaining turn uses cast to int and the round-start
            // flag; for example, 2 uses left shows 2.
            if (RingStatus.Instance.ChrList[G_ObjIndex].ChkInitialAttackBuffLimit())
            {
                //発動中のみ処理
                if (G_InitialAttackBuffEffectObj.activeSelf == false)
                {
                    G_InitialAttackBuffEffectObj.SetActive(true);
                }

                if (G_InitialAttackBuffEffectScript != null)
                {
                    G_InitialAttackBuffEffectScript.ShowFlags((int)RingStatus.Instance.ChrList[G_ObjIndex].initialAttackBuffTurnUsageLeft, isAtRoundStart);
                }
            }
            else
            {
                //終了のみ処理
                if (G_InitialAttackBuffEffectObj.activeSelf)
                {
                    // This clear plays no reverse animation; after one fixed update the object is
                    // destroyed.
                    StartCoroutine(ClearInitialAttackBuffEffect());
                }
            }
        }
    }

    /// <summary>
    /// 初手攻撃力アビリティの Active状態（戦闘にて初手に行った）
    /// </summary>
    public void InitialAttackBuffUsedAnimation()
    {
        if (G_InitialAttackBuffEffectObj != null && G_InitialAttackBuffEffectScript != null)
        {
            // The script's hiding state can then be polled through
            // IsInitialAttackBuffUsedAnimationRunning.
            G_InitialAttackBuffEffectScript.HideOneFlag();
        }
    }

    /// <summary>
    /// 初手攻撃力アビリティ演出の再生完了をチェック
    /// </summary>
    /// <returns><c>true</c>, if a hiding animation is running, <c>false</c> otherwise.</returns>
    public bool IsInitialAttackBuffUsedAnimationRunning
    {
        get
        {
            if (G_InitialAttackBuffEffectObj != null && G_InitialAttackBuffEffectScript != null)
            {
                return G_InitialAttackBuffEffectScript.isAnyHidingAnimationRunning;
            }
            // False when the object or script is missing, so waiting on this property never blocks
            // for a character without the effect.
            return false;
        }
    }

    /// <summary>
    /// 初手攻撃力アビリティの回数（SEプール関連）
    /// </summary>
    public void RefreshInitialAttackBuffEffect()
    {
        if (G_InitialAttackBuffEffectObj != null && G_InitialAttackBuffEffectScript != null)
        {
            G_InitialAttackBuffEffectScript.RefreshPool();
        }
    }


	/// <summary>
	/// 初手攻撃力アビリティ演出のクリアを再生
	/// </summary>
    public IEnumerator ClearInitialAttackBuffEffect()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (G_InitialAttackBuffEffectObj != null && G_InitialAttackBuffEffectObj.activeSelf)
        {
            ClearInitialAttackBuffObject();
        }
    }

    /// <summary>
    /// 初手攻撃力アビリティ演出のオブジェクトを表示／非表示
    /// </summary>
    /// <param name="_b">If set to <c>true</c> b.</param>
    public void DispInitialAttackBuffEffect(bool _b)
    {
        if (G_InitialAttackBuffEffectObj != null && G_InitialAttackBuffEffectObj.activeSelf && G_InitialAttackBuffEffectScript != null)
        {
            // 表示・非表示
            G_InitialAttackBuffEffectScript.SetDisplay(_b);
            return;
        }
    }

    /// <summary>
    /// 初手攻撃力アビリティ演出を削除
    /// </summary>
    public void ClearInitialAttackBuffObject()
    {
        if (G_InitialAttackBuffEffectObj != null)
        {
            G_InitialAttackBuffEffectScript = null;
            Destroy(G_InitialAttackBuffEffectObj);
            G_InitialAttackBuffEffectObj = null;
        }
    }

 	//透明化アビリティの演出開始
 	public void ToInvisible( System.Action onFinish )
    {
 		// The coroutine belongs to this component. If its GameObject is deactivated or destroyed
 		// before the end, the coroutine stops and onFinish is never called.
 		StartCoroutine( _ToInvisible( onFinish ) );
    }
    
    private IEnumerator _ToInvisible( System.Action onFinish )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
 		// A new effect is built under the character base on each call, forced to play forward and
 		// reset before it is shown, and destroyed at the end.
 		ComboSkillEffect<FrameByFrameAnimation> invisAnim = new ComboSkillEffect<FrameByFrameAnimation>( G_TransChrBase.gameObject, this, ComboSkillEffectPrefabType.Common, "InvisibleAnimation" );
        invisAnim.script.ForceAnimationDirection( true );	//強制フォワード演出
        invisAnim.script.ForceReset();
 		// The idle object is prepared before the animation, so it exists when it is switched on
 		// afterwards.
 		_PrepareInvisibleIdle();
 
        yield return YieldInstructionCache.WaitForFixedUpdate;
 		invisAnim.SetActive( true );
 		// Head and body are hidden while the effect plays, and the display pattern is forced to
 		// WAIT.
 		headSprite.alpha = 0f;
 		bodySprite.alpha = 0f;
 		chrStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
 		
 		//イン演出開始
        yield return YieldInstructionCache.WaitForFixedUpdate;
 		SeqBattle.Instance._DispChrEffectJump(chrStatus.chrid, false );
 		// onFinish is called only after the forward animation has completed, and before the effect
 		// is hidden.
 		yield return invisAnim.script.AnimateForward().WaitForAnimation();
 		
        ActionExtensions.Call( onFinish );
 		invisAnim.SetActive( false );
 
 		//アイドル
 		headSprite.alpha = 1f;
 		bodySprite.alpha = 1f;
 		// The sprites return to full alpha and the invisible idle object, if one was created, is
 		// shown. Idle motion is then switched off and reset.
 		if( G_InvisibleIdleAnimationObj != null ) G_InvisibleIdleAnimationObj.SetActive( true );
 
 		ChgChrIdleOFF();
		ChgChrIdleReset();
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The effect is destroyed one fixed update after it was hidden.
        invisAnim.Destroy();
	}
	
	public void _PrepareInvisibleIdle()
	{
		// Creates the idle object only once; if loading yields no object, the field stays null and
		// a later call tries again.
		if( G_InvisibleIdleAnimationObj == null )
	    {
	    	var idleObj = new ComboSkillEffect<UnityEngine.GameObject>( G_TransChrBase.gameObject, this, ComboSkillEffectPrefabType.Common, "InvisibleIdle" );
	    	if( idleObj.obj != null ) G_InvisibleIdleAnimationObj = idleObj.obj;
	    }
	}
	
 	//透明化アビリティの演出終了
    public void ToVisible( System.Action onFinish )
    {
 		StartCoroutine( _ToVisible( onFinish ) );
    }
    
    private IEnumerator _ToVisible( System.Action onFinish )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        ComboSkillEffect<FrameByFrameAnimation> invisAnim = new ComboSkillEffect<FrameByFrameAnimation>( G_TransChrBase.gameObject, this, ComboSkillEffectPrefabType.Common, "InvisibleAnimation" );
        // The same prefab is forced to play in reverse, and the invisible idle object is hidden
        // before the sprites are cleared.
        invisAnim.script.ForceAnimationDirection( false );	//強制リバース演出
        invisAnim.script.ForceReset();
	   	yield return YieldInstructionCache.WaitForFixedUpdate;
 		
		if( G_InvisibleIdleAnimationObj != null ) G_InvisibleIdleAnimationObj.SetActive( false );
 		invisAnim.SetActive( true );
 		headSprite.alpha = 0f;
 		bodySprite.alpha = 0f;
 		chrStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
 		
 		//アウト演出開始
 		yield return YieldInstructionCache.WaitForFixedUpdate;
 		yield return invisAnim.script.AnimateReverse().WaitForAnimation();
 		// The jump display call comes after the animation here with true, while _ToInvisible calls
 		// it before the animation with false.
 		SeqBattle.Instance._DispChrEffectJump(chrStatus.chrid, true );
 		
 		ActionExtensions.Call( onFinish );
 		invisAnim.SetActive( false );
 
 		//アイドル
 		headSprite.alpha = 1f;
 		bodySprite.alpha = 1f;
 		// Only ChgChrIdleON runs here; the idle reset done after the invisible transition is not
 		// repeated.
 		ChgChrIdleON();

        yield return YieldInstructionCache.WaitForFixedUpdate;
        invisAnim.Destroy();
	}

	//004934675967 加強不死身：トリガーが残るバグに対応
	public bool willGankyouEnable
	{
		get
		{
			// True only when gankyouEnable is not yet set, the strong-face technique is active and
			// this character's team is the defending team. Once SetGankyouAnim or SetGankyou sets
			// the flag, it turns false.
			bool ret = !gankyouEnable && chrStatus.IsStrongFaceTechniqueActive() && SeqBattle.GetTeamDefence() == chrStatus.team;
			return ret;
	    }
	}
	
	//加強不死身技能時のアニメを設定
	public IEnumerator SetGankyouAnim()
	{
		gankyouEnable = true;
		GenerateGankyou();

		// The effect's show animation and the body fade both last 0.5 seconds and run side by
		// side; only the fade is awaited.
		StartCoroutine(gankyouNoJituEffect.script.ShowAnim(0.5f));
		// Sprites 1 and 2 both fade from the alpha of sprite 2, so sprite 1 jumps to that value
		// first if it differed. For example, sprite 2 at 1 fades both from 1 to 0.
		var bodyAlphaFrom = G_SprList[2].alpha;

 		yield return StartCoroutine(Fade.FloatFade( 
 			(_t) => {
	 			G_SprList[1].alpha = NikuEase.Lerp( bodyAlphaFrom, 0f, _t, NikuEase.EASING.Linear );
	 			G_SprList[2].alpha = NikuEase.Lerp( bodyAlphaFrom, 0f, _t, NikuEase.EASING.Linear );
	 		},
	 		0.5f 
 		));
	 		
		// The character display is switched off only after the fade has reached 0.
		SetCharaDispOFF();
	}
	
	//加強不死身技能の技能時アニメを解除
	public IEnumerator ClearGankyouAnim()
	{
		gankyouEnable = false;
	 	// The display is switched on before the fade, so the sprites are visible as their alpha
	 	// rises back to 1.
	 	SetCharaDispON();
	 	if( gankyouNoJituEffect != null ) StartCoroutine(gankyouNoJituEffect.script.HideAnim(0.5f));
	 	
		var bodyAlphaFrom = G_SprList[2].alpha;

 		yield return StartCoroutine(Fade.FloatFade( 
 			(_t) => {
	 			G_SprList[1].alpha = NikuEase.Lerp( bodyAlphaFrom, 1f, _t, NikuEase.EASING.Linear );
	 			G_SprList[2].alpha = NikuEase.Lerp( bodyAlphaFrom, 1f, _t, NikuEase.EASING.Linear );
	 		},
	 		0.5f 
 		));
	 		
		// The effect is destroyed only after the 0.5-second fade has completed.
		DestroyGankyou();
	}
	
	//特効開始
	public void GenerateGankyou()
	{
		// Reuses an existing effect instead of building a second one, then activates it either
		// way.
		if( gankyouNoJituEffect == null )
		{
			gankyouNoJituEffect = new SeqBattle.SpSkillEffect<GankyouNoJituEffect>( G_BallHeadTrn.parent.gameObject, SeqBattle.SpSkillEffectPrefabType.Common, "GankyouNoJitu");
		}
		gankyouNoJituEffect.SetActive(true);
	}
	
	//特効（演出省略）
	public void SetGankyou()
	{
		gankyouEnable = true;
		GenerateGankyou();
		// Same end state as SetGankyouAnim with no waiting: Show is called directly and both
		// alphas go straight to 0.
		gankyouNoJituEffect.script.Show();
		G_SprList[1].alpha = 0f;
		G_SprList[2].alpha = 0f;
		SetCharaDispOFF();
	}
	
	//特効終了（演出省略）
	public void ClearGankyou()
	{
		gankyouEnable = false;
		// gankyouEnable is cleared in every case, but alphas and display are restored only when an
		// effect exists.
		if( gankyouNoJituEffect != null )
		{
			G_SprList[1].alpha = 1f;
			G_SprList[2].alpha = 1f;
			SetCharaDispON();
			DestroyGankyou();
		}
	}

	private void DestroyGankyou()
	{
		// Nulling after SafeDestroy lets GenerateGankyou build a fresh effect next time.
		gankyouNoJituEffect.SafeDestroy();
        gankyouNoJituEffect = null;
	}

	//狂信者マスク演出開始。
	public IEnumerator MadnessMaskOn()
	{
		// Each call builds its own mask effect tinted with the head sprite's color and destroys it
		// at the end; nothing is kept in a field.
		SeqBattle.SpSkillEffect<MadnessMaskEffect> madnessMaskEffect = new SeqBattle.SpSkillEffect<MadnessMaskEffect>( G_BallHeadTrn.parent.gameObject, SeqBattle.SpSkillEffectPrefabType.Common, "MadnessMask");
		madnessMaskEffect.script.SetColor(headSprite.color);
		madnessMaskEffect.SetActive(true);

		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Idle motion is off for the length of MaskOn and switched back on after it.
		ChgChrIdleOFF();

		yield return StartCoroutine(madnessMaskEffect.script.MaskOn(chrStatus));

		ChgChrIdleON();
		madnessMaskEffect.SafeDestroy();
	}

	//狂信者マスク解除演出。
	public IEnumerator MadnessMaskOff()
	{
		// Same sequence as MadnessMaskOn, but running MaskOff.
		SeqBattle.SpSkillEffect<MadnessMaskEffect> madnessMaskEffect = new SeqBattle.SpSkillEffect<MadnessMaskEffect>( G_BallHeadTrn.parent.gameObject, SeqBattle.SpSkillEffectPrefabType.Common, "MadnessMask");
		madnessMaskEffect.script.SetColor(headSprite.color);
		madnessMaskEffect.SetActive(true);

		yield return YieldInstructionCache.WaitForFixedUpdate;
		ChgChrIdleOFF();

		yield return StartCoroutine(madnessMaskEffect.script.MaskOff(chrStatus));

		ChgChrIdleON();
		madnessMaskEffect.SafeDestroy();
	}

	//003533017140 『反撃の構え』反撃持ちチームで「とどまる」を選択した場合反撃対象のキャラの頭上に固定で反撃マークを表示する　ON→OFF　OFF→ON時をサポート
	//002999031416 味方側でカウンターアビリティ持ちの場合に「とどまる」や「全員で反撃」を選択しても反撃マークが頭上から消えない。
	//---カウンターアビリティ［反撃の構え］　状態　ON→OFF　OFF→ON時をサポート
	public void ControlCounterAbilityEffect()
	{
		// Visibility follows CheckAbilityCounterWithFixedDisplay for this character's status
		// rather than a RingStatus flag.
		if (G_CounterAbilityEffectObject != null)
		{
			//002999031416 味方側でカウンターアビリティ持ちの場合に「とどまる」や「全員で反撃」を選択しても反撃マークが頭上から消えない。
			if (StageDataManager.Instance.CheckAbilityCounterWithFixedDisplay(chrStatus))
			{
				if (G_CounterAbilityEffectObject.activeSelf == false)
				{
					G_CounterAbilityEffectObject.SetActive(true);
				}
			}
			else
			{
				if (G_CounterAbilityEffectObject.activeSelf)
				{
					StartCoroutine(ClrCounterAbilityEffect());
				}
			}
		}
	}

	public IEnumerator ClrCounterAbilityEffect()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Playback and the one-second wait happen only if the check has turned true again by now.
		// Otherwise the object is destroyed straight away.
		if (G_CounterAbilityEffectObject != null && G_CounterAbilityEffectObject.activeSelf)
		{
			//002999031416
			if (StageDataManager.Instance.CheckAbilityCounterWithFixedDisplay(chrStatus))
			{
				G_CounterAbilityEffectScript.AnimationPlayBack();
				//再生完了するまで待つ。
				yield return this.WaitForFixedSeconds(1f);
			}

			ClearCounterAbilityObject();
		}
	}


	//---カウンターアビリティ［反撃の構え］　［とどまる］で選択する処理のON表示OFF処理
	//002999031416 味方側でカウンターアビリティ持ちの場合に「とどまる」や「全員で反撃」を選択しても反撃マークが頭上から消えない。
	public void DispCounterAbilityEffect(bool _b)
	{
		if (G_CounterAbilityEffectObject != null && G_CounterAbilityEffectObject.activeSelf && G_CounterAbilityEffectScript != null)
		{
			G_CounterAbilityEffectScript.DispOnOffEffect(_b);
		}
	}

	//---003533017140 カウンターアビリティ［反撃の構え］　［待機する］で選択する処理のオブジェクト自体のクリア
	//002999031416 味方側でカウンターアビリティ持ちの場合に「とどまる」や「全員で反撃」を選択しても反撃マークが頭上から消えない。
	public void ClearCounterAbilityObject()
	{
		if (G_CounterAbilityEffectObject != null)
		{
			Destroy(G_CounterAbilityEffectObject);
			G_CounterAbilityEffectObject = null;
		}
	}

	public void StartBossKoAnime()
    {
        NextSpFireOnOff();
        // A DOWN KO type uses _SetBossDeadDown and any other type uses _SetBossDeadBrow. Either
        // way, the state becomes CONF_BOSSKOWAIT afterwards.
        if (SeqBattle.Instance.G_BossKoType == NIKU_ENUMS.BOSS_KO_TYPE.DOWN)
        {
            //DOWNさせてアニメ。
            _SetBossDeadDown();
        }
        else
        {
            _SetBossDeadBrow();
        }
        SetConf(CONF_STS.CONF_BOSSKOWAIT);
    }

    private void _SetBossDeadDown()
    {
        SetOffsetRotZ(0f, false);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.DMAGE);
        SeqBattle.SetBallGuageOFF(G_ObjIndex);
        ChgChrIdleOFF();
        // Start and end are both set to the current local x and y, giving a move of zero length.
        G_MoveST = new UnityEngine.Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
        G_MoveED = new UnityEngine.Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);

		G_DmgAnimeTween.enabled = false;

        //死亡演出フラグ	//003164492061 特定のブキで暗転回避
        G_DeadEffectFlg = true;
        
        //003348051415 ブキのワザ・ブキのランの発生中更新要求の下対策時の流用
		CallDeadClearEffect();
        
        // The bound coroutine starts last, after the dead-effect flag is set and
        // CallDeadClearEffect has run.
        StartCoroutine(_BossKoAnimeBound());
    }
}
