/*
 * Plays an aura build-up around one of two character sprites. SetIsSuccess picks that sprite
 * (Gigio when true, Nils when false) and binds each aura clone to it with the outline shader.
 * Enabling the object resets the auras and hides the sprite. The in-animation slides aura pairs
 * inward while fading them up, shows the sprite and fades the auras out; the out-animation fades
 * the sprite away. A shared flag keeps the two animations from overlapping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 狭山許リットルオブ泣きの表示処理
/// </summary>
public class PowerfulNarayamaEffect : Beltelio.Scene.BaseScript
{
    private const float AuraOffsetW = 96f; // オーラの横ずれ距離

    //****************************************
    /// <summary>
    /// Auraの添え字列挙
    /// </summary>
    enum AuraIX
    {
        /// <summary>
        /// The order matches AuraInitPosX and the AuraSprite list: the left and right auras of the
        /// first pair, then those of the second pair.
        /// </summary>
        LT1,
        RT1,
        LT2,
        RT2
    }
    //****************************************

    [SerializeField]
    private Shader outlineShader;

    [SerializeField]
    private UISprite NilsSprite;

    [SerializeField]
    private UISprite GigioSprite;

    [SerializeField]
    private List<UISpriteChangeShader> AuraSprite = new List<UISpriteChangeShader>();

    /// <summary>
    /// Auraの初期配置座標。但し端の位置座標なので、Stayの表示座標からの相対値で求まる
    /// </summary>
    public static float[] AuraInitPosX = { -AuraOffsetW, AuraOffsetW, -AuraOffsetW, AuraOffsetW };

    /// <summary>
    /// アニメーション中フラグ
    /// </summary>
    private bool AuraAnimeF = false;

    /// <summary>
    /// 表示完了中フラグ
    /// </summary>
    public bool IsAuraAnime
    {
        get
        {
            return AuraAnimeF;
        }
    }

    /// <summary>
    /// 戦闘終了失敗フラグ
    /// </summary>
    public bool isSuccess = false;

    private UISprite BaseSprite
    {
        get
        {
            return (isSuccess) ? GigioSprite : NilsSprite;
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();

        // オーラ初期化
        AuraInitialize();
    }

    /// <summary>
    /// オーラの初期化
    /// </summary>
    private void AuraInitialize()
    {
        int i = 0;
        foreach (UISpriteChangeShader spr in AuraSprite)
        {
			// Each aura starts 96 units left or right of centre according to its index, so
			// AuraSprite can hold no more than the four positions in AuraInitPosX.
			spr.transform.localPosition = Vector3.right * AuraInitPosX[i++];
            spr.clonedSprite.alpha = 0.0f;
        }
        BaseSprite.transform.localPosition = Vector3.zero;
        BaseSprite.alpha = 0.0f;
    }

    public void SetIsSuccess( bool isSuccess ) {
        this.isSuccess = isSuccess;
        foreach ( UISpriteChangeShader spr in AuraSprite ) {
            spr.Init( BaseSprite, outlineShader, BaseSprite.name );
        }
    }

    /// <summary>
    /// アニメ開始
    /// </summary>
    public void PlayAuraAnimeIN()
    {
        // A call made while either animation is running is ignored rather than queued.
        if (!AuraAnimeF)
        {
            AuraAnimeF = true;
            StartCoroutine(AuraAnimeINCoroutine());
        }
    }

    public void PlayAuraAnimeOUT()
    {
        if (!AuraAnimeF)
        {
            AuraAnimeF = true;
            StartCoroutine(AuraAnimeOUTCoroutine());
        }
    }

    private IEnumerator AuraAnimeINCoroutine()
    {
        List<Coroutine> tmpCo = new List<Coroutine>();

        tmpCo.Add(StartCoroutine(_AuraSlideSub((int)AuraIX.LT1, (int)AuraIX.RT1)));
        yield return new WaitForSeconds(0.2f);

        tmpCo.Add(StartCoroutine(_AuraSlideSub((int)AuraIX.LT2, (int)AuraIX.RT2)));
        // The second pair starts 0.2 s after the first, and each slide takes 0.35 s, so this
        // returns at about 0.55 s. With the pause and the final fade, the whole run ends near
        // 0.965 s.
        yield return this.WaitForCoroutineGroup(tmpCo);

        yield return new WaitForSeconds(0.265f);

        BaseSprite.alpha = 1.0f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            float tmp = NORVIRIX.Fade.Lerp(1.0f, 0.0f, t, NORVIRIX.Easing.Linear);
            foreach (UISpriteChangeShader spr in AuraSprite)
            {
                spr.clonedSprite.alpha = tmp;
            }
        }, 0.15f));

        // Clearing the flag lets the next In or Out call start.
        AuraAnimeF = false;
    }

    private IEnumerator _AuraSlideSub(int stIX, int edIX)
    {
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            // The range is inclusive, so indices 0 to 1 and 2 to 3 each move one left aura and one
            // right aura.
            for (int i = stIX; i <= edIX; i++)
            {
				AuraSprite[i].transform.localPosition = NORVIRIX.Fade.Lerp(Vector3.right * AuraInitPosX[i], Vector3.zero, t , NORVIRIX.Easing.Linear);
                AuraSprite[i].clonedSprite.alpha = NORVIRIX.Fade.Lerp(0.0f, 1.0f, t, NORVIRIX.Easing.Linear);
            }
        }, 0.35f));
    }

    private IEnumerator AuraAnimeOUTCoroutine()
    {
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            float tmp = NORVIRIX.Fade.Lerp(1.0f, 0.0f, t, NORVIRIX.Easing.Linear);
            BaseSprite.alpha = tmp;
        }, 0.15f));

        AuraAnimeF = false;
    }
}
