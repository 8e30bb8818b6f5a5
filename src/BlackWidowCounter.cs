/*
 * Shows a counter value, clamped to at most 10, as one number sprite plus an outline sprite. When
 * the object is active, the sprites are set after a coroutine waits for the counter atlas material
 * to load. When it is inactive, they are set at once.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;

public class BlackWidowCounter : BaseScript
{
    [SerializeField]
    private UISprite counterSprite;
    [SerializeField]
    private UISprite counterOutlineSprite;

    [SerializeField]
    private UISprite tens;
    [SerializeField]
    private UISprite ones;


    [SerializeField]
    private string numberSpriteNamePrefix;
    [SerializeField]
    private string numberOutlineSpriteNamePrefix;


    [SerializeField]
    private Vector3 tensPos = Vector3.left * 9.0f;
    [SerializeField]
    private Vector3 onesPos = Vector3.right * 9.0f;


    public BlackWidowCounter() {}


    //==================================================
    // Public Func
    //==================================================
    //カウンター数を設定
    public void SetCounterTo(int _counter)
    {
        // Negative values are ignored. Values above 10 are clamped, so 13 shows as 10.
        if (_counter < 0) return;
        if (_counter > 10) _counter = 10;


        // An inactive object cannot start coroutines, so in that case the sprites are set without
        // waiting.
        if (gameObject.activeSelf)
            StartCoroutine(WaitForAsset(_counter));
        else
            SetCounter(_counter);
    }


    //==================================================
    // Main Func
    //==================================================
    //------------------------------
    // Private Func
    //------------------------------
    //カウンターロード待ち
    IEnumerator WaitForAsset(int _counter)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // elapsed grows by a fixed 0.0234375 per FixedUpdate, not by real time. The loop waits at
        // most 214 steps, because 213 steps reach 4.992 and 214 steps reach 5.015. SetCounter then
        // runs even if the material is still null.
        float elapsed = 0.0f;
        //マテリアルのロードが終了するまで待つ
        while (counterSprite.atlas.spriteMaterial == null && elapsed < 5.0f)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
            elapsed += 0.0234375f;
        }

        SetCounter(_counter);
    }
    //カウンター設定
    private void SetCounter(int _counter)
    {
        string number = _counter.ToString();

        counterSprite.enabled = true;
        counterOutlineSprite.enabled = true;

        // The whole number becomes the suffix, so a prefix of "num_" with a counter of 10 gives
        // "num_10". MakePixelPerfect then sizes each sprite to its new image.
        counterSprite.spriteName = string.Format(numberSpriteNamePrefix + "{0}", number);
        counterSprite.MakePixelPerfect();

        counterOutlineSprite.spriteName = string.Format(numberOutlineSpriteNamePrefix + "{0}", number);
        counterOutlineSprite.MakePixelPerfect();
    }
    //スプライト名取得
    private string GetSpriteName(string _number)
    {
        // Builds the same main-sprite name that SetCounter uses.
        return string.Format(numberSpriteNamePrefix + "{0}", _number);
    }
}
