/*
 * Runs the IronClaw special attack as one coroutine sequence, with every step sharing one
 * IronClawInfo built from G_SklUseID and G_SklHitID. Setup starts 1-vs-1 SP mode, works out the
 * weak hit and skill damage, turns off gauges and idle effects for both fighters and creates a
 * hand effect on the receiver's head. After that the camera zooms in, the attacker slides beside
 * the receiver, a cut-in plays, and the hand grabs, twists and lifts the receiver. IronClawDamage,
 * IronClawDrop and spMobAnaStart follow. Exit removes the hand and turns back on what setup turned
 * off, and each path then sets the phase to TURNEND.
 */
using System.Collections;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    public void PhaseSP_IronClaw()
    {
        // Only starts the coroutine and returns at once; the phase status changes later, from
        // inside IronClawMain.
        StartCoroutine(IronClawMain());
    }
    private IEnumerator IronClawMain()
    {
        yield return new WaitForFixedUpdate();

        var sklInfo = new IronClawInfo(G_SklUseID, G_SklHitID);

        // Setup turns effects off before it reaches the hand check, so a failed setup still runs
        // exit to turn them back on, then ends the turn with no animation.
        if (IronClawSetup(sklInfo) == false)
        {
            IronClawExit(sklInfo);
            SetPhaseSts(PHASE_STS.TURNEND);
            yield break;
        }

        yield return RingCamera.Instance.zoomInChrCoroutine(sklInfo.rcvId, sklInfo.atkId, 0.25f);
        yield return StartCoroutine(IronClawMoveBack(sklInfo));
        yield return StartCoroutine(StartToEndCutinCo());
        yield return StartCoroutine(IronClawRiftUP(sklInfo));
        IronClawDamage(sklInfo);
        yield return StartCoroutine(IronClawDrop(sklInfo));
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

        yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));

        yield return RingCamera.Instance.zoomOutCoroutine(0.25f);
        // Exit runs before TURNEND so the hand effect is gone and gauges are restored before the
        // next turn begins.
        IronClawExit(sklInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }
    /// <summary>
    /// Returns false only when the hand effect has no IronClawEffect script; every earlier step has
    /// already run by then, so the caller must call IronClawExit on both outcomes.
    /// </summary>
    private bool IronClawSetup(IronClawInfo _sklInfo)
    {
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);

        _sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId);
        _sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);

        _sklInfo.atkLife.HideDamageAnime();
        _sklInfo.rcvLife.HideDamageAnime();

        _DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
        // With false, this hides the enemy life gauges and stops idle, back fire, weak status and
        // boss fire for both IDs.
        IronClawEffectChange(false, _sklInfo.atkId, _sklInfo.rcvId);

        _sklInfo.handObject = new SpSkillEffect<IronClawEffect>(_sklInfo.rcvBall.G_BallHeadTrn.gameObject);
        if (_sklInfo.handObject.script == null) return false;

        return true;
    }
    /// <summary>
    /// The attacker is always restored, but the receiver only when it is still alive; a defeated
    /// receiver keeps its rotation, pose and effects as they are.
    /// </summary>
    private void IronClawExit(IronClawInfo _sklInfo)
    {
        _sklInfo.handObject.SafeDestroy();

        _DispSpChrEffectJump(true, _sklInfo.atkId, _sklInfo.rcvId);
        IronClawEffectChange(true, _sklInfo.atkId);

        if (isChrAlive(_sklInfo.rcvId))
        {
            _sklInfo.rcvBall.SetOffsetRotZ(0f);
            _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            IronClawEffectChange(true, _sklInfo.rcvId);
        }
    }
    /// <summary>
    /// Takes any number of IDs; the one flag drives every toggle, including SetWeakStatus and
    /// _DispBossFire, for each ID.
    /// </summary>
    private void IronClawEffectChange(bool _b, params int[] _ids)
    {
        foreach (var id in _ids)
        {
            var chr = G_Ring.ChrList[id];
            var ball = G_ChrBall[id];
            if (_b)
            {
                chr.ShowLifeGaugeIfMyClientEnemy();
                ball.ChgChrIdleON();
                ball.BackFireReStart();
            }
            else
            {
                chr.HideLifeGaugeIfMyClientEnemy();
                ball.ChgChrIdleOFF();
                ball.BackFireStop();
            }

            ball.SetWeakStatus(_b);
            ball._DispBossFire(_b);
        }
    }
    private IEnumerator IronClawMoveBack(IronClawInfo _sklInfo)
    {
        yield return new WaitForFixedUpdate();

        // Waits for the receiver's knockback to finish before switching it to the damage pose.
        yield return StartCoroutine(_sklInfo.rcvBall.WaitKnockBack());
        _sklInfo.rcvBall.ChgChrIdleOFF();
        _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        var atkStartPos = _sklInfo.atkPos;
        // The attacker ends standLength from the receiver, toward +x when isLeftStand and toward
        // -x otherwise; with the receiver at x=100, standLength 60 and isLeftStand true, it slides
        // linearly from atkPos to x=160 over 0.25 s.
        var atkEndPos = _sklInfo.rcvPos + ((_sklInfo.isLeftStand ? Vector3.right : Vector3.left) * _sklInfo.standLength);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
        {
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStartPos, atkEndPos, t, NikuEase.EASING.Linear));
        }, 0.25f));

        // The hand appears only after the attacker arrives, and it is set up for the same side.
        _sklInfo.handObject.SetActive(true);
        _sklInfo.handObject.script.SetupHand(_sklInfo.isLeftStand);

        _sklInfo.rcvBall.SetCharaVibe(0.5f);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
        _sklInfo.rcvBall.ClrCharaVibe();
    }
    private IEnumerator IronClawRiftUP(IronClawInfo _sklInfo)
    {
        yield return new WaitForFixedUpdate();

        // Only the x scale changes: the grip goes 1.2 (open) to 0.9 (catch) in the first grasp and
        // 0.9 to 0.8 (close) in the last.
        var HandScaleOpen = new Vector3(1.2f, 1.0f, 1.0f);
        var HandScaleCatch = new Vector3(0.9f, 1.0f, 1.0f);
        var HandScaleClose = new Vector3(0.8f, 1.0f, 1.0f);

        //手が開いたまま近づいてくる
        _sklInfo.rcvBall.SetCharaVibe(0.5f);
        yield return StartCoroutine(_sklInfo.handObject.script.SetGraspAnime(HandScaleOpen, HandScaleCatch, 0.5f));
        _sklInfo.rcvBall.ClrCharaVibe();

        //首をつかんだ状態で一瞬止まる
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);

        //首がブレながら上に上昇する
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_30);
        // Head twist in three steps: 0 to KUMO_ROT_MOVERT2Z (0.2 s, then a 0.2 s wait), then on to
        // 30 (0.4 s, 0.2 s wait), then back to 0 (0.15 s, no wait).
        yield return StartCoroutine(_IronClawTwistHeadSub(_sklInfo, 0f, SeqBattle.KUMO_ROT_MOVERT2Z, 0.2f, 0.2f));
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_30);
        yield return StartCoroutine(_IronClawTwistHeadSub(_sklInfo, KUMO_ROT_MOVERT2Z, 30f, 0.4f, 0.2f));
        yield return StartCoroutine(_IronClawTwistHeadSub(_sklInfo, 30f, 0f, 0.15f, 0f));

        // The lift height is twice the receiver's size; for example rcvSize 40 raises the ball
        // offset from 0 to 80 over 0.1 s.
        var RiftUpOffset = new Vector2(0f, _sklInfo.rcvSize * 2f);
        //掴まれた状態のまま上がる
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
        {
            _sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, RiftUpOffset, t, NikuEase.EASING.Linear));
        }, 0.1f));

        //ジタバタしてるのを暗示する回転
        var TwistVal = 20.0f;
        var TwistTime = 0.25f;
        // Four body swings, each 0.7 times the last in both size and time: amplitudes 20, 14, 9.8,
        // 6.86 and durations 0.25, 0.175, 0.1225, 0.08575 s. The body angle is the y part of
        // GetAng2Vect as rot runs from 0 to SD_ROT_RETURNJUMP.
        for (var ii = 0; ii < 4; ++ii)
        {
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
            {
                var rot = NikuEase.Lerp(0f, SeqBattle.SD_ROT_RETURNJUMP, t, NikuEase.EASING.Linear);
                var vec = NikuMath.GetAng2Vect(TwistVal, rot);
                _sklInfo.rcvBall.SetBodyOnlyAngle(vec.y);
            }, TwistTime));

            TwistTime *= 0.7f;
            TwistVal *= 0.7f;
        }
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);

        //握りしめて侵攻
        _sklInfo.rcvBall.SetCharaVibe(0.8f);
        yield return StartCoroutine(_sklInfo.handObject.script.SetGraspAnime(HandScaleCatch, HandScaleClose, 0.7f));
        _sklInfo.rcvBall.ClrCharaVibe();
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
    }
    /// <summary>
    /// Sets a light vibe on the receiver, moves only its head angle linearly from start to end over
    /// _animeTime, clears the attacker ball's vibe, then waits _waitTime.
    /// </summary>
    private IEnumerator _IronClawTwistHeadSub(IronClawInfo _sklInfo, float _startAngle, float _endAngle, float _animeTime, float _waitTime)
    {
        _sklInfo.rcvBall.SetCharaVibe(0.2f);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(t => {
            _sklInfo.rcvBall.SetHeadOnlyAngle(NikuEase.Lerp(_startAngle, _endAngle, t, NikuEase.EASING.Linear));
        }, _animeTime));

        _sklInfo.atkBall.ClrCharaVibe();

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, _waitTime);
    }
}
