/*
 * Tears down the skill: drops the tusk references, destroys its object if present, zooms the
 * camera out, and resets rotation and gauges for both attackers. The hit character is restored
 * only while it is still alive.
 */
using UnityEngine;

public partial class SeqBattle : UIBase
{
    #region -----HellBlizzardCrash------------------------------------
    /// <summary>
    /// ヘルブリザードクラッシュ後片付け
    /// </summary>
    void _HellBlizzardCrash_CleanUp(HellBlizzardCrashInfo execInfo)
    {
        //----
        execInfo.Tusk = null;
        if (execInfo.TuskObject != null)
        {
            Destroy(execInfo.TuskObject);
        }
        // TuskObject is set to null whether or not there was an object to destroy.
        execInfo.TuskObject = null;

        //----
        RingCamera.ZoomOUT(0.25f);

        //----
        execInfo.atkMainBall.SetOffsetRotZ(0.0f, false);
        if (ChkMyClientEnemy(execInfo.atkMainId))
        {
            execInfo.atkMainLife.SetGuageDispON();
        }

        //----
        execInfo.atkSubBall.SetOffsetRotZ(0.0f, false);
        if (ChkMyClientEnemy(execInfo.atkSubId))
        {
            execInfo.atkSubLife.SetGuageDispON();
        }

        //----
        _DispSpChrEffectJump(true, G_SklUseID, G_TagRunID);

        //----
        ChrStatus rcvStatus = execInfo.rcvMainStatus;
        // A receiver that is no longer alive keeps its current rotation, pose, gauge and idle
        // state.
        if (rcvStatus.isEnemyAlive)
        {
            ChrBall rcvBall = rcvStatus.chrBall;
            rcvBall.SetOffsetRotZ(0.0f, false);
            SetCharaPat(rcvStatus.chrid, NIKU_ENUMS.DISPPAT.WAIT);
            if (ChkMyClientEnemy(rcvBall.G_ObjIndex))
            {
                rcvStatus.chrLife.SetGuageDispON();
            }
            _DispSpChrEffectJump(true, G_SklHitID);
            rcvBall.ChgChrIdleON();
        }
    }
    #endregion -----HellBlizzardCrash------------------------------------
}
