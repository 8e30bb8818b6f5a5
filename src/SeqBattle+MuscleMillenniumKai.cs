/*
 * Animates a knockback skill that works against the ring edge at x = -300 on the left side or 300
 * on the right, as chosen by ringLeftFlg. The enumerator drags the attacker and every hit
 * character out past that edge and then applies damage. The coroutine throws the receiver and the
 * remaining hit characters back inside the edge, with a spin and a hop, before damaging them. Both
 * parts start with one fixed-update wait and capture start and goal positions once. Fade callbacks
 * then interpolate between those positions every frame, so hitIDList must not change while a fade
 * runs.
 */
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using UnityEngine;

public partial class SeqBattle
{
    private sealed partial class ale : System.IDisposable, IEnumerator, IEnumerator<object>
    {
        object IEnumerator.Current
        {
            get { return zrw; }
        }

        public bool MoveNext()
        {
            // The state is read and zrv is set to -1 before branching, so an unmatched state
            // returns false and ends the sequence. This covers 3 after the last step and -1 after
            // Dispose.
            var _state = zrv;
            zrv = -1;
            switch (_state)
            {
                case 0:
                    zrw = YieldInstructionCache.WaitForFixedUpdate;
                    zrv = 1;
                    return true;
                case 1:
                    // 必要情報収集
                    zrj = _sklInfo.ringLeftFlg ? NIKU_ENUMS.NIKUDIR.LT : NIKU_ENUMS.NIKUDIR.RT;

                    // zrj keeps the attack side for PullOut, and the rope on that side is hidden
                    // before anything moves.
                    RingRope.Instance.SetRopeDisp(zrj, false);

                    // 戻り開始位置格納
                    zrk = new Dictionary<int, Vector3>();
                    zrl = new Dictionary<int, Vector3>();
                    foreach (var _id in _sklInfo.hitIDList)
                    {
                        // Starts and goals are keyed by character id so PullOut can look them up
                        // per id, and a duplicate id in hitIDList would make Add throw.
                        zrk.Add(_id, zry.G_Ring.ChrList[_id].nowpos);

                        // リング外座標
                        var _goalx = _sklInfo.ringLeftFlg ? -300f - zry.G_Ring.ChrList[_id].sizeH * 1.5f : 300f + zry.G_Ring.ChrList[_id].sizeH * 1.5f;
                        // Each goal is 1.5 sizeH beyond the edge, with y and z kept: on the left
                        // with sizeH 10, goalx = -300 - 15 = -315.
                        zrl.Add(_id, new Vector3(_goalx, zry.G_Ring.ChrList[_id].nowpos.y, zry.G_Ring.ChrList[_id].nowpos.z));
                    }

                    zrp = new List<Coroutine>();
                    zrq = _sklInfo.atkPos;
                    // The attacker stops its own sizeH plus 2 inside the edge: on the right with
                    // sizeH 10, zrr = 300 - 10 - 2 = 288.
                    zrr = _sklInfo.ringLeftFlg ? -300f + _sklInfo.atkStatus.sizeH + 2f : 300f - _sklInfo.atkStatus.sizeH - 2f;
                    zrs = new Vector3(zrr, _sklInfo.atkPos.y, _sklInfo.atkPos.z);
                    // The rope point moves from the edge at height 85 outward by 1.5 times the
                    // receiver's sizeH, reaching (-315, 85) on the left with sizeH 10.
                    zrt = new Vector2(_sklInfo.ringLeftFlg ? -300f : 300f, 85f);
                    zru = zrt
                        + (_sklInfo.ringLeftFlg
                            ? Vector2.left * (_sklInfo.rcvStatus.sizeH * 1.5f)
                            : Vector2.right * (_sklInfo.rcvStatus.sizeH * 1.5f));

                    // Yielding the started coroutine means the next MoveNext runs only after the
                    // 0.1 s drag ends.
                    zrw = zry.StartCoroutine(Fade.FloatFade(PullOut, 0.1f, false));
                    zrv = 2;
                    return true;
                case 2:
                    // Damage comes only after the drag, and the following call finds state 3 and
                    // returns false.
                    zry.MuscleMillenniumKaiUpdateDamage(_sklInfo);
                    zrw = zry.WaitForFixedSeconds(1f);
                    zrv = 3;
                    return true;
            }
            return false;
        }

        public void Dispose()
        {
            zrv = -1;
        }

        public void Reset()
        {
            throw new System.NotSupportedException();
        }

