/*
 * Fades a crack sprite in over the full duration while two effect sprites step through numbered
 * frames in lockstep and then fade out.
 */
using UnityEngine;
using System.Collections;

public class NemesisCrackAnimation : MonoBehaviour
{
    [SerializeField]
    protected UISprite Effect1;
    [SerializeField]
    protected UISprite Effect2;
    [SerializeField]
    protected UISprite CrackSprite;

    /// <summary>
    /// Format string filled with the frame number padded to three digits, so frame 1 becomes
    /// Eff1_001.
    /// </summary>
    [SerializeField]
    protected string Effect1Prefix = "Eff1_{0:D3}";
    
    [SerializeField]
    protected string Effect2Prefix = "Eff2_{0:D3}";
    [SerializeField]
    protected int frameNum = 5;

    public void Init()
    {
        CrackSprite.alpha = 0;
        Effect1.alpha = 0;
        Effect2.alpha = 0;
    }

    public IEnumerator PlayCrackAnimation(float duration)
    {
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            CrackSprite.alpha = NikuEase.Lerp(0, 1, _t, NikuEase.EASING.QuadOut);
        }, duration));

        // The duration is split into frameNum equal slots. With 1 s and 5 frames, frames 2 to 5
        // appear at 0.2 s steps, and the fade-out fills one more 0.2 s slot.
        float durationPerFrame = duration / frameNum;
        Effect1.spriteName = string.Format(Effect1Prefix, 1);
        Effect1.alpha = 1;
        Effect2.spriteName = string.Format(Effect2Prefix, 1);
        Effect2.alpha = 1;

        for (int frameNo = 2; frameNo <= frameNum; ++frameNo)
        {
            yield return this.WaitForFixedSeconds(durationPerFrame);
            Effect1.spriteName = string.Format(Effect1Prefix, frameNo);
            Effect2.spriteName = string.Format(Effect2Prefix, frameNo);
        }

        yield return NORVIRIX.Fade.FloatFade((_t) =>
        {
            float alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.QuadIn);
            Effect1.alpha = alpha;
            Effect2.alpha = alpha;
        }, durationPerFrame);
    }
}
