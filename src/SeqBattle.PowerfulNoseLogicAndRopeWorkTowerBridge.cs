/*
 * Coroutines that play two skill sequences on the ring by driving character positions frame by
 * frame. Each sequence waits one FixedUpdate and then hands a closure to Fade.FloatFade, which
 * receives a progress value x used as the weight for NikuEase.Lerp between fixed start and end
 * points. Damage is applied only after the motion ends. The skill info objects carry shared state:
 * _spInfo.totalDamage accumulates, and _SetRopeWorkTowerBridgeStan removes rcvId from hitIDList
 * for good.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Assertions;

using NORVIRIX;

using static NIKU_ENUMS;

//
// SP技演出用の便利クラス
//
public partial class SeqBattle : UIBase {

    /// <summary>
    /// Drops every touched character in from above while spinning it, then plays the impact sound,
    /// text and bounce, and applies each character's damage in turn.
    /// </summary>
    IEnumerator __StartPowerfulNoseLogic ( PowerfulNoseInfo _spInfo )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        {
            // The offset starts 1000 units above and is lerped to zero, so each ball falls onto
            // its real position.
            var beforePos = Vector2.up * 1000f;
            yield return this.WaitForFixedSeconds(0.5f);
            foreach (int chrID in _spInfo.moveParam.touchChrIdSet)
            {
                // These are started without waiting, so the shadows scale alongside the 0.7 second
                // fall.
                StartCoroutine( G_Ring.ChrList[chrID].chrBall.ShadowScaleIn(0.7f, 0, 0, 0, NORVIRIX.Easing.Linear) );
            }
            yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
                x => {
                    var pos = (Vector2)NikuEase.Lerp(beforePos, Vector2.zero    , x, NikuEase.EASING.Linear);
                    // 360 × 2.75 gives 990 degrees, two and three-quarter turns; at x = 0.5 the
                    // rotation is 495.
                    var rot = NikuEase.Lerp(0f, 360f * (2 + (3f / 4)), x, NikuEase.EASING.Linear);
                    foreach (int chrID in _spInfo.moveParam.touchChrIdSet)
                    {
                        var chrStatus = G_Ring.ChrList[chrID];
                        chrStatus.chrBall.SetOffsetPos(pos);
                        chrStatus.chrBall.SetOffsetRotZ(rot, false);
                    }
                },   0.7f, false
            ) );
        }


        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1.0f);
        _StartSkillOnomatopoeiaPosAssign(NIKU.RING_CENTER_POS2, 0f, 0f, 2f, 2f);
        G_BoundEffect.SetBoundEx(70, 0.5f, false, 15, false);

        int bossSlot = SeqBattle.GetBossSlot();

        // The value shown and added to totalDamage is the rise over the stored skill damage, for
        // example 200 now minus 120 before gives 80.
        foreach (int chrID in _spInfo.moveParam.touchChrIdSet) {
            var chrStatus = G_Ring.ChrList[chrID];
            _SetSkillHitEffect(_spInfo.atkId, chrID, chrStatus.nowpos, 0.25f, false, false, _spInfo.atkStatus, 1f, 1f, false);
            int previousDamage = chrStatus.getSklDmage();
            int currentDamage  = (int)ACTUAL_SP_UpdateDamageWithAddStatus(chrID, _spInfo.atkId, (int)GetSkillDmage(   chrID ), (int)_GetSkillHitNum(), HIT_COUNT_TYPE.LAST);
            int diffDamage     = currentDamage - previousDamage;
            SetHitDmagePos(chrID, _spInfo.atkId,  diffDamage, true,false,true);
            _spInfo.totalDamage += diffDamage;

            // Once a boss exists and is dead, the remaining characters get no hit effect or
            // damage; -1 means there is no boss slot.
            if (bossSlot != -1 && ( ! isChrAlive(bossSlot)))
            {
                break;
            }
        }
    }

    /// <summary>
    /// Slides the attacker and the hit characters toward the chosen side rope over 0.1 seconds
    /// while pulling the rope, applies damage, then holds for 1 second.
    /// </summary>
    IEnumerator _StopAtkChr ( RopeWorkTowerBridgeInfo _sklInfo )
    {
        //
        // 相手の移動を止め
        //
        yield return YieldInstructionCache.WaitForFixedUpdate;
        {
            // The side's normal rope is hidden while the replacement rope object is pulled in that
            // direction.
            NIKUDIR dir = ( _sklInfo.ringLeftFlg ) ? NIKUDIR.LT:NIKUDIR.RT;
                      RingRope.Instance.SetRopeDisp(dir, false);

            var hitSet = new Dictionary<int, Vector3>();
            var hitSetTo = new Dictionary<int, Vector3>();
            foreach (int id in _sklInfo.hitIDList)
            {
                hitSet.Add(id, G_Ring.ChrList[id].nowpos);

                // Hit characters are pushed past the rope line at ±300 by 1.5 sizeH; with sizeH 20
                // on the left this gives -330.
                var x = (_sklInfo.ringLeftFlg) ? -300 - (G_Ring.ChrList[id].sizeH * 1.5f) : 300 + (G_Ring.ChrList[id].sizeH * 1.5f);
                hitSetTo.Add(id, new Vector3(x, G_Ring.ChrList[id].nowpos.y ,G_Ring.ChrList[id].nowpos.z));
            }

            var atkSet = _sklInfo.atkPos;
            // The attacker stops inside the rope by sizeH + 2; with sizeH 20 on the right this
            // gives 278.
            var x2 = (_sklInfo.ringLeftFlg) ? -300 + _sklInfo.atkStatus.sizeH + 2: 300 - _sklInfo.atkStatus.sizeH- 2;
            var atkSetTo = new Vector3(x2, _sklInfo.atkPos.y, _sklInfo.atkPos.z);

            // The rope point starts at (±300, 85) and is pulled outward by 1.5 times the
            // receiver's sizeH, the same margin used for the hit characters.
            var ropeSet = new Vector2(_sklInfo.ringLeftFlg ? -300 :300, 85);
            var ropeSetTo = ropeSet + ((_sklInfo.ringLeftFlg) ? Vector2.left : Vector2.right) * (_sklInfo.rcvStatus.sizeH * 1.5f);

            // Start points are captured before the fade, so each frame lerps from the snapshot and
            // not from the already moved position.
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
                x => 
                {
                    _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(atkSet, atkSetTo, x, NikuEase.EASING.Linear), false);

                    foreach (int id in _sklInfo.hitIDList) {
                        G_Ring.ChrList[id].setNowPos(NikuEase.Lerp(hitSet[id], hitSetTo[id], x, NikuEase.EASING.Linear), false);
                    }

                    _sklInfo.ReplaceRopeObj.script.PullKumoRope(dir, NikuEase.Lerp(ropeSet, ropeSetTo, x, NikuEase.EASING.Linear));


                }, 0.1f, false));

            RopeWorkTowerBridgeUpdateDamage(_sklInfo);

            yield return this.WaitForFixedSeconds(1.0f);
        }
    }

    /// <summary>
    /// Flings the receiver and the other hit characters back off the rope with spin and a wave
    /// offset, bounces the rope, then shows damage for each of them.
    /// </summary>
    IEnumerator _SetRopeWorkTowerBridgeStan ( RopeWorkTowerBridgeInfo _sklInfo )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        List<Coroutine> groupCoroutineList = new List<Coroutine>();
        // The receiver gets its own fade below. Removing it keeps the group loop from moving it a
        // second time and drops it from hitIDList for later use.
        _sklInfo.hitIDList.Remove(_sklInfo.rcvId);

        // 回収対象をふっとばす
        float endRotate = ( _sklInfo.ringLeftFlg ) ? -450.0f:450.0f;
        // The receiver ends 1.5 rcvSize inside the rope line; rcvSize 20 on the left gives -270.
        float constPosX = _sklInfo.rcvSize * 1.5f;
        float endPosX = ( _sklInfo.ringLeftFlg ) ? (-300.0f + constPosX):(300.0f - constPosX);
        Vector3 beforePos = _sklInfo.rcvPos;
        Vector3 endPos = new Vector3(endPosX, _sklInfo.rcvPos.y, _sklInfo.rcvPos.z);

        // The vertical offset is shaped by QuadOutInWave and scaled to 100 units.
        Vector2 shakePos = ( Vector2.up * 100.0f );
        // A dead receiver is not animated, so only the group fade is waited on.
        if( isChrAlive(_sklInfo.rcvId) )
        {
            groupCoroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(
                     x => 
                     {     
                            _sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(beforePos, endPos,  x, NikuEase.EASING.Linear), false);
                            _sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0.0f,    endRotate,x, NikuEase.EASING.Linear), false);
                            _sklInfo.rcvBall.SetOffsetPos( (Vector2)NikuEase.LerpWave(Vector2.zero, shakePos, x, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0) );

                     }, 0.3f, false)));
        }

        List<Vector3> hitAfterPos = new List<Vector3>();
        List<Vector3> hitEndPos = new List<Vector3>();
        foreach(int hitedChrId in _sklInfo.hitIDList)
        {
            // hitAfterPos and hitEndPos are indexed in parallel with hitIDList, so that list must
            // stay unchanged while the fade runs.
            hitAfterPos.Add(G_Ring.ChrList[hitedChrId].nowpos);
            float constPosXHit = G_Ring.ChrList[hitedChrId].sizeH * 1.5f;
            float endPosXHit = ( _sklInfo.ringLeftFlg ) ? (-300.0f + constPosXHit):(300.0f - constPosXHit);

            //baseY:85.0f
            float constPosYHit = 0.0f;
            // The end Y falls on a random side of 85, between 2 and 4 sizeH away; sizeH 10 gives
            // about 105–125 or 45–65.
            float shiftBorderPosY = G_Ring.ChrList[hitedChrId].sizeH * 4.0f;
            float shiftRandPosY   = G_Ring.ChrList[hitedChrId].sizeH * 2.0f;

            if( NikuMath.GetRandBoolLogic() ) {
                constPosYHit = (float)NikuMath.GetRandFLogic(85.0f + shiftBorderPosY, 85.0f + shiftRandPosY);
            }else {
                constPosYHit = (float)NikuMath.GetRandFLogic(85.0f - shiftRandPosY, 85.0f - shiftBorderPosY);
            }

            hitEndPos.Add(new Vector3(endPosXHit, constPosYHit, G_Ring.ChrList[hitedChrId].nowpos.z));


        }
        groupCoroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(
                x => 
                {
                    for(int i=0; i<_sklInfo.hitIDList.Count; i++)
                    {
                        G_Ring.ChrList[ _sklInfo.hitIDList[i] ].setNowPos(NikuEase.Lerp( hitAfterPos[i], hitEndPos[i],  x, NikuEase.EASING.Linear), false);
                        G_ChrBall[ _sklInfo.hitIDList[i] ].SetOffsetRotZ(NikuEase.Lerp(0.0f,          endRotate  ,x, NikuEase.EASING.Linear), false);
                        G_ChrBall[ _sklInfo.hitIDList[i] ].SetOffsetPos( (Vector2)NikuEase.LerpWave(Vector2.zero, shakePos, x, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0) );
                    }

                }, 0.3f, false)));

        // ロープを表示する
        _sklInfo.ReplaceRopeObj.script.BoundOneKumoRope( (_sklInfo.ringLeftFlg) ? NIKUDIR.LT:NIKUDIR.RT );

        // Damage is shown only after both fades have finished.
        yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, groupCoroutineList);

        // ダメージ表示
        ACTUAL_SP_UpdateDamageWithAddStatus( _sklInfo.rcvId, _sklInfo.atkId, 0,0,HIT_COUNT_TYPE.LAST);
        // After the update with zero damage and zero hits, the receiver's result is shown,
        // followed by each remaining hit character's.
        SetHitDmagePos( _sklInfo.rcvId, _sklInfo.atkId, 0,false,false,true);
        foreach (int id in _sklInfo.hitIDList)
        {
            ACTUAL_SP_UpdateDamageWithAddStatus( id, _sklInfo.atkId, 0,0,HIT_COUNT_TYPE.LAST);
            SetHitDmagePos( id, _sklInfo.atkId, 0,false,false,true);
        }
    }
}