        internal void PullOut(float _t)
        {
            // The rope call sits inside the loop, so it repeats once per hit id with the same
            // point and is never made when hitIDList is empty.
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(zrq, zrs, _t), false);
            foreach (var _id in _sklInfo.hitIDList)
            {
                zry.G_Ring.ChrList[_id].setNowPos(NikuEase.Lerp(zrk[_id], zrl[_id], _t), false);
                _sklInfo.kumoRopeEffect.PullKumoRope(zrj,
                    (Vector2)NikuEase.Lerp((Vector3)zrt, (Vector3)zru, _t));
            }
        }
    }

    private IEnumerator _MuscleMillenniumKaiKnockBack(MuscleMillenniumKaiInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The receiver gets its own animation, so it is taken out of the group loops, and Remove
        // changes nothing if it is absent.
        _sklInfo.hitIDList.Remove(_sklInfo.rcvId);

        var _coList = new List<Coroutine>();
        // The spin totals 450 degrees and is negative on the left. The receiver lands 1.5 sizeH
        // inside the edge, for example -300 + 15 = -285 on the left with sizeH 10.
        var _rotz = _sklInfo.ringLeftFlg ? -450f : 450f;
        var _rcvGoalx = _sklInfo.ringLeftFlg ? -300f + _sklInfo.rcvStatus.sizeH * 1.5f : 300f - _sklInfo.rcvStatus.sizeH * 1.5f;
        var _rcvStartPos = _sklInfo.rcvPos;
        var _rcvGoalPos = new Vector3(_rcvGoalx, _sklInfo.rcvPos.y, _sklInfo.rcvPos.z);

        // Only a living receiver is animated, but its damage below is applied either way.
        if (isChrAlive(_sklInfo.rcvId))
        {
            _coList.Add(StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    _sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(_rcvStartPos, _rcvGoalPos, _t, NikuEase.EASING.Linear), false);
                    _sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, _rotz, _t, NikuEase.EASING.Linear), false);
                    _sklInfo.rcvBall.SetOffsetPos((Vector2)NikuEase.LerpWave(
                        (Vector3)Vector2.zero,
                        (Vector3)(Vector2.up * 100f),
                        _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f));
                }, 0.3f, false)));
        }

        // 戻り開始位置格納
        var _startPosList = new List<Vector3>();
        var _goalPosList  = new List<Vector3>();
        // Both lists are filled in hitIDList order and read by index in the fade.
        foreach (var _id in _sklInfo.hitIDList)
        {
            var _chr = G_Ring.ChrList[_id];
            _startPosList.Add(_chr.nowpos);

            var _goalx = _sklInfo.ringLeftFlg ? -300f + _chr.sizeH * 1.5f : 300f - _chr.sizeH * 1.5f;
            var _goaly = 0f;
            // Each character lands above or below height 85 at random, 2 to 4 sizeH away, so sizeH
            // 10 gives y between 105 and 125 or between 45 and 65.
            if (NikuMath.GetRandBoolLogic())
            {
                _goaly = (float)NikuMath.GetRandFLogic(85f + _chr.sizeH * 4f, 85f + _chr.sizeH * 2f);
            }
            else
            {
                _goaly = (float)NikuMath.GetRandFLogic(85f - _chr.sizeH * 2f, 85f - _chr.sizeH * 4f);
            }
            _goalPosList.Add(new Vector3(_goalx, _goaly, _chr.nowpos.z));
        }

        _coList.Add(StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                for (int i = 0; i < _sklInfo.hitIDList.Count; i++)
                {
                    G_Ring.ChrList[_sklInfo.hitIDList[i]].setNowPos(NikuEase.Lerp(_startPosList[i], _goalPosList[i], _t, NikuEase.EASING.Linear), false);
                    G_ChrBall[_sklInfo.hitIDList[i]].SetOffsetRotZ(NikuEase.Lerp(0f, _rotz, _t, NikuEase.EASING.Linear), false);
                    G_ChrBall[_sklInfo.hitIDList[i]].SetOffsetPos((Vector2)NikuEase.LerpWave(
                        (Vector3)Vector2.zero,
                        (Vector3)(Vector2.up * 100f),
                        _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f));
                }
            }, 0.3f, false)));

        // The rope bound starts while both 0.3 s fades are still running.
        _sklInfo.kumoRopeEffect.BoundOneKumoRope(_sklInfo.ringLeftFlg ? NIKU_ENUMS.NIKUDIR.LT : NIKU_ENUMS.NIKUDIR.RT);

        // Waiting on the whole group ensures that all motion ends before any damage is applied.
        yield return this.WaitForCoroutineGroup(_coList);

        // The receiver is damaged first and then each remaining hit id, all counted as the last
        // hit.
        ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, 0, false, false, true);
        foreach (var _id in _sklInfo.hitIDList)
        {
            ACTUAL_SP_UpdateDamageWithAddStatus(_id, _sklInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(_id, _sklInfo.atkId, 0, false, false, true);
        }
    }
}
