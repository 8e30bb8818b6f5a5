/*
 * Plays a cut-in by swapping a texture image for a sprite animation. Init shows the texture and
 * hides the animation. AnimationPlay waits one frame and then 0.25 seconds, hides the texture,
 * shows the animation, waits for it to finish and hides it again. If either reference is unset,
 * the coroutine ends after the first frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Beltelio;
using Beltelio.Scene;

public class PerfectionBusterAnime : BaseScript
{
    [SerializeField]
    private UISpriteAnimation UiSpriteAnime; // UIアニメ
    [SerializeField]
    private GameObject        UITextureImage;

    // カットインシーン
    public override void OnEnable()
    {
        base.OnEnable();
    }

    public override void Init()
    {
        if (this.UITextureImage != null)
        {
            this.UITextureImage.SetActive(true);
        }

        if (this.UiSpriteAnime != null)
        {
            this.UiSpriteAnime.gameObject.SetActive(false);
        }
    }

    //-- Coroutine     ----------------------------------------
    public Coroutine AnimationPlay() { return StartCoroutine(_AnimationPlay()); }

    private IEnumerator _AnimationPlay()
    {
        // 描画の都合上
        yield return null;

        if(this.UITextureImage == null || this.UiSpriteAnime == null)
        {
            yield break;
        }
        else
        {
            // 演出の時間上、ここでウェイト
            yield return new WaitForSeconds(0.25f);

            // 一回切って処理を負荷軽減
            this.UITextureImage.SetActive(false);

            // 演出 開始
            this.UiSpriteAnime.gameObject.SetActive(true);

            // スプライトアニメーションが終わるまで待つ
            int wait = 100;
            // Capped at 100 frames, so the animation object is hidden after at most about 100
            // frames even if isPlaying stays true.
            while (this.UiSpriteAnime.isPlaying && (wait--) > 0)
            {
                yield return null;
            }

            this.UiSpriteAnime.gameObject.SetActive(false);
        }
    }
    //----------------------------------------  Coroutine    --
}
