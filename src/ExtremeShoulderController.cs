/*
 * Plays a shoulder cannon sequence: absorb particles, then spinning body sprite frames with a
 * side-to-side shake, then a front-facing shot sprite and cannon particles. Test shows that order
 * with its waits, and Init puts the sprite back to idle and stops both particle groups.
 */
using System.Collections;
using UnityEngine;

public class ExtremeShoulderController : MonoBehaviour
{
    [SerializeField] protected ParticleSystemAdapter Absorb;
    [SerializeField] protected ParticleSystemAdapter Cannon;
    [SerializeField] protected string IdleSpriteName = "ShoulderRotation_001";
    [SerializeField] protected string RotationSpriteFormat = "ShoulderRotation_{0:D3}";
    [SerializeField] protected string ShootSpriteName = "SholderFront";
    [SerializeField] protected UnityEngine.Transform BaseTransform;
    [SerializeField] protected UISprite BodySprite;
    [SerializeField] protected int FrameCount = 4;
    [SerializeField] protected int fps = 24;

    [ContextMenu("Test Animation")]
    private void TestAnimation()
    {
        StartCoroutine(Test());
    }

    public IEnumerator Test()
    {
        BodySprite.spriteName = IdleSpriteName;
        PlayAbsorbParticleEffects();
        yield return this.WaitForFixedSeconds(1.2f);
        yield return PlayShoulderSpinAnimation(0.6f);
        yield return this.WaitForFixedSeconds(0.2f);
        PlayCannonParticleEffects();
    }

    public void Init()
    {
        BodySprite.spriteName = IdleSpriteName;
        Absorb.ForEach(ps => ps.Stop());
        Cannon.ForEach(ps => ps.Stop());
    }

    public void PlayAbsorbParticleEffects()
    {
        // Stops any running system first, so each call restarts the effect from the beginning.
        Absorb.ForEach(ps =>
        {
            if (ps.isPlaying)
            {
                ps.Stop();
            }
            ps.Play();
        });
    }

    public IEnumerator PlayShoulderSpinAnimation(float duration, int shake = 6)
    {
        // The shake is started without being awaited, so it runs alongside the frame loop below
        // for the same duration.
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var move = ValtetecEase.LerpWave(-5f, 5f, _t, ValtetecEase.EASINGWAVE.LinearWave, shake * 1.0f, 0.25f);
            BaseTransform.localPosition = new Vector2(move, 0);
        }, duration, false));
        // Frames shown are fps times duration, rounded; with 24 fps and 0.6 s that is 14.4, which
        // rounds to 14.
        var totalFramePlayed = Mathf.RoundToInt(fps * duration);
        for (int i=1; i<=totalFramePlayed; ++i)
        {
            // i % FrameCount + 1 cycles 2, 3, 4, 1 with FrameCount 4, and the D3 format pads the
            // number to three digits, giving names such as ShoulderRotation_002.
            BodySprite.spriteName = string.Format(RotationSpriteFormat, i%FrameCount + 1);
            yield return this.WaitForFixedSeconds(1.0f / fps);
        }
        // After the spin the body is left on the shot sprite until something sets it back.
        BodySprite.spriteName = ShootSpriteName;
    }

    public void PlayCannonParticleEffects()
    {
        Cannon.ForEach(ps =>
        {
            if (ps.isPlaying)
            {
                ps.Stop();
            }
            ps.Play();
        });
    }
}
