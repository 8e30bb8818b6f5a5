/*
 * Animates one flag of a multi-flag ability: a face that pops in and, on reverse, flies off in a
 * wave with trailing and blast particles. Forward grows faceBase from zero with a back-out
 * overshoot while fading it in over 0.3 s. Reverse waits 0.3 s, picks a random direction and sends
 * the face 600 units along it over 0.5 s. isUsed records which end the flag is in, false when
 * shown and true when gone, and Refresh turns that into the face alpha. The Reset and Skip methods
 * jump straight to either end state.
 */
using UnityEngine;
using System.Collections;
using System;

public class EvilGodPowerFlag : AbilityMultiFlag
{
    [SerializeField]
    protected Transform faceBase;

    [SerializeField]
    protected UISprite faceSprite;
    
	[SerializeField]
	private float startAngle;

	[SerializeField]
	private float endAngle;

	[SerializeField]
	private ParticleSystem tailParticle;

	[SerializeField]
	private ParticleSystem tailParticleAdditive;

	[SerializeField]
	private ParticleSystem blastParticle;

	[SerializeField]
	private ParticleSystem blastParticleAdditive;

	public override void Init()
	{
		base.Init();
		ResetForward();
	}

	protected override void ChrStatusBasedInit(ChrStatus _chrStatus)
	{
		base.ChrStatusBasedInit(_chrStatus);

		// All four particle transforms scale with the character so the effects match its size; a
		// chrScale of 1.5 gives (1.5, 1.5, 1.5).
		this.tailParticle.transform.localScale = Vector3.one * _chrStatus.chrScale;
		this.tailParticleAdditive.transform.localScale = Vector3.one * _chrStatus.chrScale;
		this.blastParticle.transform.localScale = Vector3.one * _chrStatus.chrScale;
		this.blastParticleAdditive.transform.localScale = Vector3.one * _chrStatus.chrScale;
	}
	
	protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
        (float _t) =>
        {
			var alpha = NikuEase.Lerp(0, 1, _t, NikuEase.EASING.CubicOut);
			var scale = NikuEase.Lerp(Vector3.zero, Vector3.one, _t, NikuEase.EASING.BackOut);
			
			this.faceBase.localScale = scale;
			this.faceSprite.alpha = alpha;
        }, 0.3f));

		// The flag counts as not used only once the pop-in has finished.
		this.isUsed = false;
    }

    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        yield return this.WaitForFixedSeconds(0.3f);

		this.blastParticle.gameObject.SetActive(true);
		this.blastParticleAdditive.gameObject.SetActive(true);

		// Random.Range with floats can return either bound, so the launch angle lies between
		// startAngle and endAngle inclusive. oscilationDir is perpendicular to the flight path and
		// carries the side-to-side wave.
		float angle = UnityEngine.Random.Range(this.startAngle, this.endAngle);
		Vector3 flyDir = Vector3.right.GetZRotated(angle).normalized;
		Vector3 oscilationDir = flyDir.GetZRotated(90).normalized;

		this.tailParticle.gameObject.SetActive(true);
		this.tailParticle.Play();
		this.tailParticleAdditive.gameObject.SetActive(true);
		this.tailParticleAdditive.Play();

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
        (float _t) =>
        {
            float offsetDistance = NikuEase.Lerp(0, 600, _t, NikuEase.EASING.QuadOut);
            float alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.QuadIn);
            Vector3 scale = NikuEase.Lerp(Vector3.one, Vector3.one * 5f, _t, NikuEase.EASING.QuadOut);
            float ossDegree = NikuEase.Lerp(0, 360, _t, NikuEase.EASING.Linear);
            // One full sine period spans the flight. At _t 0.25 ossDegree is 90 and the face is 75
            // units to one side, at 0.5 it is back on the line, and at 0.75 it is 75 units to the
            // other side.
            float ossAmplitude = Mathf.Sin(ossDegree * Mathf.Deg2Rad) * 75;

            this.faceBase.localPosition = 
                flyDir * offsetDistance +
                ossAmplitude * oscilationDir;

            this.faceBase.localScale = scale;
			this.faceSprite.alpha = alpha;
        }, 0.5f));

		// Only the tails are stopped here; the blast particle objects stay active until a Reset
		// turns them off.
		this.tailParticle.Stop();
		this.tailParticleAdditive.Stop();

        this.isUsed = true;
    }

    protected override void  ResetForward()
    {
		faceBase.localPosition = Vector3.zero;
		faceBase.localScale = Vector3.zero;
		faceSprite.alpha = 0;

		this.tailParticle.Stop();
		this.tailParticle.Clear();
		this.tailParticle.gameObject.SetActive(false);
		this.tailParticleAdditive.Stop();
		this.tailParticleAdditive.Clear();
		this.tailParticleAdditive.gameObject.SetActive(false);
		this.blastParticle.Stop();
		this.blastParticle.Clear();
		this.blastParticle.gameObject.SetActive(false);
		this.blastParticleAdditive.Stop();
		this.blastParticleAdditive.Clear();
		this.blastParticleAdditive.gameObject.SetActive(false);

		// The hidden start state counts as used, so Refresh keeps the face at alpha 0.
		isUsed = true;
    }

    protected override void ResetReverse()
    {
		faceBase.localPosition = Vector3.zero;
		faceBase.localScale = Vector3.one;
		faceSprite.alpha = 1;

		this.tailParticle.Stop();
		this.tailParticle.Clear();
		this.tailParticle.gameObject.SetActive(false);
		this.tailParticleAdditive.Stop();
		this.tailParticleAdditive.Clear();
		this.tailParticleAdditive.gameObject.SetActive(false);
		this.blastParticle.Stop();
		this.blastParticle.Clear();
		this.blastParticle.gameObject.SetActive(false);
		this.blastParticleAdditive.Stop();
		this.blastParticleAdditive.Clear();
		this.blastParticleAdditive.gameObject.SetActive(false);
		
        this.isUsed = false;
    }

    /// <summary>
    /// Skipping forward lands on the shown end state that ResetReverse builds, and skipping reverse
    /// lands on the hidden one.
    /// </summary>
    protected override void SkipForward()
    {
        ResetReverse();
    }

    protected override void SkipReverse()
    {
        ResetForward();
    }
    

    public override void Refresh()
    {
        // Restores only the face alpha from isUsed; position and scale are left alone.
        if(this.isUsed)
        {
            this.faceSprite.alpha = 0.0f;
        }
        else
        {
            this.faceSprite.alpha = 1.0f;
        }
    }
}
