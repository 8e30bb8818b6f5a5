/*
 * Prepares and ends a one-on-one special attack. Setup stores the receiver's skill damage and weak
 * hit result, hides its damage animation and effects, and creates the effect on the receiver's
 * head; it returns false when the effect script is missing. Exit is the only path shown that sets
 * TURNEND, and it runs whether or not setup succeeded.
 */
using UnityEngine;

public partial class SeqBattle{
  private bool ToppokiCoilSetup(ToppokiCoilInfo _sklInfo){
    StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
    _sklInfo.firstDamage = _sklInfo.rcvStatus.getSklDmage();
    _sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId);
    // The damage is worked out once at setup from the weak hit result, before any animation runs.
    _sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);
    _sklInfo.rcvStatus.chrLife.HideDamageAnime();
    _DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
    ToppokiCoilEffectChange(false, _sklInfo.atkId, _sklInfo.rcvId);

    _sklInfo.toppokiObject = new SpSkillEffect<ToppokiCoilEffect>(_sklInfo.rcvBall.G_BallHeadTrn.gameObject);
    // Returning false sends the caller straight to exit, which still destroys the effect object
    // and restores the hidden effects.
    if (_sklInfo.toppokiObject.script == null)
    {
      return false;
    }

    _sklInfo.toppokiObject.script.Setup();
    return true;
  }

  private void ToppokiCoilExit(SeqBattle.ToppokiCoilInfo _sklInfo){
    _sklInfo.toppokiObject.Destroy();
    _DispSpChrEffectJump(true, _sklInfo.atkId, _sklInfo.rcvId);
    ToppokiCoilEffectChange(true, _sklInfo.atkId);
    _sklInfo.atkStatus.clrStatusFlag(0x10000000ul);
    // The receiver's rotation, pose and effects are restored only if it is still alive after the
    // attack.
    if (isChrAlive(_sklInfo.rcvId)){
      _sklInfo.rcvBall.SetOffsetRotZ(0f);
      _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
      ToppokiCoilEffectChange(true, _sklInfo.rcvId);
    }

    SetPhaseSts(PHASE_STS.TURNEND);
  }
}
