/*
 * Plays three skill animations in the battle sequence as chained coroutines. The first is the
 * closing half of a skill that stretches a thunder effect between the attacker and the target. The
 * second fires a twister bullet across the ring. The third spins a horn effect and deals damage in
 * stages. Each flow reads the shared skill ids G_SklUseID and G_SklHitID and keeps its own
 * per-skill info object. Each step yields on the previous one, and every flow ends by setting the
 * phase status to TURNEND, including when it stops early. The twister's movement coroutine runs
 * alongside per-frame hit checks, and the bullet stands still while any hit sequence is playing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;
using Beltelio;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Finishes the thunder skill. If the target is alive, it jumps in place, and its effect and
    /// idle pose start only after WaitForConfReady returns, so they do not cut into the jump. After
    /// that, flags on both characters are cleared, the thunder object is released and the turn
    /// ends.
    /// </summary>
    private IEnumerator PhaseJikiArashiDriverExit(JikiArashiDriverInfo _sklInfo)
    {
        _DispSpChrEffectJump(true, G_SklUseID);
        _sklInfo.atkBall.ChgChrIdleON();
        // The attacker's life gauge is shown again only when ChkMyClientEnemy is true for the
        // skill user.
        if (ChkMyClientEnemy(G_SklUseID))
        {
            _sklInfo.atkLife.SetGuageDispON();
        }

        if (isChrAlive(G_SklHitID))
        {
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            // Start and end points are both the target's current nowpos2, so it jumps and lands on
            // the same spot.
            _sklInfo.rcvBall.SetCommonJumpTurn(_sklInfo.rcvStatus.nowpos2, _sklInfo.rcvStatus.nowpos2, 80.0f, 5.0f, 90.0f, 0.0f);
            yield return StartCoroutine(_sklInfo.rcvBall.WaitForConfReady());
            _DispSpChrEffectJump(true, G_SklHitID);
            _sklInfo.rcvBall.ChgChrIdleON();
        }

        // The user has two status masks cleared and the target has one; the 0x20000 mask is
        // cleared on both.
        ClrCharaStatus(G_SklUseID, 0x10000000UL);
        ClrCharaStatus(G_SklUseID, 0x20000);
        ClrCharaStatus(G_SklHitID, 0x20000);
        // The sprite reference is cleared along with the object, because
        // PhaseJikiarashiDriverUpdateDepth only skips its work when ThunderSprite is null.
        _sklInfo.ThunderSprite = null;
        if (_sklInfo.ThunderObject != null)
        {
            Destroy(_sklInfo.ThunderObject);
            _sklInfo.ThunderObject = null;
        }
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Instantiates the thunder effect under the parent of the attacker's chara transform and aims
    /// it from the attacker to the target. Its x scale then grows from 0 to full length over 0.25
    /// s. If the prefab is missing or instantiation fails, it returns quietly with ThunderObject
    /// null, which turns the connect helper into a no-op.
    /// </summary>
    private IEnumerator PhaseJikiArashiDriverSetupThunder(JikiArashiDriverInfo _sklInfo, GameObject _thunderEffect)
    {
        if (_thunderEffect == null)
        {
            yield break;
        }

        _sklInfo.ThunderObject = Instantiate(_thunderEffect, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
        if (_sklInfo.ThunderObject == null)
        {
            yield break;
        }

        _sklInfo.ThunderObject.SetParent(_sklInfo.atkBall.G_TransChara.parent);
        _sklInfo.ThunderObject.transform.Identify();
        _sklInfo.ThunderSprite = _sklInfo.ThunderObject.GetComponentInChildren<UISprite>();

        PhaseJikiarashiDriverUpdateDepth(_sklInfo);
        UnityEngine.Vector2 atkPos2 = _sklInfo.atkStatus.nowpos2;
        UnityEngine.Vector2 rcvPos2 = _sklInfo.rcvStatus.nowpos2;
        // The bolt is rotated about z by the angle of the line from the attacker's 2D position to
        // the target's.
        _sklInfo.ThunderObject.transform.localEulerAngles = Vector3.forward * (float)NikuMath.GetPoint2Ang(atkPos2, rcvPos2);
        _sklInfo.ThunderObject.transform.localScale = new Vector3(0.0f, 1f, 1f);
        // The x scale that spans the gap is the distance divided by XROSS_THUNDER_H. For example,
        // a distance of 300 with a constant of 150 gives 2.
        float tmpScale = (float)NikuMath.GetPoint2Dist(atkPos2, rcvPos2) / XROSS_THUNDER_H;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
            _sklInfo.ThunderObject.transform.localScale = new Vector3(Fade.Lerp(0.0f, tmpScale, _t, Easing.QuadOut), 1f, 1f), 0.25f));

        // The target changes to its damage pose and starts vibrating only once the bolt has fully
        // reached it.
        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
        _sklInfo.rcvBall.SetCharaVibe(1f);
    }

    /// <summary>
    /// Lifts the attacker's offset from zero to JumpOffsetPos over 0.4 s. The bolt is re-anchored
    /// on every step because the offset moves the attacker's end of it.
    /// </summary>
    private IEnumerator PhaseJikiArashiDriverAtkJump(JikiArashiDriverInfo _sklInfo)
    {
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            _sklInfo.atkBall.SetOffsetPos(
                Fade.Lerp(UnityEngine.Vector2.zero, JikiArashiDraiverConst.JumpOffsetPos, _t, Easing.QuadOut));
            PhaseJikiarashiDriverUpdateConnect(_sklInfo);
        }, 0.4f));
    }

    /// <summary>
    /// After 0.25 s the target stops vibrating and is pulled in over 0.7 s. It ends below the
    /// attacker by 0.65 times their summed sizeH; sizes 40 and 60 put it 65 units below. During the
    /// pull it also turns 180 degrees and rises by the same jump offset as the attacker.
    /// </summary>
    private IEnumerator PhaseJikiArashiDriverCapture(JikiArashiDriverInfo _sklInfo)
    {
        yield return WaitForFixedSeconds(0.25f);
        _sklInfo.rcvBall.ClrCharaVibe();
        UnityEngine.Vector3 startPos = _sklInfo.rcvStatus.nowpos;
        UnityEngine.Vector3 endPos = _sklInfo.atkStatus.nowpos - Vector3.up * ((_sklInfo.atkStatus.sizeH + _sklInfo.rcvStatus.sizeH) * 0.65f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            float lerpValue = Fade.Lerp(0.0f, 180.0f, _t, Easing.Linear);
            _sklInfo.rcvBall.SetOffsetRotZ(lerpValue, false);
            _sklInfo.rcvBall.SetOffsetPos(Fade.Lerp(UnityEngine.Vector2.zero, JikiArashiDraiverConst.JumpOffsetPos, _t, Easing.Linear));
            _sklInfo.rcvStatus.setNowPos(Fade.Lerp(startPos, endPos, _t, Easing.Linear), false);
            // Depth is checked every step because the target's y can pass the attacker's during
            // the pull, which changes which of the two should draw in front of the bolt.
            PhaseJikiarashiDriverUpdateDepth(_sklInfo);
            PhaseJikiarashiDriverUpdateConnect(_sklInfo);
        }, 0.7f));
        // Only the sprite is hidden here; ThunderObject itself stays alive until the exit phase
        // destroys it.
        if (_sklInfo.ThunderSprite != null)
        {
            _sklInfo.ThunderSprite.enabled = false;
        }
    }

    /// <summary>
    /// Drops both characters from JumpOffsetPos back to zero in 0.1 s. The sound, the screen bound
    /// and the hit effect at the target's position start only after they land.
    /// </summary>
    private IEnumerator PhaseJikiArashiDriverDown(JikiArashiDriverInfo _sklInfo)
    {
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            _sklInfo.atkBall.SetOffsetPos(
                Fade.Lerp(JikiArashiDraiverConst.JumpOffsetPos, UnityEngine.Vector2.zero, _t, Easing.Linear));
            _sklInfo.rcvBall.SetOffsetPos(
                Fade.Lerp(JikiArashiDraiverConst.JumpOffsetPos, UnityEngine.Vector2.zero, _t, Easing.Linear));
        }, 0.1f));
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
        G_BoundEffect.SetBoundEx(40.0, 0.5f, false, 15, false);
        _SetSkillHitEffect(G_SklUseID, G_SklHitID, _sklInfo.rcvStatus.nowpos2, 0.25f, false, false, _sklInfo.atkStatus, 1f, 1f, false);
    }

    /// <summary>
    /// Slides the attacker beside the target in 0.2 s. A living target turns from 180 to 270
    /// degrees at the same time, and WaitForCoroutineGroup waits for both to finish.
    /// </summary>
    private IEnumerator PhaseJikiArashiDriverReturn(JikiArashiDriverInfo _sklInfo)
    {
        List<Coroutine> crList = new List<Coroutine>();
        RingCamera.ZoomOUT(0.2f);
        UnityEngine.Vector3 startPos = _sklInfo.atkStatus.nowpos;
        float sideOffset = _sklInfo.atkStatus.sizeH + _sklInfo.rcvStatus.sizeH;
        // The side offset is the two sizeH values added together and is negated when the attacker
        // is at x >= 0. For example, an attacker at x 100 with sizes 40 and 60 ends at the
        // target's x minus 100.
        if (startPos.x >= 0.0f)
        {
            sideOffset *= -1f;
        }
        UnityEngine.Vector3 endPos = _sklInfo.rcvStatus.nowpos + UnityEngine.Vector3.right * sideOffset;
        crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => _sklInfo.atkStatus.setNowPos(Fade.Lerp(startPos, endPos, _t, Easing.Linear), false), 0.2f)));
        if (isChrAlive(G_SklHitID))
        {
            crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => _sklInfo.rcvBall.SetOffsetRotZ(Fade.Lerp(180.0f, 270.0f, _t, Easing.Linear), false), 0.2f)));
        }
        yield return this.WaitForCoroutineGroup(crList);
    }

    /// <summary>
    /// The sprite gets depth 0 when the attacker's y is below the target's; otherwise, including
    /// equal y, it gets 105.
    /// </summary>
    private void PhaseJikiarashiDriverUpdateDepth(JikiArashiDriverInfo _sklInfo)
    {
        if (_sklInfo.ThunderSprite == null)
        {
            return;
        }
        if (_sklInfo.atkStatus.nowpos.y < _sklInfo.rcvStatus.nowpos.y)
        {
            _sklInfo.ThunderSprite.depth = 0;
            return;
        }
        _sklInfo.ThunderSprite.depth = 105;
    }

    /// <summary>
    /// Each anchor is a character's position plus its ball offset, so the bolt follows both jump
    /// offsets. Its angle and its length, divided by XROSS_THUNDER_H, are set without easing on
    /// every call.
    /// </summary>
    private void PhaseJikiarashiDriverUpdateConnect(JikiArashiDriverInfo _sklInfo)
    {
        if (_sklInfo.ThunderObject == null)
        {
            return;
        }
        UnityEngine.Vector2 atkAnchorPos = _sklInfo.atkStatus.nowpos2 + _sklInfo.atkBall.GetOffsetPos();
        UnityEngine.Vector2 rcvAnchorPos = _sklInfo.rcvStatus.nowpos2 + _sklInfo.rcvBall.GetOffsetPos();
        // The bolt's local position takes only the attacker's offset, relative to the parent it
        // was attached to during setup.
        _sklInfo.ThunderObject.transform.localPosition = _sklInfo.atkBall.GetOffsetPos();
        _sklInfo.ThunderObject.transform.localEulerAngles = Vector3.forward * (float)NikuMath.GetPoint2Ang(atkAnchorPos, rcvAnchorPos);
        float tmpScale = (float)NikuMath.GetPoint2Dist(atkAnchorPos, rcvAnchorPos) / XROSS_THUNDER_H;
        _sklInfo.ThunderObject.transform.localScale = new Vector3(tmpScale, 1f, 1f);
    }

    /// <summary>
    /// Gets the base skill damage for the target and passes it through ACTUAL_SP_UpdateDmage as the
    /// last hit. If isDownDead reports the target, status flag 1024 is set on it. The damage number
    /// is then displayed and the value returned.
    /// </summary>
    private int PhaseJikiArashiDriverDamage(JikiArashiDriverInfo _sklInfo)
    {
        int damage = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, (int)GetSkillDmage(G_SklHitID), -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        if (isDownDead(G_SklHitID))
        {
            _sklInfo.rcvStatus.setStatusFlag(1024UL);
        }
        SetHitDmagePos(G_SklHitID, G_SklUseID, damage, false, false, true);
        return damage;
    }

    public void PhaseTexasTwisterStart()
    {
        _PhaseTexasTwisterStart();
    }

    /// <summary>
    /// Takes the acting character from the ring's phase id. The skill direction is fixed from the
    /// arrow angle and the power is fixed at 1.0. The phase status is set to SKLEXECWAIT before the
    /// attack coroutine starts.
    /// </summary>
    private void _PhaseTexasTwisterStart()
    {
        G_SklUseID = G_Ring.G_PhaseID;
        TexasTwisterInfo execInfo = new TexasTwisterInfo();
        execInfo.Initialize(G_SklUseID);

        execInfo.atkBall.SetOffsetRotZ(0f, false);
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
        execInfo.atkStatus.setSklDir(ArrowVector.GetAngle());
        execInfo.atkStatus.setSklPow(1.0);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        StartCoroutine(_PhaseAttackTexasTwister(execInfo));
    }

    /// <summary>
    /// Runs the twister skill in order: get a bullet, show the rope post and hit check around it,
    /// spawn the twister at the attacker, launch it along the arrow, hit characters while it moves,
    /// then end the turn.
    /// </summary>
    private IEnumerator _PhaseAttackTexasTwister(TexasTwisterInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        BulletManager.BULLETTYPE bulletType = BulletManager.BULLETTYPE.COMBOSHARE;
        BulletManager.CreateBullet(bulletType);
        // The angle is read once here, so changes to the arrow after launch do not change the
        // path.
        double angleZ = ArrowVector.GetAngle();
        
        _execInfo.twisterPrefab = GetSkillEffect();
        _execInfo.ropePostPrefab = _GetSpOtherEffectPrefab("RopePost", "1");
        
        // Only the twister prefab is required; a missing rope post prefab is handled later by null
        // checks.
        if (_execInfo.twisterPrefab == null)
        {
            SetPhaseSts(PHASE_STS.TURNEND);
            yield break;
        }

        // Polls for a free bullet once per fixed frame for up to 100 frames. moveWait drops by 1
        // after each miss, so the 100th miss logs an error and ends the turn.
        float moveWait = 100f;
        while (true)
        {
            int bulletId = BulletManager.SerchFreeBullet(bulletType, G_SklUseID);
            if (bulletId != -1)
            {
                _execInfo.bulletId = bulletId;
                BulletManager.SetBulletScale(_execInfo.bulletId, _execInfo.twisterEffectScale);
                break;
            }
            moveWait -= 1f;
            if (moveWait <= 0f)
            {
                Debug.LogError("prefabみつからないんじゃぁ～～");
                SetPhaseSts(PHASE_STS.TURNEND);
                yield break;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        _DispSpChrEffectDefault(false);
        _execInfo.atkBall.ChgChrIdleOFF();
        yield return YieldInstructionCache.WaitForFixedUpdate;

        TexasTwisterShowRopePost(_execInfo);
        if (_execInfo.ropePostEffect != null)
        {
            _execInfo.ropePostEffect.StartAnimation();
        }
        G_BoundEffect.SetBoundEx(40.0, 0.5f, true, 15, false);
        // The rope post hit check runs a single time, against the attacker's position.
        TexasTwisterRopePostHitCheck(_execInfo);

        yield return WaitForFixedSeconds(1.5f);
        G_BoundEffect.SetBoundFinish();
        BulletManager.SetComboGameObject(_execInfo.bulletId, _execInfo.twisterPrefab);
        Vector2 startPos = _execInfo.atkStatus.nowpos2;
        // Passing the same start and end point keeps the bullet's animation on the attacker.
        BulletManager.SetAnimeMovePos(_execInfo.bulletId, startPos, startPos, 12.75, Bullet.DIRTYPE.NONE);
        yield return WaitForFixedSeconds(0.7f);

        TexasTwisterHideRopePost(_execInfo);
        // The end point lies AS_SHOT_RANGE away along angleZ. TexasTwisterMove uses only its
        // direction.
        Vector2 endPos = startPos + NikuMath.GetAng2Vect(AS_SHOT_RANGE, angleZ);
        // This coroutine is not awaited. Unity runs it up to its first yield inside
        // StartCoroutine, so isMoving is already true when the loop below first checks it.
        StartCoroutine(TexasTwisterMove(_execInfo, startPos, endPos));
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_45, 1f);
        _StartSkillOnomatopoeia(G_SklUseID, 100f, 120f, false, 1f, 1f);

        yield return WaitForFixedSeconds(0.1f);
        // Each fixed frame checks for twister hits and for leaving the inner bounds, until the
        // movement coroutine clears isMoving.
        while (_execInfo.isMoving)
        {
            TexasTwisterTwisterHitCheck(_execInfo);
            TexasTwisterHideTornade(_execInfo, angleZ);
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        yield return WaitForFixedSeconds(0.2f);
        _DispSpChrEffectDefault(true);
        yield return StartCoroutine(spMobAnaStart(_execInfo.totalDamage));
        _execInfo.atkBall.ChgChrIdleON();
        if (_execInfo.atkStatus.isMyClientEnemy)
        {
            _execInfo.atkLife.SetGuageDispON();
        }
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Moves the bullet 15 units per fixed frame along the normalized start-to-end direction;
    /// heading straight up adds 15 to y each frame. The bullet is held still while inHitChrIdSet
    /// has entries. It stops once x leaves -600..600 or y leaves -700..ARROW_LX3.
    /// </summary>
    private IEnumerator TexasTwisterMove(TexasTwisterInfo _execInfo, Vector3 startPos, Vector3 endPos)
    {
        _execInfo.isMoving = true;
        while (_execInfo.isMoving)
        {
            Vector2 bulletNowPos = BulletManager.GetBulletPos(_execInfo.bulletId);
            if (bulletNowPos.x < -600.0f || 600.0f < bulletNowPos.x)
            {
                break;
            }
            if (bulletNowPos.y < -700.0f || ARROW_LX3 < bulletNowPos.y)
            {
                break;
            }
            if (_execInfo.inHitChrIdSet.Count == 0f)
            {
                Vector3 moveVector = (endPos - startPos).normalized * 15f;
                BulletManager.SetBulletPos(_execInfo.bulletId, bulletNowPos + (Vector2)moveVector);
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        _execInfo.isMoving = false;
    }

    /// <summary>
    /// Creates the rope post under the parent of the attacker's head transform, on this object's
    /// layer. Its scale is ropePostEffectScale divided by the attacker's chrScale, so a scale of 1
    /// with chrScale 2 gives 0.5.
    /// </summary>
    private void TexasTwisterShowRopePost(TexasTwisterInfo _execInfo)
    {
        if (_execInfo.ropePostPrefab != null)
        {
            GameObject gameObject = Instantiate(_execInfo.ropePostPrefab, Vector3.one, Quaternion.LookRotation(Vector3.forward)) as GameObject;
            NGUITools.SetLayer(gameObject, base.gameObject.layer);
            gameObject.transform.parent = _execInfo.atkBall.G_BallHeadTrn.parent;
            gameObject.transform.Identify();
            gameObject.transform.localScale = _execInfo.ropePostEffectScale / _execInfo.atkStatus.chrScale;
            _execInfo.ropePostEffect = gameObject.GetComponent<TexasTwisterRopePostEffect>();
        }
    }

    /// <summary>
    /// Destroys the post's object; the ropePostEffect field itself is left set.
    /// </summary>
    private void TexasTwisterHideRopePost(TexasTwisterInfo _execInfo)
    {
        if (_execInfo.ropePostEffect != null)
        {
            Destroy(_execInfo.ropePostEffect.gameObject);
        }
    }

    /// <summary>
    /// With a margin of 200, the bounds are x from -500 to 500 and y from -460 to 640. Reaching any
    /// of them starts StopTexasTwister.
    /// </summary>
    private void TexasTwisterHideTornade(TexasTwisterInfo _execInfo, double _angleZ)
    {
        float margin = 200f;
        double turnedAngle = _angleZ;
        Vector2 bulletPos = BulletManager.GetBulletPos(_execInfo.bulletId);
        bool isOutOfBounds = false;
        if (bulletPos.x <= -300f - margin)
        {
            bulletPos.x = -300f - margin + 2f;
            turnedAngle = NikuMath.ChkTurnDir(turnedAngle, NIKU_ENUMS.NIKUDIR.RT);
            isOutOfBounds = true;
        }
        if (bulletPos.x >= 300f + margin)
        {
            bulletPos.x = 300f + margin - 2f;
            turnedAngle = NikuMath.ChkTurnDir(turnedAngle, NIKU_ENUMS.NIKUDIR.LT);
            isOutOfBounds = true;
        }
        if (bulletPos.y <= -260f - margin)
        {
            bulletPos.y = -260f - margin + 2f;
            turnedAngle = NikuMath.ChkTurnDir(turnedAngle, NIKU_ENUMS.NIKUDIR.UP);
            isOutOfBounds = true;
        }
        if (bulletPos.y >= 440f + margin)
        {
            bulletPos.y = 440f + margin - 2f;
            turnedAngle = NikuMath.ChkTurnDir(turnedAngle, NIKU_ENUMS.NIKUDIR.DW);
            isOutOfBounds = true;
        }
        if (isOutOfBounds)
        {
            StartCoroutine(StopTexasTwister(_execInfo));
        }
    }

    /// <summary>
    /// Waits one frame, pauses every COMBOSHARE bullet and fades this bullet's alpha from 1 to 0
    /// over 0.15 s. It then stops the bullets and resets alpha to 1, so the next use of the bullet
    /// starts visible.
    /// </summary>
    private IEnumerator StopTexasTwister(TexasTwisterInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        BulletManager.PoseTypeBullet(BulletManager.BULLETTYPE.COMBOSHARE);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            float value = NORVIRIX.Fade.Lerp(1.0f, 0.0f, _t, Easing.Linear);
            BulletManager.Instance.SetBaseBulletAlpha(_execInfo.bulletId, value, null);
        }, 0.15f));

        BulletManager.StopTypeBullet(BulletManager.BULLETTYPE.COMBOSHARE);
        BulletManager.Instance.SetBaseBulletAlpha(_execInfo.bulletId, 1.0f, null);
        yield break;
    }

    /// <summary>
    /// Checks all 20 ring slots. A target is hit when its distance to the attacker is at most its
    /// sizeH plus ropePostHitAreaRadius and no hit is stored for key 20 plus the bullet id. For
    /// example, sizeH 40 and radius 100 catch a target 130 away.
    /// </summary>
    private void TexasTwisterRopePostHitCheck(TexasTwisterInfo _execInfo)
    {
        for (int i = 0; i < 20; i++)
        {
            ChrStatus chrStatus = G_Ring.ChrList[i];
            if (chrStatus.isTargetChr())
            {
                int hitKey = 20 + _execInfo.bulletId;
                double distance = Vector3.Distance(chrStatus.nowpos, _execInfo.atkStatus.nowpos);
                if (distance <= chrStatus.sizeH + _execInfo.ropePostHitAreaRadius && !HitManager.chkHit(hitKey, i))
                {
                    StartCoroutine(TexasTwisterSetSkillHitEffect(_execInfo, _execInfo.atkId, i, chrStatus.nowpos2, 0.4f, _execInfo.atkStatus));
                }
            }
        }
    }

    /// <summary>
    /// Uses the same key and distance rule as the rope post check, measured from the bullet. Each
    /// hit is stored with setHit, so a character is hit only once per key. The effect appears at
    /// the midpoint between the character and the bullet.
    /// </summary>
    private void TexasTwisterTwisterHitCheck(TexasTwisterInfo _execInfo)
    {
        for (int i = 0; i < 20; i++)
        {
            ChrStatus chrStatus = G_Ring.ChrList[i];
            if (chrStatus.isTargetChr())
            {
                Vector2 bulletPos = BulletManager.GetBulletPos(_execInfo.bulletId);
                int hitKey = 20 + _execInfo.bulletId;
                double distance = Vector3.Distance(chrStatus.nowpos, bulletPos);
                if (distance <= chrStatus.sizeH + _execInfo.twisterHitAreaRadius)
                {
                    if (HitManager.chkHit(hitKey, i))
                    {
                        continue;
                    }
                    Vector3 pos2d = (chrStatus.nowpos + (Vector3)BulletManager.GetBulletPos(_execInfo.bulletId)) * 0.5f;
                    StartCoroutine(TexasTwisterSetSkillHitEffect(_execInfo, _execInfo.atkId, i, pos2d, 0.1f, _execInfo.atkStatus));
                    HitManager.setHit(hitKey, i, bulletPos);
                }
            }
        }
    }

    /// <summary>
    /// Puts the target in its damage pose and knocks it back, then adds it to inHitChrIdSet, which
    /// holds the twister still. Three hit effects and sounds play _wait seconds apart, about 0.3 s
    /// at 0.1. Afterwards the target is removed from the set, and its damage is calculated, added
    /// to totalDamage and displayed.
    /// </summary>
    private IEnumerator TexasTwisterSetSkillHitEffect(TexasTwisterInfo _execInfo, int _atkid, int _recid, Vector2 _pos, float _wait, ChrStatus _chrSts = null)
    {
        ChrStatus attackerStatus = G_Ring.ChrList[_atkid];
        ChrStatus receiverStatus = G_Ring.ChrList[_recid];
        SetCharaPat(_recid, NIKU_ENUMS.DISPPAT.DMAGE);
        receiverStatus.chrBall.SetKnockBack();
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        _execInfo.inHitChrIdSet.Add(_recid);
        G_BoundEffect.SetBoundValue(5.0);
        for (int i = 0; i < 3; i++)
        {
            _SetSkillHitEffect(attackerStatus.chrid, receiverStatus.chrid, _pos, _wait, false, false, attackerStatus, 1f, 1f, false);
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);
            yield return WaitForFixedSeconds(_wait);
        }
        
        G_BoundEffect.SetBoundValue(1.0);
        _execInfo.inHitChrIdSet.Remove(_recid);
        int skillDamage = (int)GetSkillDmage(_recid);
        skillDamage = (int)ACTUAL_SP_UpdateDmage(_recid, G_SklUseID, skillDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        _execInfo.totalDamage += skillDamage;
        SetHitDmagePos(_recid, _atkid, skillDamage, true, false, true);
    }

    public void PhaseSP_ElkHornTempest()
    {
        StartCoroutine(_PhaseSP_ElkHornTempest());
    }

    /// <summary>
    /// Runs the horn tempest skill in order: approach, collect nearby targets, stretch, throw, show
    /// the effect with a cut-in, spin, fall and hit. Damage is dealt in three animation callbacks,
    /// followed by falling to the floor, restoring the attacker and ending the turn.
    /// </summary>
    private IEnumerator _PhaseSP_ElkHornTempest()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        ElkHornTempestInfo execInfo = new ElkHornTempestInfo();
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        
        _ElkHornTempest_InitVariation(execInfo);
        if (execInfo.elkHornTempest == null)
        {
            SetPhaseSts(PHASE_STS.TURNEND);
            yield break;
        }
        yield return StartCoroutine(_ElkHornTempest_Approach(execInfo));
        // Nearby targets are collected after the approach, so their distances are measured from
        // the attacker's position at that point.
        ElkHornTempestGetOtherTarget(execInfo);
        _DispSpChrEffectJump(false, G_SklHitID);
        yield return StartCoroutine(_ElkHornTempest_Stretching(execInfo));
        yield return StartCoroutine(_ElkHornTempest_Throw(execInfo));
        _ElkHornTempest_ShowSkillEffect(execInfo);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);
        yield return StartCoroutine(StartToEndCutinCo(null, null, null));
        G_BoundEffect.SetBoundEx(20.0, 0.5f, true, 60, false);
        yield return StartCoroutine(execInfo.elkHornTempest.StartSpin(execInfo.rotationSpeed, execInfo.skillRadius));
        _StartSkillOnomatopoeia(G_SklUseID, 100f, 0f, true, 1f, 1f);
        yield return StartCoroutine(_ElkHornTempest_Fall(execInfo));
        G_BoundEffect.SetBoundFinish();
        G_BoundEffect.SetBoundEx(150.0, 0.005f, false, 1, false);
        // The x and y offsets of the hit effect are drawn independently from the same random
        // range.
        _ElkHornTempest_SetHitEffectPos(execInfo.hitEffectPrefab, execInfo.rcvStatus, UnityEngine.Random.Range(KUMO_ROT_MOVERT2Z, 30f),
            UnityEngine.Random.Range(KUMO_ROT_MOVERT2Z, 30f));
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
        execInfo.rcvBall.SetKnockBack();
        // The three damage callbacks add into this local through ref, and the sum is passed to
        // spMobAnaStart.
        int totalDamage = 0;
        yield return StartCoroutine(execInfo.elkHornTempest.DealDamageAnimation(
        () => {
            _ElkHornTempest_MainDamage(execInfo, ref totalDamage);
            G_BoundEffect.SetBoundEx(40.0, 0.001f, true, 1, false);
        },
        () => {
            _ElkHornTempest_OtherDamage(execInfo, ref totalDamage);
        },
        () => {
            _ElkHornTempest_FinalDamage(execInfo, ref totalDamage);
        }
        ));
        
        yield return StartCoroutine(_ElkHornTempest_FallToFloor(execInfo));
        yield return WaitForFixedSeconds(0.3f);
        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
        yield return StartCoroutine(execInfo.elkHornTempest.WaitForAnimationCompletion());
        StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, Easing.Linear));
        _ElkHornTempest_HideSkillEffect(execInfo);
        execInfo.atkBall.ChgChrIdleON();
        _DispSpChrEffectJump(true, G_SklHitID);
        // The main target and every collected target each get a zero-damage LAST update after the
        // animation has finished.
        ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        execInfo.OtherSts.ForEach(id => { ACTUAL_SP_UpdateDmage(id, G_SklUseID, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST); });
        SetHitDmagePos(G_SklHitID, G_SklUseID, 0, true, false, true);
        yield return StartCoroutine(spMobAnaStart(totalDamage));
        _ElkHornTempest_Cleanup(execInfo.rcvStatus);
        yield return StartCoroutine(_ElkHornTempest_MyChr_Cleanup(execInfo));
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Parents the effect under the attacker's G_TransChrBase on the attacker's layer. It is kept
    /// inactive until _ElkHornTempest_ShowSkillEffect turns it on, and the hit effect prefab is
    /// loaded here as well.
    /// </summary>
    private void _ElkHornTempest_InitVariation(ElkHornTempestInfo execInfo)
    {
        ChrBall atkBall = execInfo.atkStatus.chrBall;
        GameObject skillEffect = GetSkillEffect();
        // On a missing effect or failed instantiation, elkHornTempest stays unset and the phase
        // ends the turn without playing the skill.
        if (skillEffect == null)
        {
            return;
        }
        execInfo.elkHornTempestGameObject = (Instantiate(skillEffect, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject);
        if (execInfo.elkHornTempestGameObject == null)
        {
            return;
        }
        NGUITools.SetLayer(execInfo.elkHornTempestGameObject, atkBall.gameObject.layer);
        execInfo.elkHornTempestGameObject.transform.parent = atkBall.G_TransChrBase;
        execInfo.elkHornTempestGameObject.transform.Identify();
        execInfo.elkHornTempest = execInfo.elkHornTempestGameObject.GetComponentInChildren<HornTempest>();
        execInfo.elkHornTempestGameObject.SetActive(false);
        execInfo.hitEffectPrefab = _GetSpOtherEffectPrefab("HitEffect", "1");
    }

    /// <summary>
    /// Adds every target other than the user and the main target whose edge lies inside
    /// skillRadius, measured as distance minus sizeH. For example, at distance 250, sizeH 60 and
    /// radius 200, 190 is within 200, so it is added.
    /// </summary>
    private void ElkHornTempestGetOtherTarget(ElkHornTempestInfo execInfo)
    {
        for (int i = 0; i < 20; i++)
        {
            if (i != G_SklHitID && i != G_SklUseID)
            {
                ChrStatus chrStatus = G_Ring.ChrList[i];
                if (chrStatus.isTargetChr())
                {
                    double distance = Vector3.Distance(chrStatus.nowpos, execInfo.atkStatus.nowpos);
                    if (distance - chrStatus.sizeH <= execInfo.skillRadius)
                    {
                        execInfo.OtherSts.Add(i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hides the attacker's character and stops its back fire while the spinning effect replaces
    /// it; the shadow stays on.
    /// </summary>
    private void _ElkHornTempest_ShowSkillEffect(ElkHornTempestInfo execInfo)
    {
        ChrBall chrBall = execInfo.atkStatus.chrBall;
        chrBall.SetCharaDispOFF();
        chrBall.BackFireStop();
        chrBall.SetShadowON();
        execInfo.elkHornTempestGameObject.SetActive(true);
    }

    /// <summary>
    /// Undoes _ElkHornTempest_ShowSkillEffect; the shadow is turned on in both methods.
    /// </summary>
    private void _ElkHornTempest_HideSkillEffect(ElkHornTempestInfo execInfo)
    {
        ChrBall chrBall = execInfo.atkStatus.chrBall;
        chrBall.SetCharaDispON();
        chrBall.BackFireReStart();
        chrBall.SetShadowON();
        execInfo.elkHornTempestGameObject.SetActive(false);
    }

    /// <summary>
    /// Starts the hit effect without waiting, so the caller goes on with its next step.
    /// </summary>
    private void _ElkHornTempest_SetHitEffectPos(GameObject hitEffectPrefab, ChrStatus targetStatus, float offsetX, float offsetY)
    {
        StartCoroutine(_ElkHornTempest_PlayHitEffect(hitEffectPrefab, targetStatus, offsetX, offsetY));
    }

    /// <summary>
    /// Adds the hit effect under the particle effect's parent on its layer, placed at the target
    /// plus the offsets with a random z rotation from 0 to SD_ROT_RETURNJUMP. The effect is
    /// destroyed after Play finishes.
    /// </summary>
    private IEnumerator _ElkHornTempest_PlayHitEffect(GameObject hitEffectPrefab, ChrStatus targetStatus, float offsetX, float offsetY)
    {
        ElkHornTempestHitEffect elkHornHitEffect = NGUITools.AddChild(ParticleEffect.Instance.transform.parent.gameObject,
            hitEffectPrefab).GetComponent<ElkHornTempestHitEffect>();
        Transform hitTransform = elkHornHitEffect.gameObject.transform;
        NGUITools.SetLayer(elkHornHitEffect.gameObject, ParticleEffect.Instance.gameObject.layer);
        Vector2 hitPosition = targetStatus.nowpos2 + new Vector2(offsetX, offsetY);
        hitTransform.localPosition = hitPosition;
        hitTransform.localRotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0.0f, SD_ROT_RETURNJUMP));
        elkHornHitEffect.Init();
        
        yield return StartCoroutine(elkHornHitEffect.Play(PB_1ST_JUMP_HEIGHT));
        NGUITools.Destroy(elkHornHitEffect.gameObject);
    }
}
