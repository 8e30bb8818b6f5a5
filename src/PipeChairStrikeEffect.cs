/*
 * Sizes the effect and sets its facing. Setup scales the whole object and defaults to the left
 * direction, and SetDir mirrors only the image by flipping its X scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class PipeChairStrikeEffect : Beltelio.Scene.BaseScript
{
    [SerializeField]
    UISprite EffectImage = null;

    /// <summary>初期化</summary>
    public void Setup(float _scale)
    {
        transform.localScale = 
            new Vector3(_scale, _scale, 1f);
        SetDir(true);
    }

    /// <summary>方向をセットする</summary>
    public void SetDir(bool _isLeftF)
    {
        EffectImage.transform.localScale = 
            new Vector3(_isLeftF ? 1f : -1f, 1f, 1f);
    }
}
