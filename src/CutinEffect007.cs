/*
 * Runs one cut-in animation variant on top of the shared cut-in state machine. OnOpenUI shows the
 * UI and, after one fixed step, hides the panel and zeroes the X position. Setting
 * _CutinEffectInit lets the base FixedUpdate call CutinEffectInit, which resets every part to its
 * pre-animation state and enables the panel again. FixedUpdate then starts CoPlayAnimation once.
 * That coroutine zooms the character in, shows a rarity background, and covers a white flash while
 * the character picture changes. It then zooms back out and sets EXIT so the base can finish and
 * destroy the object.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// カットイン演出007.
/// </summary>
public class CutinEffect007 : CutinEffectBase
{
    
    //-------------------------------------------
    #region エディター制御プロパティ

    [SerializeField]
    protected UITexture WhiteFlashTexture;
    
    #endregion
    
    //-------------------------------------------
    #region 公開メソッド
    
    /// <summary>
    /// UI画面開始時の演出を定義.
    /// </summary>
    public override IEnumerator OnOpenUI( )
    {
        // The first fixed step is awaited before Show, so FixedUpdate can't act yet because
        // _CutinEffectInit is still false.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Show();

        int frame = 0;
        // Initialize always returns true, so the loop breaks on its first pass with frame at 0.
        for(; frame < 216000; frame++)
        {
            //初期化成功を確認
            _CutinEffectInit = Initialize();
            if(_CutinEffectInit){ break; }
            
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        
        if(!_CutinEffectInit)
        {
            Debug.LogWarning("[" + GetType().FullName + "]初期化失敗");
        }
        else
        {
            Debug.LogWarning("(" + frame + ")フレームで初期化成功");
        }

        yield break;
    }
    
    #endregion
    
    //-------------------------------------------
    #region プライベートメソッド
    
    /// <summary>
    /// 初期化処理
    /// </summary>
    private bool Initialize()
    {
        // The panel stays disabled until CutinEffectInit has reset every part, so no half-prepared
        // frame is drawn.
        CutinEffectPanel.enabled = false;
        _Transform.localPosition = new Vector3(0.0f, _Transform.localPosition.y, _Transform.localPosition.z);
        return true;
    }

    /// <summary>
    /// The base call runs first because it picks the texture source. In the non-my-page path it
    /// also applies the textures and marks sprites ready in the same call.
    /// </summary>
    protected override void CutinEffectInit()
    {
        base.CutinEffectInit();

        chara.gameObject.SetActive(false);
        name.gameObject.SetActive(false);
        bgEffect.gameObject.SetActive(false);
        bgEffect.Clear();
        charaAlpha.gameObject.SetActive(false);
        charaAlpha.alpha = 0.6f;
        charaAlpha.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // The character starts six times larger so CoPlayAnimation can shrink it to 1 as the
        // zoom-in.
        chara.transform.localScale = new Vector3(6.0f, 6.0f, 1.0f);
        whitePlate.gameObject.SetActive(true);
        whitePlate.alpha = 0.0f;

        // Every background is hidden and transparent; CoPlayAnimation fades in only the one chosen
        // by rarity.
        foreach(var item in bg)
        {
            item.gameObject.SetActive(false);
            item.alpha = 0.0f;
        }

        WhiteFlashTexture.alpha = 0.0f;
        CutinEffectPanel.enabled = true;
    }

    /// <summary>
    /// Steps are timed by fixed-time waits: 0.2 + 0.2 + 1.5 + 1.7 + 0.2 gives about 4.0 s from the
    /// first fixed step to EXIT.
    /// </summary>
    protected override IEnumerator CoPlayAnimation()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        PlaySound();

        chara.gameObject.SetActive(true);

        // The rarity picks a 1-based entry, clamped to the array. With five backgrounds, rarity 3
        // gives bg[2], 0 gives bg[0] and 9 gives bg[4].
        var bgMotionObject = bg[Mathf.Clamp(SkillRarity - 1, 0, bg.Length - 1)];
        bgMotionObject.gameObject.SetActive(true);

        HOTween.To(chara.gameObject.transform, duration: 0.2f
            , parms: new TweenParms()
            .Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f))
            .Ease(EaseType.EaseOutBack));
        bgMotionObject.ChangeAlpha(toValue: 1.0f , duration: 0.2f);

        bgEffect.gameObject.SetActive(true);
        bgEffect.Play();

        // This waits out the 0.2 s zoom and background fade before the afterimage starts.
        yield return this.WaitForFixedSeconds(0.2f);

        // The semi-transparent copy grows from 1x to 2x while fading from 0.6 to 0 over 0.4 s.
        charaAlpha.gameObject.SetActive(true);
        charaAlpha.ChangeAlpha(toValue: 0.0f , duration: 0.4f);
        HOTween.To(charaAlpha.gameObject.transform, duration: 0.4f
            , parms: new TweenParms()
            .Prop("localScale", new Vector3(2.0f, 2.0f, 1.0f))
            .Ease(EaseType.Linear));

        yield return this.WaitForFixedSeconds(0.1f);
        yield return this.WaitForFixedSeconds(0.1f);

        // The name appears 0.2 s after the afterimage starts, while that 0.4 s fade is still
        // running.
        name.gameObject.SetActive(true);
        HOTween.To(name.gameObject.transform, duration: 0.3f
            , parms: new TweenParms()
            .Prop("localScale", Vector3.one)
            .Ease(EaseType.Linear));
        name.Shake(20);

        yield return this.WaitForFixedSeconds(1.5f);
        //=被せる

        var sequence = new Sequence();
        //暗くする
        sequence.Append(
            HOTween.To(WhiteFlashTexture, 0.1f, new TweenParms()
               .Prop("alpha", 1.0f)
               .Ease(EaseType.EaseOutQuad))
            );

        // The swap runs between the flash-in (0.1 s to alpha 1) and the flash-out. The picture
        // therefore changes only while the white texture fully covers it.
        sequence.AppendCallback(() =>
            {
                //絵を替える
                var scale = (Vector2)CharaTexture.transform.localScale;    // 画像のサイズを保管しておく

                // The cast to Vector2 drops z, so the restored scale has z set to 0. The scale is
                // saved because MakePixelPerfect may change the transform.
                CharaTexture.mainTexture = HeroHoldTextureDict.GetTexture(subImage: "subimage1");
                CharaTexture.MakePixelPerfect();
                CharaTexture.transform.localScale = scale;  // サイズ代入

                CharaAlpahTexture.mainTexture = HeroHoldTextureDict.GetTexture(subImage: "subimage1");
                CharaAlpahTexture.MakePixelPerfect();
                CharaAlpahTexture.transform.localScale = scale; // サイズ代入
            }
        );

        sequence.Append(
            HOTween.To(WhiteFlashTexture, 0.5f, new TweenParms()
               .Prop("alpha", 0.0f)
               .Ease(EaseType.EaseInQuad))
            );

        // The whole sequence lasts 0.1 + 0.5 = 0.6 s and isn't awaited. The 1.7 s wait below holds
        // the new picture for about 1.1 s after it ends.
        sequence.Play();

        yield return this.WaitForFixedSeconds(1.7f);

        name.gameObject.SetActive(false);

        // The zoom-out mirrors the start: the scale goes back to 6x while the character and
        // background fade to 0 over 0.3 s.
        HOTween.To(chara.gameObject.transform, duration: 0.3f
            , parms: new TweenParms()
            .Prop("localScale", new Vector3(6.0f, 6.0f, 1.0f))
            .Ease(EaseType.EaseOutQuart));
        chara.ChangeAlpha(toValue: 0.0f, duration: 0.3f);

        bgMotionObject.ChangeAlpha(toValue: 0.0f, duration: 0.3f);

        whitePlate.gameObject.SetActive(true);
        whitePlate.ChangeAlpha(toValue: 1.0f, duration: 0.2f);

        yield return this.WaitForFixedSeconds(0.2f);

        // The character and particles are switched off only after the white plate has reached full
        // alpha, so the switch is hidden.
        chara.gameObject.SetActive(false);
        bgEffect.gameObject.SetActive(false);

        whitePlate.ChangeAlpha(toValue: 0.0f, duration: 0.5f);
        // EXIT makes the next base FixedUpdate run the finish handling and destroy this
        // GameObject. The 0.5 s plate fade above isn't awaited.
        _CutinEffectConf = CUTINEF_CONF_STS.EXIT;
    }
    
    #endregion
}
