/*
 * Runs the staged field animations for several combo attacks: moving in front of a target and
 * holding it while a grasp animation plays, a spread of smoke bullets, a leap that lands as a
 * barbell, a head that roams the field, and a growing tornado. Each public SetCombo_ method builds
 * a per-run info object, starts a coroutine chain and clears CONF_GENERALCOMBOWAIT; every chain
 * opens with a yield, so that flag is cleared before any combo step runs. A chain runs its steps
 * in order with yield return StartCoroutine and shares state between them only through its info
 * object, moving the character with FloatFade lerps in fixed-update time. When an effect cannot be
 * prepared, the chain waits 1.2 seconds and then runs the same end routine as a finished combo,
 * which destroys whatever effects were created and undoes the flags the combo set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// フィールドに表示されるキャラクター表示用基底クラス
/// </summary>
public partial class ChrBall : UIPartsBase {

    // --------------------------------------
    // サイクロンプロトンストーム改
    // --------------------------------------
    #region ZeroTragedy2

    private IEnumerator _ZeroTragedy2_ForceEndCombo(ZeroTragedy2Info _execInfo)
    {
        // The 1.2-second pause is the same delay the other combos' failure paths use before their
        // end routine.
        yield return this.WaitForFixedSeconds(1.2f);
        _ZeroTragedy2_EndCombo(_execInfo);
    }

    /// <summary>
    /// サイクロンプロトンストームの終了
    /// </summary>
    private void _ZeroTragedy2_EndCombo(ZeroTragedy2Info _execInfo)
    {
        // Each object is null-checked, so this end routine also works when only some of the
        // objects were created.
        if (_execInfo.HandshakeObject != null)
        {
            _execInfo.HandshakeObject.SafeDestroy();
        }
        if (_execInfo.HumanObject != null)
        {
            _execInfo.HumanObject.SafeDestroy();
        }
        if (_execInfo.Energy != null)
        {
            _execInfo.Energy.SafeDestroy();
        }
        // These resets (WAIT pose, facing -90, speed 0, combo use cleared, idle) and the flag
        // clears below are the same sequence that ends TurbineStorm2.
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
        SeqBattle.ClrComboUse(G_ObjIndex);// コンボ解除
        ChgChrIdleON();// 待機にもどす
        // Both flags are cleared no matter which step the combo reached.
        _execInfo.myStatus.clrStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        _execInfo.myStatus.clrStatusFlag(ChrStatus.CHR_USESTS_HIGHPRI);
        SetConf(ChrBall.CONF_STS.CONF_READY, false);
    }

    /// <summary>
    /// サイクロンプロトンストームの用意 (相手正面に移動)
    /// </summary>
    private IEnumerator _ZeroTragedy2_Ready(ZeroTragedy2Info _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The start point is read after the fixed-update wait, while the goal TargetPos +
        // standOffset is re-read on every step of the 0.3-second move.
        Vector3 myStartPos = _execInfo.myStatus.nowpos;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _execInfo.myStatus.setNowPos(NikuEase.Lerp(myStartPos, _execInfo.TargetPos + _execInfo.standOffset, _t));
        }, 0.3f));
    }

    /// <summary>
    /// サイクロンプロトンストームの攻撃
    /// </summary>
    private IEnumerator _ZeroTragedy2_Attack(ZeroTragedy2Info _execInfo)
    {
        // アニメーションのタイミング調整フレーム
        yield return this.WaitForFixedSeconds(0.1f);

        // Energy, HandshakeObject and HumanObject are used here without null checks, so all three
        // must exist before this step runs.
        _execInfo.Energy.SetActive(true);
        _execInfo.HandshakeObject.SetActive(true);
        _execInfo.HumanObject.SetActive(true);
        SeqBattle.SetCharaPat(_execInfo.targetStatus.chrid, NIKU_ENUMS.DISPPAT.DMAGE);

        _execInfo.HandshakeObject.script.StartGraspAnime();
        _execInfo.HandshakeObject.localPosition =
            NikuMath.GetMedPoint(_execInfo.myPos, _execInfo.TargetPos);
        _execInfo.Energy.localPosition = _execInfo.targetStatus.nowpos2;
        // On each fixed step until the grasp animation ends, the attacker is pinned at TargetPos +
        // standOffset, the handshake is kept at the midpoint between attacker and target, and the
        // energy follows the target's nowpos2.
        while (_execInfo.HandshakeObject.script.IsGraspAnime)
        {
            _execInfo.myStatus.setNowPos(_execInfo.TargetPos + _execInfo.standOffset);
            _execInfo.HandshakeObject.localPosition =
                NikuMath.GetMedPoint(_execInfo.myPos, _execInfo.TargetPos);
            _execInfo.Energy.localPosition = _execInfo.targetStatus.nowpos2;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        // The hit is applied once, after the grasp ends; Energy stays active and is removed only
        // by the end routine.
        SeqBattle.Instance._HandshakeHit(_execInfo.myChrId, _execInfo.targetStatus);
        _execInfo.HandshakeObject.SetActive(false);
        _execInfo.HumanObject.SetActive(false);
    }

    /// <summary>
    /// サイクロンプロトンストームの終了 (元の位置に戻る)
    /// </summary>
    private IEnumerator _ZeroTragedy2_Return(ZeroTragedy2Info _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The return goes from wherever the attack left the character to initialPos in 0.15
        // seconds, half the 0.3 seconds of the approach.
        Vector3 startPos = _execInfo.myPos;
        Vector3 endPos = _execInfo.initialPos;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _execInfo.myStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t));
        }, 0.15f));
    }

    #endregion

    #region SmokeDischager

    public void SetCombo_SmokeDischager()
    {
        SmokeDischagerInfo _execInfo = new SmokeDischagerInfo(G_ObjIndex);
        // Idling is switched off before the chain starts; EndCombo_SmokeDischager switches it back
        // on at either exit.
        ControlCharacterIdling(false);
        StartCoroutine(StartCombo_SmokeDischager(_execInfo));
        SetConf(ChrBall.CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    private IEnumerator StartCombo_SmokeDischager(SmokeDischagerInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // createEffectFlg stays false unless setup reaches its success callback.
        bool createEffectFlg = false;
        yield return StartCoroutine(SmokeDischagerCreateEffect(_execInfo, (_t) =>
        {
            createEffectFlg = _t;
        }));

        if (!createEffectFlg)
        {
            // Smoke effects made before a failure are already in SmokeEffectList, so the end
            // routine after the 1.2-second wait still destroys them.
            yield return StartCoroutine(_EndCombo_SmokeDischager(_execInfo));
            yield break;
        }

        yield return StartCoroutine(SmokeDischargerShootBullet(_execInfo));
        EndCombo_SmokeDischager(_execInfo);
    }

    private IEnumerator SmokeDischagerCreateEffect(SmokeDischagerInfo _execInfo, System.Action<bool> _callback)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // One smoke effect is prepared per bullet; the first one that fails ends setup with false,
        // and the rest are not tried.
        for (int i = 0; i < _execInfo.BulletShootNum; i++) {
            var smokeEffect = new ComboSkillEffect<GameObject>
                (ParticleEffect.Instance.gameObject, this, ComboSkillEffectPrefabType.Other, "Smoke");
            if (smokeEffect.isPreparationOk)
            {
                _execInfo.SmokeEffectList.Add(smokeEffect);
            }
            else
            {
                _callback(false);
                yield break;
            }
        }
        if (_execInfo.SmokeEffectList.Count < _execInfo.BulletShootNum)
        {
            _callback(false);
            yield break;
        }

        // Bullets are requested only after all the smoke effects exist; if BulletIdSet then holds
        // fewer than BulletShootNum ids, setup fails.
        yield return StartCoroutine(this.CommonGetComboBullet(_execInfo, _execInfo.BulletShootNum));

        if (_execInfo.BulletIdSet.Count() < _execInfo.BulletShootNum)
        {
            _callback(false);
            yield break;
        }

        // Angles are handed out in BulletIdSet order. They start at 90 when exactly five bullets
        // are shot and at 0 otherwise, and each bullet adds BulletShootAngle; with five bullets
        // and a step of 72, for example, the bullets get 90, 162, 234, 306 and 378.
        float bulletAngle = _execInfo.BulletShootNum != 5 ? 0 : 90f;
        // A single combo prefab is fetched for all bullets; when it is null, the bullets are still
        // placed and rotated, just without it.
        GameObject bulletEffect = this._getComboPrefab(false);
        foreach (var _bulletID in _execInfo.BulletIdSet)
        {
            if (bulletEffect != null)
            {
                BulletManager.SetComboGameObject(_bulletID, bulletEffect);
            }
            // All bullets start stacked at the caster's position, and SmokeDischargerShootBullet
            // fans them out from there.
            BulletManager.SetBulletPos(_bulletID, _execInfo.myPos);
            BulletManager.SetBulletRot(_bulletID, bulletAngle);
            bulletAngle += _execInfo.BulletShootAngle;
        }
        _callback(true);
    }

    /// <summary>
    /// 弾を設定済みの角度へ 210 ずつ、山なりに 0.35 秒で散らし、向きは真下へ回す。散り終わった所で弾の当たりを
    /// 判定し、弾を止めてそこに煙を出す。煙の中の相手 (弾の当たったキャラは除く) にも当てて、煙の 2.5 秒を待つ
    /// </summary>
    private IEnumerator SmokeDischargerShootBullet(SmokeDischagerInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // End points are fixed before the move: each one is originPos plus a vector 210 long at
        // the bullet's current rotation, and an arc offset of height PolaNailAttackRadius is added
        // on top during the flight.
        Vector2 waveOffset = Vector2.up * PolaNailAttackRadius;
        Vector2 originPos = _execInfo.myPos;
        var toPosList = new List<Vector2>();
        var fromRotList = new List<float>();
        var toRotList = new List<float>();
        foreach (var _bulletID in _execInfo.BulletIdSet)
        {
            float bulletRot = BulletManager.GetBulletRot(_bulletID);
            toPosList.Add(originPos + NikuMath.GetAng2Vect(210d, bulletRot));
            fromRotList.Add(bulletRot);
            // The end rotation makes the turn to straight down the shorter one: a bullet at 120
            // turns to 270 (150) rather than -90 (210), and one at 30 turns to -90 (120) rather
            // than 270 (240).
            toRotList.Add(bulletRot > 90f ? 270f : -90f);
            BulletManager.Instance.SetBulletActive(_bulletID);
        }

        // The list order fixes which smoke effect pairs with which bullet.
        List<int> bulletIdList = _execInfo.BulletIdSet.ToList();
        // Each step sets every bullet to its own straight-line lerp plus the same wave offset, so
        // all bullets rise and fall together as they fan out.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            for (int i = 0; i < bulletIdList.Count; i++)
            {
                Vector2 movePos = NikuEase.Lerp(originPos, toPosList[i], _t);
                Vector2 wavePos = NikuEase.LerpWave(Vector2.zero, waveOffset, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f);
                BulletManager.SetBulletPos(bulletIdList[i], movePos + wavePos);
                BulletManager.SetBulletRot(bulletIdList[i], NikuEase.Lerp(fromRotList[i], toRotList[i], _t));
            }
        }, 0.35f));

        // Direct bullet hits are checked once at the landing points, before any smoke appears, and
        // they fill BulletHitIdList for the smoke checks below.
        SmokeDischagerBulletHitCheck(_execInfo);
        // Smoke i goes to bullet i in list order, so SmokeEffectList must be at least as long as
        // bulletIdList.
        for (int smokeIndex = 0; smokeIndex < bulletIdList.Count; smokeIndex++)
        {
            _execInfo.SmokeEffectList[smokeIndex].localPosition = BulletManager.GetBulletPos(bulletIdList[smokeIndex]);
            _execInfo.SmokeEffectList[smokeIndex].SetActive(true);
            BulletManager.StopBullet(bulletIdList[smokeIndex]);
        }
        foreach (var _bulletID in _execInfo.BulletIdSet)
        {
            // One smoke-area check runs per bullet at its stopped position, and the end routine
            // that destroys the smoke runs only after the 2.5-second wait below.
            SeqBattle.Instance.SmokeDischagerSmokeHitCheck(_execInfo.myStatus, BulletManager.GetBulletPos(_bulletID), _execInfo.BulletHitIdList);
        }
        yield return this.WaitForFixedSeconds(2.5f);
    }

    private void SmokeDischagerBulletHitCheck(SmokeDischagerInfo _execInfo)
    {
        // The hit radius is 42 (30 + 12), and every bullet is tested against character indices 0
        // through 19; the indices that hit are appended in bullet order.
        float bulletSize = 30f + 12f;
        foreach (var _bulletID in _execInfo.BulletIdSet)
        {
            for (int i = 0; i < 20; i++)
            {
                // 添付スモークに入ってるキャラに当たり判定付与
                if (SeqBattle.Instance.ComboNowBulletPosTargetHitCheckWithAddStatus(
                    _execInfo.myChrId,
                    i, _bulletID,
                    bulletSize,
                    SeId.SE_34))
                {
                    _execInfo.BulletHitIdList.Add(i);
                }
            }
        }
    }

    private IEnumerator _EndCombo_SmokeDischager(SmokeDischagerInfo _execInfo)
    {
        yield return this.WaitForFixedSeconds(1.2f);
        EndCombo_SmokeDischager(_execInfo);
    }

    /// <summary>
    /// Both exits end here, so every smoke effect created is destroyed before idling resumes and
    /// SetComboEnd runs.
    /// </summary>
    private void EndCombo_SmokeDischager(SmokeDischagerInfo _execInfo)
    {
        foreach (var smokeEffect in _execInfo.SmokeEffectList)
        {
            smokeEffect.SafeDestroy();
        }

        ControlCharacterIdling(true);
        SetComboEnd(_execInfo);
    }

    #endregion

    #region バーベルドロップ改
    /// <summary>
    /// コンボ演出を開始する(バーベルドロップ改)
    /// </summary>
    public void SetCombo_BarbellDrop()
    {
        BarbellDropInfo _execInfo = new BarbellDropInfo(G_ObjIndex);
        // Idling is turned off here with ChgChrIdleOFF, and BarbellDropJumpToNearPost also calls
        // ControlCharacterIdling(false) after its 1.2-second hold.
        ChgChrIdleOFF();
        StartCoroutine(StartCombo_BarbellDrop(_execInfo));
        SetConf(ChrBall.CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    /// <summary>
    /// バーベルドロップ改の演出
    /// </summary>
    private IEnumerator StartCombo_BarbellDrop(BarbellDropInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _execInfo.BarbellEffect = new ComboSkillEffect<GameObject>
            (G_TransChrBase.gameObject, this, ComboSkillEffectPrefabType.Main);
        // BarbellEffect is assigned before this check, so EndCombo_BarbellDrop has an object to
        // destroy even on the failure path.
        if (_execInfo.BarbellEffect.isPreparationOk == false)
        {
            yield return StartCoroutine(_EndCombo_BarbellDrop(_execInfo));
            yield break;
        }
        // Only x and y are scaled, and the effect stays hidden until the transformation step.
        _execInfo.BarbellEffect.localScale = new Vector3(1.2f, 1.2f, 1f);

        /// ポールに向かって飛ぶ
        yield return StartCoroutine(BarbellDropJumpToNearPost(_execInfo));

        /// 相手に飛ぶ
        _execInfo.TargetId = SeqBattle.GetHomingAttackTarget();
        // TargetId is picked after the post jump, just before the steps that fly to the target and
        // land on it.
        yield return StartCoroutine(BarbellDropJumpToTarget(_execInfo));

        /// バーベル変身
        yield return StartCoroutine(BarbellDropTransfomation(_execInfo));

        /// 落下
        yield return StartCoroutine(BarbellDropFallDown(_execInfo));

        /// 戻る
        yield return StartCoroutine(BarbellDropReturnJump(_execInfo));

        EndCombo_BarbellDrop(_execInfo);
    }

    /// <summary>
    /// バーベルドロップ改の最寄りのポールまで飛ぶ演出
    /// </summary>
    private IEnumerator BarbellDropJumpToNearPost(BarbellDropInfo _execInfo)
    {
        yield return this.WaitForFixedSeconds(1.2f);
        // 念の為攻撃硬直も解除しておく
        _execInfo.myBall.ControlCharacterIdling(false);
        // HIGHPRI is set here and cleared only in EndCombo_BarbellDrop; the back fire stays hidden
        // until BarbellDropReturnJump shows it again.
        _execInfo.myStatus.setStatusFlag(ChrStatus.CHR_USESTS_HIGHPRI);
        DispBackFire(false);

        Vector2 nearPostPos = NikuMath.GetNearestPostPos(_execInfo.myPos);
        Vector3 stPos = _execInfo.myPos;
        Vector2 edJumpPos = Vector2.up * 200f;

        // Over 0.3 seconds the position slides to the nearest post, the only setNowPos call here
        // that passes true, while the display offset follows a wave of height 200; a 0.2-second
        // pause follows.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, nearPostPos, _t), true);
            this.SetOffsetPos(NikuEase.LerpWave(Vector2.zero, edJumpPos, _t, NikuEase.EASINGWAVE.QuadOutInWave));
        }, 0.3f));

        yield return this.WaitForFixedSeconds(0.2f);
    }

    /// <summary>
    /// バーベルドロップ改の相手まで飛ぶ演出
    /// </summary>
    private IEnumerator BarbellDropJumpToTarget(BarbellDropInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector3 stPos = _execInfo.myPos;
        Vector3 edPos = _execInfo.TargetPos;
        Vector2 jumpPos = Vector2.up * 200f;

        // The shadow shrink runs in parallel and is not awaited.
        this.StartCoroutine(this.ShadowScaleOut(0.2f, 0.5f, 0.5f, 0f, NORVIRIX.Easing.Linear));
        // edPos is refreshed after each step, so the next step aims at the target's latest
        // position. The offset ends 200 up, the height BarbellDropFallDown later drops from.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t));
            SetOffsetPos(NikuEase.Lerp(Vector2.zero, jumpPos, _t, NikuEase.EASING.QuadOut));
            edPos = _execInfo.TargetPos;
        }, 0.2f));
    }

    /// <summary>
    /// バーベルドロップ改の変身・発光演出
    /// </summary>
    private IEnumerator BarbellDropTransfomation(BarbellDropInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        SetCharaDispOFF();
        _execInfo.BarbellEffect.SetActive(true);
        // The wait loop runs only when the effect has a UISpriteAnimation child; without one, the
        // step goes straight to the AURA_BASE_TIME wait.
        var transfomationAnime = _execInfo.BarbellEffect.obj.GetComponentInChildren<UISpriteAnimation>();
        if (transfomationAnime != null)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;

            var animeMaxTime = 10.0f;
            var animeTime = 0.0f;
            // animeTime grows only while the animation plays, and the loop stops after 10 seconds
            // of fixed steps even if the animation keeps playing; at a 0.02 fixed step that is at
            // most 500 iterations.
            while (transfomationAnime.isPlaying && (animeTime += Time.fixedDeltaTime) <= animeMaxTime)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }

        yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
    }

    /// <summary>
    /// バーベルドロップ改の落下演出
    /// </summary>
    private IEnumerator BarbellDropFallDown(BarbellDropInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector3 stPos = _execInfo.myPos;
        Vector3 edPos = _execInfo.TargetPos;
        // stOffsetPos captures the height left by the jump to the target, and QuartIn keeps the
        // 0.075-second drop slow at first and fastest at impact.
        Vector2 stOffsetPos = GetOffsetPos();

        // The shadow grows back in parallel with the fall; after landing comes the shock wave and
        // then a single area hit centered on the landing position with radius HitSize.
        this.StartCoroutine(this.ShadowScaleIn(0.3f, 0.5f, 0.5f, 0f, NORVIRIX.Easing.Linear));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t));
            this.SetOffsetPos(NikuEase.Lerp(stOffsetPos, Vector2.zero, _t, NikuEase.EASING.QuartIn));
            edPos = _execInfo.TargetPos;
        }, 0.075f));

        // 衝撃波
        SeqBattle.SetBoundEffectEx(30, 0.3f, false, 15);

        // 当たり判定発生
        SeqBattle.Instance.ComboDamageAreaWithAddStatus(_execInfo.myChrId, _execInfo.myPos, _execInfo.HitSize, false, SeId.SE_28);

        // 着弾の演出待機
        yield return this.WaitForFixedSeconds(0.3f);
    }

    /// <summary>
    /// バーベルドロップ改の戻る演出
    /// </summary>
    private IEnumerator BarbellDropReturnJump(BarbellDropInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The barbell is hidden and the character shown before the move, and the return to
        // initialPos hops by PolaNailAttackRadius over 0.2 seconds.
        _execInfo.BarbellEffect.SetActive(false);
        SetCharaDispON();
        DispBackFire(true);

        Vector3 stPos = _execInfo.myPos;
        Vector3 edPos = _execInfo.initialPos;
        Vector2 jumpPos = Vector2.up * PolaNailAttackRadius;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t));
            this.SetOffsetPos(NikuEase.LerpWave(Vector2.zero, jumpPos, _t, NikuEase.EASINGWAVE.QuadOutInWave));
        }, 0.2f));
    }

    /// <summary>
    /// バーベルドロップ改の終了処理。演出に直接関わらないものを記述。
    /// </summary>
    private IEnumerator _EndCombo_BarbellDrop(BarbellDropInfo _execInfo)
    {
        yield return this.WaitForFixedSeconds(1.2f);
        EndCombo_BarbellDrop(_execInfo);
    }
    private void EndCombo_BarbellDrop(BarbellDropInfo _execInfo)
    {
        // The failure path also ends here, where HIGHPRI was never set.
        _execInfo.BarbellEffect.SafeDestroy();
        _execInfo.myBall.ControlCharacterIdling(true);
        _execInfo.myStatus.clrStatusFlag(ChrStatus.CHR_USESTS_HIGHPRI);
        SetComboEnd(_execInfo);
    }
    #endregion // BarbellDrop

    // --------------------------------------
    // コンボ：怪獣の顎('ω')ノ 改
    // --------------------------------------
    #region 怪獣の顎('ω')ノ 改

    public void SetCombo_KinkotsuHead()
    {
        KinkotsuHeadInfo _execInfo = new KinkotsuHeadInfo(G_ObjIndex);
        ChgChrIdleOFF();
        StartCoroutine(StartCombo_KinkotsuHead(_execInfo));
        SetConf(ChrBall.CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    private IEnumerator StartCombo_KinkotsuHead(KinkotsuHeadInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Effect setup is synchronous; when it fails, the 1.2-second wait and the normal end
        // routine follow, and they destroy any HeadEffect already created.
        if (!KinkotsuHeadCreateEffect(_execInfo))
        {
            yield return StartCoroutine(_EndCombo_KinkotsuHead(_execInfo));
            yield break;
        }

        yield return StartCoroutine(KinkotsuHeadFlyingHead(_execInfo));
        yield return StartCoroutine(KinkotsuHeadFlyingMove(_execInfo));
        yield return StartCoroutine(KinkotsuHeadReturnMove(_execInfo));

        EndCombo_KinkotsuHead(_execInfo);
    }

    private bool KinkotsuHeadCreateEffect(KinkotsuHeadInfo _execInfo)
    {
        _execInfo.HeadEffect = new ComboSkillEffect<GameObject>
            (G_TransChrBase.gameObject, this, ComboSkillEffectPrefabType.Main);
        if (_execInfo.HeadEffect.isPreparationOk == false)
        {
            return false;
        }
        _execInfo.HeadEffectAnimation =
            _execInfo.HeadEffect.transform.GetComponentInChildren<UISpriteAnimation>();
        // This uses Unity's object truth test, so a missing or destroyed component fails setup.
        if (!_execInfo.HeadEffectAnimation)
        {
            return false;
        }
        // The animation is disabled and reset so it does not play until KinkotsuHeadFlyingHead
        // restarts it.
        _execInfo.HeadEffectAnimation.enabled = false;
        _execInfo.HeadEffectAnimation.Reset();
        return true;
    }

    /// <summary>
    /// 空中へ飛び出た「頭」を表示。
    /// </summary>
    private IEnumerator KinkotsuHeadFlyingHead(KinkotsuHeadInfo _execInfo)
    {
        yield return this.WaitForFixedSeconds(1.2f);

        // HIGHPRI is set only when the head appears, after the 1.2-second hold.
        _execInfo.myStatus.setStatusFlag(ChrStatus.CHR_USESTS_HIGHPRI);
        this.SetCharaDispOFF();
        this.KinkotsuHeadEffectDispControl(false);
        _execInfo.HeadEffect.SetActive(true);
        _execInfo.HeadEffectAnimation.Reset();
        _execInfo.HeadEffectAnimation.enabled = true;

        // The head first rises in 0.1 seconds to sizeH * DH_SCA_1STDOWN above the body, then bobs
        // 35 up from there twice at 0.1 seconds each.
        Vector3 edPos = Vector3.up * (_execInfo.myStatus.sizeH * DH_SCA_1STDOWN);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _execInfo.HeadEffect.localPosition = NikuEase.Lerp(Vector2.zero, edPos, _t);
        }, 0.1f));

        Vector3 stPos = _execInfo.HeadEffect.localPosition;
        edPos = stPos + Vector3.up * 35;
        int flycount = 0;
        while (flycount < 2)
        {
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                _execInfo.HeadEffect.localPosition =
                    NikuEase.LerpWave(stPos, edPos, _t, NikuEase.EASINGWAVE.LinearWave);
            }, 0.1f));

            flycount++;
        }
    }

    private void KinkotsuHeadEffectDispControl(bool _dispFlg)
    {
        // One flag drives all these displays and the idling, so the false call at launch and the
        // true call at return keep them in step.
        SeqBattle.DispSpChrEffectDefaultChrId(_dispFlg, new[] { G_ObjIndex });
        ControlCharacterIdling(_dispFlg);
        chrStatus.ControlLifeGaugeIfMyClientEnemy(_dispFlg);
        DispBackFire(_dispFlg);
        _DispBossFire(_dispFlg);
    }

    /// <summary>
    /// フィールドを縦横無尽に飛び回る頭。
    /// </summary>
    private IEnumerator KinkotsuHeadFlyingMove(KinkotsuHeadInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // targetPos is the starting position and is never updated, so the head keeps flying out
        // from that point and back through it. The first velocity is 60 per fixed step along the
        // direction from the origin through myPos.
        Vector3 moveVector = _execInfo.myPos.normalized * 60f;
        // hitflg starts true, so being at the start point on the first step does not count as a
        // pass.
        bool hitflg = true;
        Vector3 targetPos = _execInfo.myPos;
        float NextRotAngle = (float)NikuMath.GetRandFLogic(AR_BULLET_ANGLE, 5);
        bool nextAngleSetFlg = true;
        bool isMoving = true;
        float moveTime = 0;
        int targetPassCount = 0;

        while (isMoving && moveTime < AR_BULLET_ANGLE)
        {
            float startAngle = (targetPos - _execInfo.myPos).GetAngle();
            // angleDiff is how far the heading is, from 0 to 180, from the direction back to
            // targetPos.
            float angleDiff = moveVector.GetAngle() - startAngle;
            angleDiff = Mathf.Abs(FWMath.RoundAnglePLMI180(angleDiff));
            float dist = ((Vector2)targetPos - (Vector2)_execInfo.myPos).sqrMagnitude;
            // When the head is heading away by at least NextRotAngle and is more than 180 away
            // (squared 32400; being 200 away gives 40000), the heading turns by NextRotAngle and
            // the speed drops to 10, so the head curls back.
            if (angleDiff >= NextRotAngle)
            {
                if(dist > 180*180)
                {
                    // NextRotAngle is re-drawn only on the first turn after the head has faced the
                    // target again, so one swing-around keeps a single angle.
                    if (!nextAngleSetFlg)
                    {
                        NextRotAngle = (float)NikuMath.GetRandFLogic(AR_BULLET_ANGLE, 5);
                        nextAngleSetFlg = true;
                    }

                    moveVector = moveVector.GetZRotated(NextRotAngle);
                    moveVector = moveVector.normalized * 10;
                }
            }
            else
            {
                // Once the head heads back within NextRotAngle, a head slowed to COMBO_BOUND_SPD
                // or below is relaunched at 60 straight toward targetPos.
                nextAngleSetFlg = false;
                if (moveVector.magnitude <= COMBO_BOUND_SPD)
                {
                    moveVector = (((Vector2)targetPos - (Vector2)_execInfo.myPos).normalized * 60f);
                }
            }

            _execInfo.myStatus.setMoveDir(moveVector.GetAngle());
            // The velocity is added to nowpos directly on each fixed step.
            _execInfo.myStatus.nowpos += moveVector;

            // The pass and damage checks use the head's position: body position plus the head's
            // local offset.
            Vector2 headPos = _execInfo.myPos + _execInfo.HeadEffect.localPosition;
            var checkDistance = ((Vector2)targetPos - headPos).sqrMagnitude;
            var passageCheckSize = _execInfo.mySize * 2;
            // A pass counts on entering within twice mySize of targetPos, and can count again only
            // after the head leaves that radius, so lingering inside counts once.
            if ( checkDistance <= passageCheckSize * passageCheckSize && !hitflg)
            {
                ++targetPassCount;
                hitflg = true;
            }
            else if(checkDistance > passageCheckSize * passageCheckSize && hitflg)
            {
                hitflg = false;
            }

            SeqBattle.Instance.KinkotsuHeadUpdateDamageWithAddStatus(
                _execInfo.myChrId,
                headPos);

            // Five passes end the roaming; otherwise the loop stops when moveTime, summed from
            // fixed steps, reaches AR_BULLET_ANGLE.
            if (targetPassCount >= 5)
            {
                isMoving = false;
            }

            moveTime += Time.fixedDeltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // The head then coasts, losing 3 per step; from 60 it stops after 20 steps, and the loop
        // exits once the length is zero.
        while (moveVector.magnitude >= float.Epsilon)
        {
            _execInfo.myStatus.setNowPos(_execInfo.myPos + moveVector);
            moveVector = moveVector.normalized * Mathf.Max(moveVector.magnitude - 3.0f, 0.0f);
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    /// <summary>
    /// 空中へ飛び出た「頭」を元に戻して消す。
    /// </summary>
    private IEnumerator KinkotsuHeadReturnMove(KinkotsuHeadInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The body returns to initialPos in 0.3 seconds, then the head drops to the body in 0.1
        // seconds and bobs 35 up twice, mirroring the launch.
        Vector3 stPos = _execInfo.myPos;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, _execInfo.initialPos, _t));
        }, 0.3f));

        Vector3 stHeadPos = _execInfo.HeadEffect.localPosition;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _execInfo.HeadEffect.localPosition = NikuEase.Lerp(stHeadPos, Vector3.zero, _t);
        }, 0.1f));

        Vector3 edPos = Vector3.up * 35;
        int flycount = 0;
        while (flycount < 2)
        {
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                _execInfo.HeadEffect.localPosition =
                    NikuEase.LerpWave(Vector2.zero, edPos, _t, NikuEase.EASINGWAVE.LinearWave);
            }, 0.1f));

            flycount++;
        }

        // The character and the related displays come back only after the head is hidden.
        _execInfo.HeadEffect.SetActive(false);
        this.SetCharaDispON();
        this.KinkotsuHeadEffectDispControl(true);
    }

    private IEnumerator _EndCombo_KinkotsuHead(KinkotsuHeadInfo _execInfo)
    {
        yield return this.WaitForFixedSeconds(1.2f);
        EndCombo_KinkotsuHead(_execInfo);
    }

    private void EndCombo_KinkotsuHead(KinkotsuHeadInfo _execInfo)
    {
        _execInfo.HeadEffect.SafeDestroy();
        // HIGHPRI is cleared here whether or not KinkotsuHeadFlyingHead set it.
        _execInfo.myStatus.clrStatusFlag(ChrStatus.CHR_USESTS_HIGHPRI);
        SetComboEnd(_execInfo);
    }
    #endregion // 怪獣の顎

    // --------------------------------------
    // コンボ：タービンストーム改
    // --------------------------------------
    #region タービンストーム改

    /// <summary>
    /// タービンストーム（改）の演出を開始する
    /// </summary>
    public void SetCombo_TurbineStorm2()
    {
        var _execInfo = new TurbineStorm2Info(G_ObjIndex);

        // Preparation runs synchronously, so the attack counters are zeroed and HIGHPRI is set
        // before the coroutine's first step.
        _TurbineStorm2_Preparation(_execInfo);

        StartCoroutine(_TurbineStorm2_StartCombo(_execInfo));
        SetConf(ChrBall.CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    // タービンストーム（改）:エントリーポイント
    private IEnumerator _TurbineStorm2_StartCombo(TurbineStorm2Info _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (!_TurbineStorm2_ResourceSetup(_execInfo))
        {
            // Yielding the IEnumerator itself makes Unity run it as a nested coroutine, so this
            // chain still waits out the 1.2-second forced end.
            yield return _TurbineStorm2_ForceEndCombo(_execInfo);
            yield break;
        }

        yield return StartCoroutine(_TurbineStorm2_ShowTornado(_execInfo));

        _TurbineStorm2_EndCombo(_execInfo);
    }

    // タービンストーム(改)の前準備
    private void _TurbineStorm2_Preparation(TurbineStorm2Info _execInfo)
    {
        G_MoveWait = 0;
        G_AtkComCnt = 0;
        G_AtkComFrame = 0;
        G_AtkComIndex = 0;
        _execInfo.myStatus.setStatusFlag(ChrStatus.CHR_USESTS_HIGHPRI);
    }

    // タービンストーム(改)の使用するアセットの準備
    private bool _TurbineStorm2_ResourceSetup(TurbineStorm2Info _execInfo)
    {
        // The tornado is attached to myBall's G_TransChrBase and needs its TurbineStorm2_Tatsumaki
        // script; a null script fails setup just like a failed preparation.
        _execInfo.TornadoEffect =
            new ComboSkillEffect<TurbineStorm2_Tatsumaki>(_execInfo.myBall.G_TransChrBase.gameObject, this,
                ComboSkillEffectPrefabType.Other, "Tornado");
        if (!_execInfo.TornadoEffect.isPreparationOk ||
            _execInfo.TornadoEffect.script == null)
        {
            return false;
        }
        return true;
    }

    // タービンストーム(改)：強制終了処理
    private IEnumerator _TurbineStorm2_ForceEndCombo(TurbineStorm2Info _execInfo)
    {
        yield return this.WaitForFixedSeconds(1.2f);
        _TurbineStorm2_EndCombo(_execInfo);
    }

    //タービンストーム(改)：終了処理
    private void _TurbineStorm2_EndCombo(TurbineStorm2Info _execInfo)
    {
        // The tornado and each entry of ShockwaveList are null-checked, so this routine also
        // serves the forced end after a failed setup.
        SeqBattle.ClrComboAtack(G_ObjIndex);

        if (_execInfo.TornadoEffect != null)
        {
            _execInfo.TornadoEffect.SafeDestroy();
        }
        foreach (var shockWave in _execInfo.ShockwaveList)
        {
            if (shockWave != null)
            {
                shockWave.SafeDestroy();
            }
        }

        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
        SeqBattle.ClrComboUse(G_ObjIndex);// コンボ解除
        ChgChrIdleON();// 待機にもどす
        _execInfo.myStatus.clrStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        _execInfo.myStatus.clrStatusFlag(ChrStatus.CHR_USESTS_HIGHPRI);
        SetConf(ChrBall.CONF_STS.CONF_READY, false);
    }

    // タービンストーム(改)：メイン演出1
    private IEnumerator _TurbineStorm2_ShowTornado(TurbineStorm2Info _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _execInfo.TornadoEffect.SetActive(true);
        // Init runs after activation and before the grow coroutine starts.
        _execInfo.TornadoEffect.script.Init();
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_45, 1f);
        Coroutine shockWaveCor = null;
        // TatsumakiLarging receives tatsumakiLastScale. Its first callback runs the tornado hit
        // check with the current size, and its second starts _TurbineStorm2_Attack and keeps the
        // Coroutine handle.
        yield return StartCoroutine(
            _execInfo.TornadoEffect.script.TatsumakiLarging(
                _execInfo.tatsumakiLastScale,
                (curSize) =>
                {
                    _TurbineStorm2_checkTornadoHit(_execInfo, curSize);
                },
                () =>
                {
                    shockWaveCor = StartCoroutine(_TurbineStorm2_Attack(_execInfo));
                },
                _execInfo.myChrId
            ));

        // This waits for the attack coroutine to finish; if the start callback never ran, the
        // handle is null and the yield only waits one frame.
        yield return shockWaveCor;
        // Hit records for this character are reset only after both the tornado and the attack are
        // done.
        HitManager.resetHit(_execInfo.myChrId);
    }

    #endregion // タービンストーム(改)
}
