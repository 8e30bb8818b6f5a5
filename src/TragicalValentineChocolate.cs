/*
 * Shows a chocolate block that can hold a copy of a character's head and then bursts. Setup takes
 * the optional character and clones its head sprite. PrepareChocolate then switches that clone to
 * a damage look or, when there is no character, shrinks the normalizer. Explode shakes the block,
 * swaps in a broken sprite, plays particles, runs the caller's callback and fades out. Init hides
 * the block by zeroing its scale and stops and clears the particles.
 */
using Beltelio;
using Beltelio.Scene;
using NORVIRIX;
using System;
using System.Collections;
using UnityEngine;

public class TragicalValentineChocolate : BaseScript
{
    [SerializeField] private MotionObject      motionObject;
    [SerializeField] private Transform     chocolateBase;
    [SerializeField] private Transform     normalizer;
    [SerializeField] private UISpriteChangeShader headCopy;
    [SerializeField] private UISprite      chocolateSprite;
    [SerializeField] private ParticleSystem chocolateParticle;

    [SerializeField] private Transform    shadowBase;
    [SerializeField] private ColorObject   shadowColor;

    private ChrStatus inside = null;

    public Vector3 ChocolatePosition
    {
        set { chocolateBase.localPosition = value; }
    }

    public Quaternion ChocolateRotation
    {
        set { chocolateBase.localRotation = value; }
    }

    public Vector3 ChocolateScale
    {
        set
        {
            chocolateBase.localScale = value;
            shadowBase.localScale    = value;
        }
    }

    public float ShadowAlpha
    {
        set { shadowColor.alpha = value; }
    }

    public override void Init()
    {
        chocolateBase.localScale = Vector3.zero;
        chocolateParticle.Stop();
        chocolateParticle.Clear();
    }

    public void Setup(ChrStatus _target = null)
    {
        if (_target == null)
        {
            // With no target, the head copy is hidden and inside is cleared, so PrepareChocolate
            // takes its other branch.
            headCopy.clonedSprite.enabled = false;
            inside = null;
            return;
        }

        inside = _target;
        headCopy.clonedSprite.enabled = true;
        // The normalizer takes the character's chrScale; for example, 1.2 gives (1.2,1.2,1.2),
        // which sizes the head copy by the character's scale.
        normalizer.localScale = Vector3.one * _target.chrScale;
        // Clones the head sprite using its atlas material's shader, under a name prefixed with
        // chocolate_.
        headCopy.Init(_target.chrBall.headSprite, _target.chrBall.headSprite.atlas.spriteMaterial.shader, "chocolate_" + _target.chrBall.name, 600);
    }

    public void PrepareChocolate()
    {
        if (inside != null)
        {
            headCopy.clonedSprite.spriteName = "damage_head";
        }
        else
        {
            normalizer.localScale = Vector3.one * 0.8f;
        }
    }

    public IEnumerator Explode(Action _act)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        motionObject.Setup();
        motionObject.ShakeLoop(20.0f, 0.01f);
        // The shake lasts 0.4 s before the break. The callback runs right after the particles
        // start, and after a 0.3 s pause the sprite and shadow fade out over 0.5 s.
        yield return this.WaitForFixedSeconds(0.4f);
        motionObject.ShakeStop();
        headCopy.clonedSprite.enabled = false;
        chocolateSprite.spriteName = "choko2";
        chocolateParticle.Play();
        _act.Call();
        yield return this.WaitForFixedSeconds(0.3f);
        yield return Fade.FloatFade(_t =>
        {
            var val = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.QuadIn);
            chocolateSprite.alpha = val;
            shadowColor.alpha     = val;
        }, 0.5f, linearF: false);
    }
}
