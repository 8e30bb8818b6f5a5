/*
 * Like the other tackle bullets, hides the character and scales its parent from the character
 * size, here by 1.8518518. Instead of swapping sprites, it cross-fades the up and down sprites
 * over 0.5 seconds when turning up or down. Enabling it starts with the down sprite fully shown.
 */
using System.Collections;

using UnityEngine;

using NORVIRIX;

public class Combo_1103 : DiamondDustBulletTackle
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
        // Both sprites stay active and only alpha decides which one shows, so the fades in
        // OnTurnUp and OnTurnDown can blend them.
        upSprite.gameObject.SetActive(true);
        downSprite.gameObject.SetActive(true);
        downSprite.alpha = 1f;
        upSprite.alpha = 0f;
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
        float size = RingCashManager.GetCharaSize(chrStatus.getChrid()) * 1.8518518f;
	    transform.parent.localScale = Vector3.one * size;
    }

    // 立つとき
    protected override IEnumerator OnTurnUp()
    {
        yield return StartCoroutine(Fade.FloatFade(
            (_t) => {
                // The two alphas always sum to 1, so halfway through the fade each sprite is at
                // 0.5.
                upSprite.alpha   = _t;
                downSprite.alpha = 1 - _t;
            },
            0.5f
        ));
    }

    // 倒れるとき
    protected override IEnumerator OnTurnDown()
    {
        yield return StartCoroutine(Fade.FloatFade(
            (_t) => {
                upSprite.alpha   = 1 - _t;
                downSprite.alpha = _t;
            },
            0.5f
        ));
    }

    // 攻撃後の硬直
    protected override IEnumerator OnAttackFinish()
    {
        yield return this.WaitForFixedSeconds(0.3f);
    }
}
