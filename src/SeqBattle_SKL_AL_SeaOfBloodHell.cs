using System.Collections;
using UnityEngine;

public partial class SeqBattle
{
    public void PhaseSP_SeaOfBloodHell()
    {
        StartCoroutine(_PhaseSP_SeaOfBloodHell());
    }

    private IEnumerator _PhaseSP_SeaOfBloodHell()
    {
        // Short lead-in before the skill info is built.
        yield return this.WaitForFixedSeconds(0.5f);

        var sklInfo = new SeaOfBloodHellInfo(G_SklUseID, G_SklHitID);
        //終了条件満たしたら先抜けする
        if (!SeaOfBloodHellSetUp(sklInfo))
        {
            yield return StartCoroutine(SeaOfBloodHellExit(sklInfo));

            SetPhaseSts(PHASE_STS.TURNEND);

            yield break;
        }

        yield return StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(sklInfo.rcvId, sklInfo.atkId, 0.25f));
        yield return StartCoroutine(SeaOfBloodHellShootUp(sklInfo));
        yield return StartCoroutine(SeaOfBloodHellJunkAttack(sklInfo));
        yield return StartCoroutine(SeaOfBloodHellPutJunkHand(sklInfo));

        //荷物の手終わってからカットインのロジック
        yield return StartCoroutine(StartToEndCutinCo());

        yield return StartCoroutine(SeaOfBloodHellFallDownDamage(sklInfo));
        yield return StartCoroutine(SeaOfBloodHellAtkReturnRing(sklInfo));
        yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));
        yield return StartCoroutine(SeaOfBloodHellExit(sklInfo));

        SetPhaseSts(PHASE_STS.TURNEND);
    }
}
