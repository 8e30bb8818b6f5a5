/*
 * Plays a skill animation: a mouthpiece is put on and knocked off, then absorbing particles run
 * while four healing bursts climb diagonally. Init clears everything through ResetForward. The
 * forward coroutine sequences the mouthpiece coroutines and the particle systems. SkipForward
 * jumps the mouthpiece to its final pose and clears all particles. Setting PrefabUser sizes the
 * four particle systems to the character.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 必殺技『有機物を吸って回復』アニメーションプレハブ
/// </summary>
public class DisasterMerryGoRoundCharaAnim : AbstractAnimatedObject
{
	[SerializeField]
	private DisasterMerryGoRoundMouthPiece mouthPiece;
	[SerializeField]
	private ParticleSystem exoticMatter;
	[SerializeField]
	private ParticleSystem exoticMatterAdditive;
	[SerializeField]
	private ParticleSystem healingMatter;
	[SerializeField]
	private ParticleSystem healingMatterAdditive;

	private ChrStatus prefabUser;

	/// <summary>
	/// キャラクター情報の設定
	/// </summary>
	public ChrStatus PrefabUser
	{
		set
		{
			prefabUser = value;

			// Each particle system gets a uniform scale equal to chrScale, so a character scale of
			// 1.5 makes every effect 1.5 times larger.
			exoticMatter.transform.localScale = Vector3.one * prefabUser.chrScale;
			exoticMatterAdditive.transform.localScale = Vector3.one * prefabUser.chrScale;
			healingMatter.transform.localScale = Vector3.one * prefabUser.chrScale;
			healingMatterAdditive.transform.localScale = Vector3.one * prefabUser.chrScale;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init()
	{
		base.Init();
	    
	    this.ResetForward();

	}

	#region アニメーション定義

	protected override void ResetForward()
	{
		this.mouthPiece.gameObject.SetActive(false);
		this.exoticMatter.Stop();
		this.exoticMatter.Clear();
		this.exoticMatterAdditive.Stop();
		this.exoticMatterAdditive.Clear();
		this.healingMatter.Stop();
		this.healingMatter.Clear();
		this.healingMatterAdditive.Stop();
		this.healingMatterAdditive.Clear();
	}

	protected override void ResetReverse()
	{
	}

	protected override IEnumerator AnimateForwardCoroutineImplementation()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		this.mouthPiece.gameObject.SetActive(true);
		// Each mouthpiece step is awaited: first the fade-in and slide up, then, 0.2 s later, the
		// grow, flip and bounce-back sequence.
		yield return this.mouthPiece.Equip();
		yield return this.WaitForFixedSeconds(0.2f);
		yield return 	this.mouthPiece.ReverseEquip();
		yield return this.WaitForFixedSeconds(0.2f);

		this.exoticMatter.Play();
		this.exoticMatterAdditive.Play();

		yield return this.WaitForFixedSeconds(0.7f);

		// Yielding the started coroutine suspends here until all four healing bursts finish, while
		// the absorbing particles keep emitting.
		yield return this.StartCoroutine(HealingAnimation());

		yield return this.WaitForFixedSeconds(0.2f);

		this.exoticMatter.Stop();
		this.exoticMatterAdditive.Stop();
	}

	private IEnumerator HealingAnimation()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Each burst starts at x = -35 and travels to x = 35, rising 17.5 in 0.2 s. Starting from
		// y = -35, the four passes end at y = -17.5, 0, 17.5 and 35.
		this.healingMatter.transform.localPosition = new Vector3(-35.0f, -35.0f);
		this.healingMatterAdditive.transform.localPosition = new Vector3(-35.0f, -35.0f);

		var curPos = this.healingMatter.transform.localPosition;
		var nextPos = new Vector3(35.0f, curPos.y + 17.5f);

		for (int i = 0; i < 4; i++)
		{
			this.healingMatter.Play();
			this.healingMatterAdditive.Play();

			yield return this.StartCoroutine(
				 NORVIRIX.Fade.FloatFade(
					 (_t) =>
					 {
						 var pos = NikuEase.Lerp(curPos, nextPos, _t, NikuEase.EASING.Linear);
						 this.healingMatter.transform.localPosition = pos;
						 this.healingMatterAdditive.transform.localPosition = pos;
					 }, 0.2f
				 )
			);


			curPos += Vector3.up * 17.5f;
			nextPos += Vector3.up * 17.5f;

			this.healingMatter.Stop();
			this.healingMatterAdditive.Stop();

			// There is no pause after the last burst; the caller adds its own 0.2 s wait.
			if (i < 3)
			{
				yield return this.WaitForFixedSeconds(0.2f);
			}
		}
	}

	protected override IEnumerator AnimateReverseCoroutineImplementation()
	{
		yield break;
	}
	

	/// <summary>
	/// Unlike ResetForward, skipping leaves the mouthpiece visible in its final flipped pose
	/// instead of hiding it.
	/// </summary>
	protected override void SkipForward()
	{
		this.mouthPiece.Skip();
		this.exoticMatter.Stop();
		this.exoticMatter.Clear();
		this.exoticMatterAdditive.Stop();
		this.exoticMatterAdditive.Clear();
		this.healingMatter.Stop();
		this.healingMatter.Clear();
		this.healingMatterAdditive.Stop();
		this.healingMatterAdditive.Clear();
	}

	protected override void SkipReverse()
	{
	}

	#endregion
}
