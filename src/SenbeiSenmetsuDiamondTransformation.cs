/*
 * Turns a character into a diamond: a glow shrinks from scale 8 while brightening, the head and
 * body are tinted from black to shineColor, then the glow body is swapped for the diamond body and
 * the character's own body hidden. UserStatus must be set before Glow, because its setter binds
 * both shader changers to the character's sprites and Init reads it.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;
using Beltelio;
using Holoville.HOTween;

public class SenbeiSenmetsuDiamondTransformation : BaseScript {

	[SerializeField]
	private Transform glowBase = null;
	[SerializeField]
	private ColorObject glowCO = null;

	[SerializeField]
	private Shader whiteShader = null;

	[SerializeField]
	private UISpriteChangeShader headChanger = null;
	[SerializeField]
	private ColorObject headColor = null;

	[SerializeField]
	private UISpriteChangeShader bodyChanger = null;
	[SerializeField]
	private ColorObject bodyColor = null;

	[SerializeField]
	private Color shineColor;

	[SerializeField]
	private GameObject DiamondBody = null;
	[SerializeField]
	private GameObject GlowBody = null;

	[SerializeField]
	private ParticleSystemAdapter SparkleEffect = null;

	ChrStatus _userStatus = null;

	public ChrStatus UserStatus {
		set {
			_userStatus = value;

			headChanger.Init(_userStatus.chrBall.headSprite, whiteShader,
				"SunMuscle", 2);
			bodyChanger.Init(_userStatus.chrBall.bodySprite, whiteShader,
				"SunMuscle", 2);
		}
	}

	public override void Init ()
	{
		base.Init ();

		// Glow calls Init each time, so every run restarts from this state: a large transparent
		// glow, black tint, diamond hidden and the character body shown.
		glowBase.localScale = Vector3.one * 8;

		glowCO.alpha = 0;

		headColor.color = Color.black;
		bodyColor.color = Color.black;

		DiamondBody.SetActive(false);
		GlowBody.SetActive(true);

		_userStatus.chrBall.SetBodyDispON();

		SparkleEffect.ForEach ((fx) => {
			fx.Stop();
		});
	}

	public void	PlaySparkleBlastParticle()
	{
		SparkleEffect.ForEach ((fx) => {
			// Stopping first makes an effect that is already playing restart from its beginning.
			if(fx.isPlaying){
				fx.Stop();
			}
			fx.Play();
		});
	}

	public Coroutine	Glow(float _animationTime)
	{
		Init ();

		return StartCoroutine (Glow_Inner (_animationTime));
	}

	IEnumerator	Glow_Inner(float _animationTime)
	{
		// With 1 s the tint starts at 0.9 s and ends together with the shrink at 1.0 s; below 0.1
		// s the delay is 0 and the 0.1 s tint outlasts the run.
		float whiteOutDelay = Mathf.Max (0, _animationTime - 0.1f);

		HOTween.To (glowBase, _animationTime,
			new TweenParms ()
			.Prop ("localScale", Vector3.zero)
			.Ease (EaseType.EaseInCubic));

		HOTween.To (glowCO, _animationTime,
			new TweenParms ()
			.Prop ("alpha", 1f)
			.Ease (EaseType.EaseInCubic));

		yield return this.WaitForFixedSeconds (whiteOutDelay);

		HOTween.To (headColor, 0.1f,
			new TweenParms ()
			.Prop ("color", shineColor)
			.Ease (EaseType.Linear));

		HOTween.To (bodyColor, 0.1f,
			new TweenParms ()
			.Prop ("color", shineColor)
			.Ease (EaseType.Linear));

		yield return this.WaitForFixedSeconds (_animationTime - whiteOutDelay);

		GlowBody.SetActive(false);

		_userStatus.chrBall.SetBodyDispOFF();

		DiamondBody.SetActive(true);
	}
}
