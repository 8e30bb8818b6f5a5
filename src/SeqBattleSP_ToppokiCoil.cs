/*
 * Starts the coroutine for a special attack that builds its info from the use and hit ids and
 * exits at once if setup fails. Otherwise it zooms in, runs the start, two bind stages with a
 * cut-in between them and the landing, zooms out and exits, which ends the turn.
 */
using System.Collections;
using UnityEngine;

public partial class SeqBattle{
  public void PhaseSP_ToppokiCoil(){
    this.StartCoroutine(ToppokiCoilMain());
  }

  private IEnumerator ToppokiCoilMain(){
    yield return YieldInstructionCache.WaitForFixedUpdate;

    var sklInfo = new ToppokiCoilInfo(G_SklUseID, G_SklHitID);

    if (ToppokiCoilSetup(sklInfo) == false){
      ToppokiCoilExit(sklInfo);

      yield break;
    }

    yield return RingCamera.Instance.zoomInChrCoroutine(sklInfo.rcvId, sklInfo.atkId);

    yield return this.StartCoroutine(ToppokiCoilStart(sklInfo));

    yield return this.StartCoroutine(ToppokiCoilBind1(sklInfo));

    yield return this.StartCoroutine(StartToEndCutinCo());

    yield return this.StartCoroutine(ToppokiCoilBind2(sklInfo));

    // The landing runs alongside the mob sequence, which starts one second in; it is awaited
    // before the camera zooms out.
    var retStatus = this.StartCoroutine(ToppokiCoilLanding(sklInfo));

    yield return this.WaitForFixedSeconds(1f);

    yield return this.StartCoroutine(spMobAnaStart(sklInfo.totalDamage));

    yield return retStatus;

    yield return RingCamera.Instance.zoomOutCoroutine();

    ToppokiCoilExit(sklInfo);
  }
}
