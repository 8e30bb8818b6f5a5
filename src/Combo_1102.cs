/*
 * A bullet effect that hides the character, scales its parent to 2.2 times the character size and
 * shows either an up or a down sprite. It swaps the sprites instantly in its turn-up and turn-down
 * overrides, and enabling it resets it to the down sprite.
 */
using UnityEngine;
using System.Collections;

public class Combo_1102 : DiamondDustBulletTackle
{
    [SerializeField]
    private UISprite upSprite;
    [SerializeField]
    private UISprite downSprite;

    #region モンハンの奴


    public void OnEnable()
    {
        Setup();
        StartCoroutine(CoPlayAnimation());
    }



    public void Setup()
    {
        SetImage(false);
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
        // The size goes on the parent transform, so a character size of 10 gives a parent scale of
        // 22 on every axis.
        float size = RingCashManager.GetCharaSize(chrStatus.getChrid()) * 2.2f;
	    transform.parent.localScale = Vector3.one * size;
    }

    // 立つとき
    protected override IEnumerator OnTurnUp()
    {
        SetImage(true);
        yield return YieldInstructionCache.WaitForEndOfFrame;
    }

    // 倒れるとき
    protected override IEnumerator OnTurnDown()
    {
        SetImage(false);
        yield return YieldInstructionCache.WaitForEndOfFrame;
    }

    // 攻撃後の硬直
    protected override IEnumerator OnAttackFinish()
    {
        yield return this.WaitForFixedSeconds(0.3f);
    }

    private void SetImage(bool isUp)
    {
        // The two sprites are always set opposite, so exactly one of them shows.
        upSprite.gameObject.SetActive(isUp);
        downSprite.gameObject.SetActive(!isUp);
    }
}
