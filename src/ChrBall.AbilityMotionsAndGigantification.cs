/*
 * Plays the ability effects and motion sequences for one battle character, and grows or shrinks it
 * for gigantification. The Init coroutines each build one effect object once, park it inactive
 * under the character's transform, and cache it with its script in the G_ fields. The matching
 * _awake methods clear those fields so the next Init builds the object again. The motion
 * coroutines share one pattern: stop idling, play effects, read the attacker from RingStatus's
 * ChrList at G_PhaseID, and move this ball relative to it. They then wait for the move to finish,
 * restore idling and the damage animation, and end by removing their temporary effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// かららんとしたキャラ単体を扱うクラス
/// 外からのアクセスは基本的にはメソッドのみにしていただきたい
/// 可能な限り生成時にすべての必要な要素が入るように
/// チャレンジとかも含めて、同じ機能は別々に持たないようにできる限りする
/// </summary>
public partial class ChrBall : UIPartsBase {

    /// <summary>
    /// Status bit for SeqBattle.SetCharaStatus and ClrCharaStatus. The NeckPumpUp and Yakouchuu
    /// motions set it before their zoomed sequence and clear it on their last line, so the clear
    /// runs only if the coroutine reaches its end.
    /// </summary>
    private const ulong CHARA_STATUS_NO_WAITING = 0x8000000ul;
    /// <summary>
    /// Flag in chrStatus that is set at the end of StartGigantification and cleared at the end of
    /// EndGigantification.
    /// </summary>
    private const ulong STATUS_FLAG_GIGANTIFICATION = 0x40000000000ul;

    /// <summary>
    /// InitAbilityInitialAttackBuffEffects builds only when the object field is null, so clearing
    /// both fields here makes the next call create a fresh effect.
    /// </summary>
    void _awakeAbilityInitialAtackBuffEffects()
    {
        G_InitialAttackBuffEffectObj = null;
        G_InitialAttackBuffEffectScript = null;
    }
    /// <summary>
    /// Builds the effect once from the prefab at "Ability_{type}/{type}"; for example, a type named
    /// Foo loads "Ability_Foo/Foo". If the object already exists, the coroutine returns at once. A
    /// missing prefab ends it with both fields still null.
    /// </summary>
    public IEnumerator InitAbilityInitialAttackBuffEffects(Niku.Models.Data.AbilityData.Type _ability_type, ChrStatus user)
    {
        if (G_InitialAttackBuffEffectObj == null)
        {
            var _name = _ability_type.ToString();
            string path = string.Format("Ability_{0}/{0}", _name);
            GameObject prefab = Resources.Load(path) as GameObject;
            if (prefab == null)
            {
                yield break;
            }
            // The assignment sits inside the loop condition, so instantiation is retried each
            // fixed update until it yields a GameObject.
            while ((G_InitialAttackBuffEffectObj = Instantiate(prefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
            // The layer is copied from G_TransChrBase so the effect renders with the character it
            // is parented to.
            NGUITools.SetLayer(G_InitialAttackBuffEffectObj, G_TransChrBase.gameObject.layer);
            G_InitialAttackBuffEffectObj.transform.parent = G_TransChrBase;
            G_InitialAttackBuffEffectObj.transform.Identify();
            G_InitialAttackBuffEffectObj.name = _name;
            // The prefab's root must carry an AbilityMultiFlagPool. The loop below waits on this
            // single lookup and does not repeat it.
            G_InitialAttackBuffEffectScript = G_InitialAttackBuffEffectObj.GetComponent<AbilityMultiFlagPool>();
            while (G_InitialAttackBuffEffectScript == null)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
            // Setup receives the passed user before the object is hidden, so the pool is ready
            // whenever the ability later activates it.
            G_InitialAttackBuffEffectScript.Setup(user);
            G_InitialAttackBuffEffectObj.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the counter effect cache so InitCounterAbilityEffects will build it again.
    /// </summary>
    void _awakeAbilityCounterEffects()
    {
        G_CounterAbilityEffectObject = null;
        G_CounterAbilityEffectScript = null;
    }
    /// <summary>
    /// Waits one fixed update first, then follows the same load, instantiate, parent and hide steps
    /// as the initial attack buff. Here the script is an ArmorEffectBase, and its UserStatus is
    /// this ball's own chrStatus.
    /// </summary>
    public IEnumerator InitCounterAbilityEffects(Niku.Models.Data.AbilityData.Type _ability_type)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        if (G_CounterAbilityEffectObject == null)
        {
            var _name = _ability_type.ToString();
            string path = string.Format("Ability_{0}/{0}", _name);
            GameObject prefab = Resources.Load(path) as GameObject;
            if (prefab == null)
            {
                yield break;
            }
            while ((G_CounterAbilityEffectObject = Instantiate(prefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
            NGUITools.SetLayer(G_CounterAbilityEffectObject, G_TransChrBase.gameObject.layer);
            G_CounterAbilityEffectObject.transform.parent = G_TransChrBase;
            G_CounterAbilityEffectObject.transform.Identify();
            G_CounterAbilityEffectObject.name = _name;
            G_CounterAbilityEffectScript = G_CounterAbilityEffectObject.GetComponent<ArmorEffectBase>();
            while (G_CounterAbilityEffectScript == null)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
            G_CounterAbilityEffectScript.UserStatus = chrStatus;
            G_CounterAbilityEffectObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only JellyBody and SunaJigoku get a stop effect; any other type leaves before anything is
    /// touched, so LOCKONARROW is never used. The source object comes from ModelManager's battle
    /// objects rather than Resources, and it is parented under G_TransChara.
    /// </summary>
    public IEnumerator InitAbilityStopEffects(Niku.Models.Data.AbilityData.Type _ability_type)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var objId = ModelManager.BATTLEOBJID.LOCKONARROW;
        if (_ability_type == Niku.Models.Data.AbilityData.Type.JellyBody)
        {
            objId = ModelManager.BATTLEOBJID.JELLYBODY;
        }
        else if (_ability_type == Niku.Models.Data.AbilityData.Type.SunaJigoku)
        {
            objId = ModelManager.BATTLEOBJID.SANDHELL;
        }
        else
        {
            yield break;
        }
        if (G_StopAbilityEffectObj == null)
        {
            // The script is cleared together with the missing object, so a script cached from an
            // earlier object is not left paired with the new one.
            G_StopAbilityEffectScript = null;
            var _obj = ModelManager.Instance.GetBattleGameObje(objId);
            while ((G_StopAbilityEffectObj = Instantiate(_obj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
            G_StopAbilityEffectObj.transform.parent = G_TransChara;
            G_StopAbilityEffectObj.transform.Identify();
            NGUITools.SetLayer(G_StopAbilityEffectObj, G_TransChara.gameObject.layer);
            G_StopAbilityEffectScript = G_StopAbilityEffectObj.GetComponent<ArmorEffectBase>();
            // The object is hidden before waiting on its script, so it never shows even while the
            // loop below waits.
            G_StopAbilityEffectObj.SetActive(false);
            while (G_StopAbilityEffectScript == null)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }
    }

    #region EveryActions

    /// <summary>
    /// Plays the NekoJarashi escape: the effect runs forward and back, then the character jumps
    /// away from the attacker and returns to idle once landed.
    /// </summary>
    public IEnumerator AbilityNekoJarashiMotion()
    {
        // The effect is built here but stays hidden until SetActive(true) after the first two
        // waits.
        var effect = new SeqBattle.SpSkillEffect<NekoJarashi>(G_TransChrBase.gameObject, SeqBattle.SpSkillEffectPrefabType.Common, "NekoJarashi");

        yield return this.WaitForFixedSeconds(0.3f);
        ChgChrIdleOFF();
        yield return this.WaitForFixedSeconds(0.5f);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_159, 1.0f);
        effect.SetActive(true);
        yield return StartCoroutine(effect.script.Forward());
        yield return this.WaitForFixedSeconds(0.4f);
        SeqBattle.ShowStatusChangeText(NIKU_ENUMS.CHRBUFFTYPE.SPECIALESCAPETEXT);
        yield return this.WaitForFixedSeconds(DH_SCA_1STDOWN);
        yield return StartCoroutine(effect.script.Reverse());
        yield return this.WaitForFixedSeconds(AURA_BASE_TIME);

        effect.SetActive(false);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1.0f);
        // The attacker is the character whose turn it is, found at G_PhaseID in ChrList.
        var atkStatus = RingStatus.Instance.ChrList[RingStatus.Instance.G_PhaseID];
        // The direction points from the attacker to this character. For example, attacker (0,0)
        // and self (100,0) give (1,0), so the target becomes (170,0).
        var offsetDir = (chrStatus.nowpos - atkStatus.nowpos).normalized;
        var targetPos = chrStatus.nowpos + offsetDir * 70.0f;
        if (!NikuMath.IsInRing(targetPos, chrStatus.sizeH))
        {
            // When the 70-unit point falls outside the ring for this character's sizeH, the target
            // flips to the opposite side, COMBO_SHOUT_HEIGHT units back toward the attacker.
            targetPos = chrStatus.nowpos - offsetDir * COMBO_SHOUT_HEIGHT;
        }

        SetCommonJumpTurnTo(targetPos, 450.0f, 2f, SPREAD_BULLET_ANGLE, 3);
        // WaitForConfReady holds the coroutine until the jump started above has finished, so the
        // effect is only destroyed after landing.
        yield return StartCoroutine(WaitForConfReady());

        yield return this.WaitForFixedSeconds(0.5f);

        effect.Destroy();
        ChgChrIdleON();
    }

    /// <summary>
    /// Plays DutyOfJustice: a balloon effect and a camera shift, then this character dashes onto
    /// protectedTarget's position and shoves that target further along the same line.
    /// </summary>
    public IEnumerator AbilityDutyOfJusticeMotion(ChrStatus protectedTarget)
    {
        // The balloon goes under the "R4250" layer when it exists, otherwise under the particle
        // root, so parentObj is never null below.
        var parentTrans = SeqBattle.Instance.transform.FindChild("LayerMove/LayerTOP/R4250");
        var parentObj = parentTrans != null ? parentTrans.gameObject : null;
        if (parentObj == null) {
            parentObj = ParticleEffect.Instance.gameObject; // 見つからなければパーティクルの下に置く
        }
        var balloonEff = new SeqBattle.SpSkillEffect<DutyOfJusticeAnimation>(parentObj, SeqBattle.SpSkillEffectPrefabType.Common, "DutyOfJustice");
        // The balloon is placed at the character's ring position in the parent's local space.
        balloonEff.localPosition = chrStatus.nowpos;
        var afterImage = new SeqBattle.SpSkillEffect<CommonAfterImage>(BulletManager.Instance.gameObject, SeqBattle.SpSkillEffectPrefabType.Common, "AfterImage");
        afterImage.script.Initialize(chrStatus, 0.04f, 0.2f, 0.8f);
        afterImage.script.AfterImageColor = Color.blue;
        afterImage.script.RenderQueue = 3800;
        RingCamera.ZoomINCHR(chrStatus.chrid, chrStatus.chrid, 0.3f);

        yield return this.WaitForFixedSeconds(0.2f);

        ChgChrIdleOFF();
        balloonEff.SetActive(true);

        yield return balloonEff.script.Play();

        RingCamera.ShiftInToChr(protectedTarget.chrid, chrStatus.chrid, 0.3f);

        yield return this.WaitForFixedSeconds(0.2f);

        balloonEff.SetActive(false);

        afterImage.SetActive(true);
        afterImage.script.Play();

        // 自分の移動演出
        var startPos = chrStatus.nowpos;
        var endPos = protectedTarget.nowpos;
        // 自分の移動完了時に相手を追い出す基準点として相手の押し出し始点から押し出し先を決めておく
        var pushDir = (Vector2)(endPos - startPos);
        pushDir = pushDir.normalized;
        var pStartPos = protectedTarget.nowpos;
        // The push distance is 1.5 times the summed half sizes; sizes 20 and 30 give a 75-unit
        // shove from the target's current spot.
        var pEndPos = pStartPos + (Vector3)pushDir * ((chrStatus.sizeH + protectedTarget.sizeH) * 1.5f);
        // 押し出し先の位置をリングの境界でクランプ
        pEndPos = NikuMath.ClampPositionAroundRing(pEndPos, pushDir, pStartPos, -protectedTarget.sizeH);

        // Declared outside the lambda so the inner fade started inside the move callback can be
        // yielded on later.
        Coroutine protectedCo = null;
        {
            var pushed = false;
            // Moves this character from startPos to endPos over 0.3 s with QuadOut, writing both
            // the status position and the display position on each step.
            var co = StartCoroutine(
                NORVIRIX.Fade.FloatFade((t) =>
                {
                    var quadOut = NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.QuadOut);
                    chrStatus.nowpos = quadOut;
                    SetPos(quadOut);

                    // 対象を追い抜いたら追い出し処理開始
                    if (!pushed)
                    {
                        // The shove starts once this character comes within the target's sizeH of
                        // the target's original position. The pushed flag keeps it from starting
                        // twice.
                        if (Vector2.Distance(quadOut, endPos) <= protectedTarget.sizeH)
                        {
                            protectedCo = StartCoroutine(NORVIRIX.Fade.FloatFade((_t2) =>
                            {
                                var pushBack = NikuEase.Lerp(pStartPos, pEndPos, _t2, NikuEase.EASING.QuadOut);
                                protectedTarget.nowpos = pushBack;
                                protectedTarget.chrBall.SetPos(pushBack);
                            }, 0.1f, false));

                            pushed = true;
                        }
                    }
                }, 0.3f, false));

            // Waiting for pushed guarantees protectedCo is assigned before it is yielded. Yielding
            // a still-null coroutine would wait only one frame.
            yield return this.WaitUntilFixedUpdate(() => pushed);

            yield return co;
            yield return protectedCo;

            yield return this.WaitForFixedSeconds(0.2f);

            // Stop(false) is called 0.2 s after both moves end, and the after-image object is
            // destroyed another 0.3 s later.
            afterImage.script.Stop(false);

            yield return this.WaitForFixedSeconds(0.3f);
        }
        balloonEff.Destroy();
        afterImage.Destroy();

        ChgChrIdleON();
    }

    /// <summary>
    /// Plays SnakeBody: the character stretches upward and vanishes, reappears just past the
    /// attacker, and then shrinks back.
    /// </summary>
    public IEnumerator AbilitySnakeBodyMotion()
    {
        yield return this.WaitForFixedSeconds(0.3f);

        // 攻撃カットイン用のポーズを取らせ、ライフアニメを非表示にする
        this.chrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        // The damage animation stays hidden until the final line, where ShowDamageAnime restores
        // it.
        this.chrLife.HideDamageAnime();
        ChgChrIdleOFF();

        yield return this.WaitForFixedSeconds(0.3f);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_159, 1.0f);
        SeqBattle.ShowStatusChangeText(NIKU_ENUMS.CHRBUFFTYPE.SPECIALESCAPETEXT);
        yield return this.WaitForFixedSeconds(0.5f);

        // 上方向に移動&&スケールを小さく
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1.0f);
        var offset = Vector3.up * chrStatus.sizeH * 20.0f;
        // The shadow fade runs alongside the 0.4 s body stretch and is not waited on.
        StartCoroutine(ShadowScaleOut(0.3f, 0, 0, 0, NORVIRIX.Easing.Linear));
        yield return NORVIRIX.Fade.FloatFade(t =>
        {
            // The body goes from 1 to 20 in height and from 1 to 0 in width, while the offset
            // rises to sizeH * 20, so it reads as shooting upward.
            var easeT = NikuEase.Lerp(1f, 20.0f, t, NikuEase.EASING.CubicIn);
            var scaleX = NikuEase.Lerp(1f, 0f, t, NikuEase.EASING.CubicIn);
            SetBodyScale(new Vector2(scaleX, easeT));

            var pos = NikuEase.Lerp(Vector3.zero, offset, t, NikuEase.EASING.CubicIn);
            SetOffsetPos(pos);
        }, 0.4f, false);

        yield return this.WaitForFixedSeconds(0.5f);

        // 移動位置を設定
        var atkStatus = RingStatus.Instance.ChrList[RingStatus.Instance.G_PhaseID];
        var offsetDir = (atkStatus.nowpos - chrStatus.nowpos).normalized; // 自分から見た攻撃者の方向
        // The point lies beyond the attacker, away from this character. For example, self (0,0),
        // attacker (100,0) and sizes 10 and 20 give (130,0), which is then bounced back inside the
        // ring.
        var targetPos = atkStatus.nowpos + offsetDir * (atkStatus.sizeH + chrStatus.sizeH); // 攻撃者からスペシャル発動者の幅を足して、そのベクトル上の座標を得る
        targetPos = NikuMath.BouncePositionToRing(targetPos);
        // Position is set instantly while the body is invisible, before the stretch is reversed
        // from the new spot.
        chrStatus.nowpos = targetPos;
        SetPos(targetPos);
        
        // スケールを戻す
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1.0f);
        StartCoroutine(ShadowScaleIn(0.3f, 0, 0, 0, NORVIRIX.Easing.Linear));
        yield return NORVIRIX.Fade.FloatFade(t =>
        {
            var easeT = NikuEase.Lerp(20.0f, 1f, t, NikuEase.EASING.CubicOut);
            var scaleX = NikuEase.Lerp(0f, 1f, t, NikuEase.EASING.CubicOut);
            SetBodyScale(new Vector2(scaleX, easeT));
            
            var pos = NikuEase.Lerp(offset, Vector3.zero, t, NikuEase.EASING.CubicOut);
            SetOffsetPos(pos);
        }, 0.4f, false);
        yield return this.WaitForFixedSeconds(0.5f);

        ChgChrIdleON();
        chrLife.ShowDamageAnime();
    }

    /// <summary>
    /// Plays NeckPumpUp: an effect sprite is layered under the body, the camera zooms in while the
    /// effect pops in, then the character jumps to the far side of the attacker.
    /// </summary>
    public IEnumerator AbilityNeckPumpUpMotion()
    {
        // ブレーカーのモーションを止めて、代わりに専用のエフェクトを出すので生成
        var effect = new ComboSkillEffect<GameObject>(G_TransChrBase.gameObject, this, ComboSkillEffectPrefabType.Ability, "NeckPumpUp");
        var afterImage = new SeqBattle.SpSkillEffect<CommonAfterImage>(BulletManager.Instance.gameObject, SeqBattle.SpSkillEffectPrefabType.Common, "AfterImage");
        afterImage.script.Initialize(chrStatus, 0.04f, 0.2f, 0.8f);
        afterImage.script.AfterImageColor = Color.blue;
        afterImage.script.RenderQueue = 3800;
        var effSprite = effect.obj.GetComponentInChildren<UISprite>();
        // The effect sprite takes the second body sprite's depth, and that sprite moves up one so
        // it draws over the effect. The saved depth is written back near the end.
        var savedDepth = G_SprList[1].depth;
        effSprite.depth = savedDepth;
        G_SprList[1].depth = savedDepth + 1;
        // 攻撃カットイン用のポーズを取らせ、ライフアニメを非表示にする
        this.StopDamagedAnim();

        yield return this.WaitForFixedSeconds(0.5f);

        this.chrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        this.chrLife.HideDamageAnime();
        ChgChrIdleOFF();

        yield return this.WaitForFixedSeconds(0.3f);


        effect.localScale = Vector3.zero;
        effect.SetActive(true);

        // The status bit is set before the zoom and cleared on the coroutine's last line.
        SeqBattle.SetCharaStatus(chrStatus.chrid, CHARA_STATUS_NO_WAITING);
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The zoom target scales inversely with chrScale; a chrScale of 2 gives 2f / 2 = 1.
        yield return RingCamera.Instance.zoomInChrCoroutine(chrStatus.chrid, chrStatus.chrid, 0.25f, 2f / chrStatus.chrScale);

        yield return this.WaitForFixedSeconds(0.3f);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_159, 1.0f);
        SeqBattle.ShowStatusChangeText(NIKU_ENUMS.CHRBUFFTYPE.SPECIALESCAPETEXT);

        yield return NORVIRIX.Fade.FloatFade(t =>
        {
            var e = NikuEase.Lerp(Vector3.zero, Vector3.one, t, NikuEase.EASING.BackOut);
            effect.localScale = e;
        }, 0.3f, false);

        yield return this.WaitForFixedSeconds(0.5f);

        yield return RingCamera.Instance.zoomOutCoroutine(0.3f);

        yield return this.WaitForFixedSeconds(0.3f);

        // ここまできたら飛ぶ方向が決まっているので
        var atkStatus = RingStatus.Instance.ChrList[RingStatus.Instance.G_PhaseID];
        // The direction is taken from nowpos2, while the target point itself is built from nowpos.
        Vector3 offsetDir = (atkStatus.nowpos2 - chrStatus.nowpos2).normalized; // 自分から見た攻撃者の方向
        var targetPos = atkStatus.nowpos + offsetDir * (atkStatus.sizeH + chrStatus.sizeH); // 攻撃者からスペシャル発動者の幅を足して、そのベクトル上の座標を得る
        targetPos = NikuMath.BouncePositionToRing(targetPos);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1.0f);

        afterImage.SetActive(true);
        afterImage.script.Play();

        // The turn argument is -1 when the attacker is to the right on x and 1 otherwise.
        SetCommonJumpTurnTo(targetPos, (atkStatus.sizeH + chrStatus.sizeH) * 2.0f, 3.0f, 0, atkStatus.nowpos.x > chrStatus.nowpos.x ? -1 : 1);
        yield return StartCoroutine(WaitForConfReady());

        yield return this.WaitForFixedSeconds(0.3f);

        afterImage.script.Stop(false);

        // The effect shrinks back to zero with BackIn before it is hidden and then destroyed.
        yield return NORVIRIX.Fade.FloatFade(t =>
        {
            var e = NikuEase.Lerp(Vector3.one, Vector3.zero, t, NikuEase.EASING.BackIn);
            effect.localScale = e;
        }, 0.2f, false);
        effect.SetActive(false);

        yield return this.WaitForFixedSeconds(0.5f);

        effect.SafeDestroy();
        afterImage.SafeDestroy();
        G_SprList[1].depth = savedDepth;
        ChgChrIdleON();
        chrLife.ShowDamageAnime();
        SeqBattle.ClrCharaStatus(chrStatus.chrid, CHARA_STATUS_NO_WAITING);
    }

    /// <summary>
    /// Plays Yakouchuu: a particle effect runs while zoomed in, and a tinted white flash hides the
    /// particles being cleared. The attacker is then shown damaged, and this character hops one
    /// body width away from it.
    /// </summary>
    public IEnumerator AbilityYakouchuuMotion()
    {
        var effect = new ComboSkillEffect<ParticleSystemAdapter>(G_TransChrBase.gameObject, this, ComboSkillEffectPrefabType.Ability, "Yakouchuu");
        var whiteOut = new ComboSkillEffect<ColorObject>(ParticleEffect.Instance.gameObject, this, ComboSkillEffectPrefabType.Common, "WhiteOut");
        // Only the tint is set here; alpha is set to zero right before the flash is shown.
        whiteOut.script.color = new Color(0.85f, 0.94f, 1.0f);
                
        yield return RingCamera.Instance.zoomInChrCoroutine(chrStatus.chrid, chrStatus.chrid, 0.3f);
        this.StopDamagedAnim();

        yield return this.WaitForFixedSeconds(0.3f);

        this.chrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        this.chrLife.HideDamageAnime();
        ChgChrIdleOFF();

        yield return this.WaitForFixedSeconds(0.3f);

        effect.SetActive(true);

        SeqBattle.SetCharaStatus(chrStatus.chrid, CHARA_STATUS_NO_WAITING);
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Waits 7.0 - 1.5 = 5.5 s after the particles start before the flash.
        yield return this.WaitForFixedSeconds(7.0f - 1.5f); // 点光源が極端にズレてるのでアニメの冒頭が映らないようにちょっと待つ

        whiteOut.script.alpha = 0;
        whiteOut.SetActive(true);
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_123, 1.0f);

        whiteOut.script.ChangeAlpha(1f, 0.2f, null, Holoville.HOTween.EaseType.Linear);
        yield return this.WaitForFixedSeconds(0.4f);

        // Particles are stopped and cleared while the flash is fully opaque, and only then does
        // the flash fade back out.
        effect.script.ForEach(_ps => _ps.StopAndClear());

        whiteOut.script.ChangeAlpha(0, 0.2f, null, Holoville.HOTween.EaseType.Linear);
        yield return this.WaitForFixedSeconds(0.2f);

        var atkStatus = RingStatus.Instance.ChrList[RingStatus.Instance.G_PhaseID];
        SeqBattle.ShowStatusChangeText(NIKU_ENUMS.CHRBUFFTYPE.SPECIALESCAPETEXT);
        // The attacker is switched to its damage pose before the camera zooms out.
        atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        yield return RingCamera.Instance.zoomOutCoroutine(0.3f);

        yield return this.WaitForFixedSeconds(0.2f);

        // The direction points from the attacker to this character, so the hop moves away from the
        // attacker by sizeH. The turn sign is the mirror of NeckPumpUp's.
        Vector3 offsetDir = (chrStatus.nowpos2 - atkStatus.nowpos2).normalized; // 攻撃者から見た自分の方向
        var targetPos = chrStatus.nowpos + offsetDir * chrStatus.sizeH; // 自分の位置から自分の幅だけ離れた座標を得る
        targetPos = NikuMath.BouncePositionToRing(targetPos);
        SetCommonJumpTurnTo(targetPos, chrStatus.sizeH * 2f, 3.5f, 0, atkStatus.nowpos.x < chrStatus.nowpos.x ? -1 : 1);
        yield return StartCoroutine(WaitForConfReady());

        yield return this.WaitForFixedSeconds(0.3f);

        effect.SafeDestroy();
        ChgChrIdleON();
        chrLife.ShowDamageAnime();
        SeqBattle.ClrCharaStatus(chrStatus.chrid, CHARA_STATUS_NO_WAITING);
    }

    #endregion EveryActions

    #region Gigantification
    // StartとEndってのはスキルコンボの文脈での意味の無い記載であり、単に巨化と縮小を行う
    public IEnumerator StartGigantification()
    {
        // Grows the body in three 0.25 s QuadOut steps, each with a sound and a 0.15 s pause,
        // ending at an absolute scale of 2 whatever the start scale was. Shadow, idling and cursor
        // are off during the tween. Only after it ends is the flag set and the attack coefficient
        // applied, and then the display and life gauge are rebuilt for the new size.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        GigantificationCharaEffectsOnOff(false);
        _SetCursorOFF();

        Vector2 startScale = GetBodyScale();
        var endScaleValue = 2.0f;
        Vector2 endScale = Vector2.one * endScaleValue; // 2倍
        // The middle steps are 2 multiplied by AURA_BASE_TIME and then by DH_SCA_1STDOWN, so these
        // constants shape the bounce before the final size.
        Vector2 secondScale = Vector2.one * endScaleValue * AURA_BASE_TIME; // 2倍の中間の凹んでる感じ
        Vector2 thirdScale = Vector2.one * endScaleValue * DH_SCA_1STDOWN; // 2倍の大体四捨五入して1に近い値の状態

        var se = SeId.SE_26;
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(se, 1.0f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var l = NikuEase.Lerp(startScale, secondScale, _t, NikuEase.EASING.QuadOut);
            SetBodyScale(l);
        }, 0.25f, false));

        yield return this.WaitForFixedSeconds(0.15f);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(se, 1.0f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var l = NikuEase.Lerp(secondScale, thirdScale, _t, NikuEase.EASING.QuadOut);
            SetBodyScale(l);
        }, 0.25f, false));

        yield return this.WaitForFixedSeconds(0.15f);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(se, 1.0f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var l = NikuEase.Lerp(thirdScale, endScale, _t, NikuEase.EASING.QuadOut);
            SetBodyScale(l);
        }, 0.25f, false));
        
        chrStatus.setStatusFlag(STATUS_FLAG_GIGANTIFICATION);
        var gigantAttackUpRare = chrStatus.HasGigantificationPowerUpRate();
        // The giant attack coefficient comes from chrStatus itself, and EndGigantification resets
        // it to 1.0.
        chrStatus.SetBuffPowerGiantCoef(gigantAttackUpRare);
        _UpdateChrDisp();

        // The refresh from _UpdateChrDisp gets to end of frame before SeqBattle updates the
        // display and the ball stack.
        yield return YieldInstructionCache.WaitForEndOfFrame;

        SeqBattle.Instance.charaDispUpdate();
        SeqBattle.Instance.ChkBallStack(false);

        // The gauge is rebuilt from RingCashManager's size for this ball after the display update,
        // so it matches the enlarged body.
        var size = RingCashManager.GetCharaSize(G_ObjIndex);
        chrLife.PlayerGuageSetUp(size);
        GigantificationCharaEffectsOnOff(true);
        _SetCursorON(SeqBattle.Instance.K_IsMultiplayerMode, SeqBattle.Instance.K_IsMyTurn);
        yield return StartCoroutine(PowerUpEffectOn(IcnStsType.GIANT_ATK_UP, size, false, false));

        yield return YieldInstructionCache.WaitForEndOfFrame;
    }
    /// <summary>
    /// Shadow and idling are switched together; both motions turn them off during the scale tween
    /// and back on afterward.
    /// </summary>
    void GigantificationCharaEffectsOnOff(bool _b)
    {
        DispShadow(_b);
        ControlCharacterIdling(_b);
    }

    /// <summary>
    /// Shrinks back in three steps to RingCashManager's default size for this ball. The steps
    /// overshoot to 1.35 and then 1.2 times that size, so a default of 1 goes through 1.35, 1.2 and
    /// 1. It then clears the flag, resets the coefficient to 1.0, and removes the giant attack icon
    /// before the display and gauge are rebuilt.
    /// </summary>
    public IEnumerator EndGigantification()
    {
        yield return this.WaitForFixedSeconds(0.2f);

        GigantificationCharaEffectsOnOff(false);
        Vector2 startScale = GetBodyScale();
        var endScaleValue = RingCashManager.GetCharaDefaultSize(G_ObjIndex);
        Vector2 endScale = Vector2.one * endScaleValue; // 元の大きさ
        Vector2 secondScale = Vector2.one * endScaleValue * 1.35f;
        Vector2 thirdScale = Vector2.one * endScaleValue * 1.2f;

        var se = SeId.SE_103;
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(se, 1.0f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var l = NikuEase.Lerp(startScale, secondScale, _t, NikuEase.EASING.QuadOut);
            SetBodyScale(l);
        }, 0.25f, false));
        yield return this.WaitForFixedSeconds(0.15f);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(se, 1.0f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var l = NikuEase.Lerp(secondScale, thirdScale, _t, NikuEase.EASING.QuadOut);
            SetBodyScale(l);
        }, 0.25f, false));
        
        yield return this.WaitForFixedSeconds(0.15f);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(se, 1.0f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var l = NikuEase.Lerp(thirdScale, endScale, _t, NikuEase.EASING.QuadOut);
            SetBodyScale(l);
        }, 0.25f, false));
        
        chrStatus.clrStatusFlag(STATUS_FLAG_GIGANTIFICATION);
        chrStatus.SetBuffPowerGiantCoef(1.0f);
        PowerUpEffectOff(IcnStsType.GIANT_ATK_UP);
        // Clearing the status icon effect is started and not waited on, so the rest of the shrink
        // steps run alongside it.
        StartCoroutine(ClrStatusIconEffect());
        
        _UpdateChrDisp();

        yield return YieldInstructionCache.WaitForEndOfFrame;

        SeqBattle.Instance.charaDispUpdate();
        SeqBattle.Instance.ChkBallStack(false);
        var size = RingCashManager.GetCharaSize(G_ObjIndex);
        chrLife.PlayerGuageSetUp(size);

        // Status icon positions are restarted after the gauge is rebuilt at the restored size.
        ReStartDefaultStatusIconPos();
        GigantificationCharaEffectsOnOff(true);

        yield return YieldInstructionCache.WaitForEndOfFrame;
    }

    #endregion Gigantification
}
