/*
 * Plays a short turn banner. Setup places the container off to the right, squashed to 0.3 height
 * and transparent. A coroutine then slides it to the centre while fading it in and unsquashing it,
 * scrolls the text from x 10 to -20, and sends the container out to the left. _AnimationFlg is
 * true from Setup until the last step, about 0.55 s plus one frame later.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class EnemyTurnTextAnimation : MonoBehaviour
{
	//アニメ中にtrue
	//終了したらALLF off
	public bool _AnimationFlg { get; set; }

	[SerializeField]
	private ColorObject container;

	[SerializeField]
	private GameObject textContainer;
	
	public void OnEnable()
	{
	}

	private void Awake()
	{
		_AnimationFlg = false;
	}

	public void AnimStart()
	{
		Setup();
	}

	public void Setup()
	{
		container.gameObject.SetActive(false);
		container.gameObject.transform.localPosition = new Vector3(100.0f, 100.0f, 0.0f);
		container.gameObject.transform.localScale = new Vector3(1.0f, 0.3f, 1.0f);
		container.alpha = 0.0f;
		textContainer.transform.localPosition = new Vector3(10.0f, 0.0f, 0.0f);

		StartCoroutine(CoPlayAnimation());

		// The coroutine first yields a frame, so raising the flag after StartCoroutine still
		// happens before the coroutine can clear it.
		_AnimationFlg = true;
	}

	private IEnumerator CoPlayAnimation()
	{
		yield return null;

		container.ChangeAlpha(1.0f, 0.1f);
		container.gameObject.SetActive(true);

		HOTween.To(container.gameObject.transform, 0.1f,
			new TweenParms().Prop("localPosition", new Vector3(0.0f, 100.0f, 0.0f)).Ease(EaseType.EaseOutSine));
		HOTween.To(container.gameObject.transform, 0.1f,
			new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutSine));
		yield return new WaitForSeconds(0.1f);

		HOTween.To(textContainer.transform, 0.35f,
			new TweenParms().Prop("localPosition", new Vector3(-20.0f, 0.0f, 0.0f)).Ease(EaseType.Linear));
		// Each wait matches its tween length, so the steps run in sequence: 0.1 s in, 0.35 s
		// scroll, 0.1 s out.
		yield return new WaitForSeconds(0.35f);
		HOTween.To(container.gameObject.transform, 0.1f,
			new TweenParms().Prop("localPosition", new Vector3(-100.0f, 100.0f, 0.0f)).Ease(EaseType.EaseInSine));
		HOTween.To(container.gameObject.transform, 0.1f,
			new TweenParms().Prop("localScale", new Vector3(1.0f, 0.3f, 1.0f)).Ease(EaseType.EaseInSine));
		container.ChangeAlpha(0.0f, 0.1f);

		yield return new WaitForSeconds(0.1f);
		_AnimationFlg = false;


	}
}
