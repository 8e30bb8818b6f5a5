/*
 * Runs a punch-rush combo whose punch count follows a clamped combo value, and starts a water-shot
 * combo by only setting its state. _StartCombo_RengeRush builds the effect object, plays
 * _RengeRushPunchAnim and cleans up, and every path ends in _EndCombo_RengeRush.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class ChrBall : UIPartsBase
{
    #region スパウトマイク
    public void SetCombo_RengeRush()
    {
        G_MoveWait = 0.0f;

        // レベルは4~1を運長補正で綺麗に収める
        G_AtcComLevel = RingCashManager.GetCharaComboValueB(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn);
        // The level is clamped to 1–4: a value of 0 becomes 1 and 7 becomes 4.
        if (G_AtcComLevel < 1)
        {
            G_AtcComLevel = 1;
        }
        else if (G_AtcComLevel > 4)
        {
            G_AtcComLevel = 4;
        }

        StartCoroutine(_StartCombo_RengeRush());
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    private IEnumerator _StartCombo_RengeRush()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // G_MoveWait was just set to 0, so this loop only delays if it is raised first. It counts
        // down by frame delta while stepping on fixed updates.
        while (G_MoveWait > 0.0f)
        {
            G_MoveWait -= Time.deltaTime;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        GameObject _ComboObj = _getComboPrefab(false);
        if (_ComboObj == null)
        {
            _EndCombo_RengeRush();
            yield break;
        }

        //リソース読み込み
        float _G_MoveWait = PolaNailAttackRadius;

        GameObject _tmpObj = null;
        RengeRush _tmpRengerush = null;
        
        // The retry budget comes from PolaNailAttackRadius. Each pass without an object subtracts
        // 1, and reaching 0 logs an error and ends the combo.
        while (true)
        {
            if (_tmpObj == null)
            {
                _tmpObj = Instantiate(_ComboObj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
                if (_tmpObj == null)
                {
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                }
            }

            if (_tmpObj != null)
            {
                //	すべてオーバーパーテイクルEffectの下に移動
                _tmpObj.transform.parent = OverParticleEffect.Instance.transform;
                // The object is reset and hidden under the overlay, and takes its layer so it
                // draws with it.
                _tmpObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                _tmpObj.transform.localPosition = Vector3.zero;
                _tmpObj.transform.localEulerAngles = Vector3.one;
                _tmpObj.transform.gameObject.SetActive(false);
                NGUITools.SetLayer(_tmpObj, OverParticleEffect.Instance.transform.gameObject.layer);

                _tmpRengerush = _tmpObj.GetComponent<RengeRush>();
                break;
            }

            _G_MoveWait--;
            if (_G_MoveWait <= 0.0f)
            {
                Debug.LogError("prefabみつからないんじゃぁ～～");
                _EndCombo_RengeRush();
                yield break;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // コンボが出る座標を更新
        _tmpObj.transform.localPosition = SeqBattle.GetCharaPosi(G_ObjIndex);

        // アニメーション開始
        _tmpObj.transform.gameObject.SetActive(true);
        // The object is shown at the caster's position only after setup completes.
        yield return StartCoroutine(_RengeRushPunchAnim(_tmpRengerush));

        // 片付ける
        _tmpObj.transform.gameObject.SetActive(false);

        if (_tmpObj != null)
        {
            Destroy(_tmpObj);
            _tmpObj = null;
        }

        _EndCombo_RengeRush();
    }

    private void _EndCombo_RengeRush()
    {
        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90.0f);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0f);
        SeqBattle.ClrComboUse(G_ObjIndex);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);
        SetConf(CONF_STS.CONF_READY, false);
    }

    private IEnumerator _RengeRushPunchAnim(RengeRush _rengerush)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Each level is a left punch with a shock wave and then a right punch, each followed by a
        // hit check after RR_PUNCH_ANIM_TIME, so level 3 gives six checks. The hit area is 90% of
        // RR_HITAREA. A null _rengerush still keeps the timing and the checks.
        int _punch_num = G_AtcComLevel;
        int _punch_area = (int)NikuMath.MulIntFloat(RR_HITAREA, 0.9f);

        while (_punch_num > 0)
        {
            if (_rengerush != null)
            {
                StartCoroutine(_rengerush._ShockWaveBigAnime());
                StartCoroutine(_rengerush._LeftPunchAnime());
            }

            yield return this.WaitForFixedSeconds(RR_PUNCH_ANIM_TIME);

            SeqBattle.Instance._RengeRushHitJudge(G_ObjIndex, _punch_area);

            if (_rengerush != null)
            {
                StartCoroutine(_rengerush._RightPunchAnime());
            }

            yield return this.WaitForFixedSeconds(RR_PUNCH_ANIM_TIME);

            SeqBattle.Instance._RengeRushHitJudge(G_ObjIndex, _punch_area);

            _punch_num--;

            yield return this.WaitForFixedSeconds(0.18f);   // 演出時間をだいぶ食ったため、最後のラッシュが終わってから次の動作に入るまで間を空けておく
        }
    }
    #endregion

    #region X文字水鉄砲
    /// <summary>
    /// Only clears the move wait and sets the CONF_XWATERBALLSTART state.
    /// </summary>
    public void SetCombo_XWaterBall()
    {
        G_MoveWait = 0.0f;

        SetConf(CONF_STS.CONF_XWATERBALLSTART, false);
    }
    #endregion
}
