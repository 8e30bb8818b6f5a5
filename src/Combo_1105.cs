/*
 * A tackle bullet with no visuals of its own: it hides the character and sets its parent scale to
 * twice the character size. Its hooks only wait, 0.1 seconds when turning up or down and 0.2
 * seconds after an attack.
 */
using UnityEngine;
using System.Collections;

public class Combo_1105 : DiamondDustBulletTackle
{
    #region モンハンの奴

    public void OnEnable()
    {
        Setup();
        StartCoroutine(CoPlayAnimation());
    }

    /// <summary>
    /// Empty, so enabling does nothing beyond the one fixed-update wait in CoPlayAnimation.
    /// </summary>
    public void Setup()
    {
    }

    private IEnumerator CoPlayAnimation()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    #endregion

    protected override void SetChrState(ChrStatus chrStatus){
        chrStatus.chrBall.SetCharaDispOFF();
    }

    protected override void SetBulletScale(ChrStatus chrStatus){
        float size = RingCashManager.GetCharaSize(chrStatus.getChrid()) * 2f;
	    transform.parent.localScale = Vector3.one * size;
    }

    // 立つとき
    protected override IEnumerator OnTurnUp()
    {
        yield return this.WaitForFixedSeconds(0.1f);
    }

    // 倒れるとき
    protected override IEnumerator OnTurnDown()
    {
        yield return this.WaitForFixedSeconds(0.1f);
    }

    // 攻撃後の硬直
    protected override IEnumerator OnAttackFinish()
    {
        yield return this.WaitForFixedSeconds(0.2f);
    }
}
