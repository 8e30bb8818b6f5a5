/*
 * Plays the final-round banner. The text slams in from four times size, flashes white and back to
 * black, holds, then shrinks away. A fight sprite then pops up with a fading, expanding copy
 * behind it. Setup must run first: it sets every start state and raises AnimationFlg, which the
 * coroutine lowers about 1.39 s after its first frame.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class FinalRoundTextAnimation : MonoBehaviour
{
	[SerializeField]
	private GameObject root;

	[SerializeField]
	private MotionObject[] texts;

	[SerializeField]
	private UISprite[] textSprites;

	[SerializeField]
	private MotionObject fight;

	[SerializeField]
	private MotionObject fightAlpha;

	//アニメ中にtrue
	//終了したらALLF off
	public bool AnimationFlg { get; set; }

	private void Awake()
	{
		AnimationFlg = false;
	}

	public void Setup()
	{
		AnimationFlg = true;
		root.gameObject.SetActive(false);
		root.gameObject.transform.localScale = Vector3.one;

		for(int _i = 0; _i < texts.Length; _i++)
		{
			texts[_i].gameObject.SetActive(false);
			texts[_i].gameObject.transform.localScale = Vector3.one * 4.0f;
			texts[_i].gameObject.transform.localPosition = Vector3.zero;
		}

		fight.gameObject.SetActive(false);
		fight.gameObject.transform.localScale = Vector3.one * 0.3f;
		fight.alpha = 1.0f;

		fightAlpha.gameObject.SetActive(false);
		fightAlpha.gameObject.transform.localScale = Vector3.one;
		// fightAlpha starts at 0.8 alpha, so its later fade to 0 begins already partly
		// see-through.
		fightAlpha.alpha = 0.8f;

		for(int _i = 0; _i < textSprites.Length; _i++)
		{
			textSprites[_i].color = Color.black;
		}

		StartCoroutine(CoPlayAnimation());
	}

	private IEnumerator CoPlayAnimation()
	{
		yield return null;

		root.gameObject.SetActive(true);

		for(int _i = 0; _i < texts.Length; _i++)
		{
			texts[_i].gameObject.SetActive(true);
			HOTween.To(texts[_i].gameObject.transform, 0.1f,
				new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
		}
		// Waits 0.15 s for the 0.1 s pop, leaving a short beat before the flash.
		yield return new WaitForSeconds(0.15f);

		for(int _i = 0; _i < texts.Length; _i++)
		{
			HOTween.To(texts[_i], 0.05f,
				new TweenParms().Prop("color", Color.white).Ease(EaseType.Linear));
		}
		yield return new WaitForSeconds(0.05f);

		for(int _i = 0; _i < texts.Length; _i++)
		{
			HOTween.To(texts[_i], 0.1f,
				new TweenParms().Prop("color", Color.black).Ease(EaseType.Linear));
		}
		// The 0.6 s wait covers the 0.1 s fade to black plus a 0.5 s hold.
		yield return new WaitForSeconds(0.6f);

		HOTween.To(root.transform, 0.05f,
			new TweenParms().Prop("localScale", Vector3.one * 0.3f).Ease(EaseType.EaseOutCubic));
		yield return new WaitForSeconds(0.05f);

		root.SetActive(false);

		fight.gameObject.SetActive(true);
		HOTween.To(fight.gameObject.transform, 0.15f,
			new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
		// fightAlpha appears 0.04 s after fight, so the copy expands behind a fight sprite that is
		// already growing.
		yield return new WaitForSeconds(0.04f);

		fightAlpha.gameObject.SetActive(true);
		fightAlpha.ChangeAlpha(0.0f, 0.2f);
		HOTween.To(fightAlpha.gameObject.transform, 0.15f,
			new TweenParms().Prop("localScale", Vector3.one * 2.0f).Ease(EaseType.Linear));

		yield return new WaitForSeconds(0.5f);

		// The flag drops before fight's 0.3 s fade finishes, so code waiting on it continues while
		// fight is still fading out.
		AnimationFlg = false;
		fight.ChangeAlpha(0.0f, 0.3f);
	}
}
