/*
 * Plays a banner that slides in from the right, lets its text drift, and then slides out to the
 * left. AnimStart is the only entry point because OnEnable does nothing. _AnimationFlg is true
 * from Setup until the exit tweens finish, about 0.55 s plus one frame later.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class EnemyFirstTurnTextAnimation : MonoBehaviour
{
	[SerializeField]
	private ColorObject container;
	[SerializeField]
	private GameObject textContainer;
	
	public bool _AnimationFlg{ 
		get; 
		set;
	}

	public void OnEnable()
	{
	}
	
	void Awake()
	{
		_AnimationFlg = false;
	}
	
	public void AnimStart(){

		Setup();
	}
	
	/// <summary>
	/// The banner starts at x=100, squashed to 0.3 height and transparent, with its text offset to
	/// x=10.
	/// </summary>
	public void Setup()
	{
		
		container.gameObject.SetActive(false);
		container.gameObject.transform.localPosition = new Vector3(100, 100, 0);
		container.gameObject.transform.localScale = new Vector3(1, 0.3f, 1);
		container.alpha = 0.0f;
		
		textContainer.transform.localPosition = new Vector3(10, 0, 0);
		
		
		StartCoroutine(CoPlayAnimation());
		// The flag is set after StartCoroutine. This still happens before any tween, because the
		// coroutine first waits a frame.
		_AnimationFlg = true;
	}
	
	private IEnumerator CoPlayAnimation()
	{
		
		yield return null;
		
		container.ChangeAlpha(1.0f, 0.1f);
		container.gameObject.SetActive(true);
		HOTween.To(container.gameObject.transform, 0.1f, new TweenParms().Prop("localPosition", new Vector3(0, 100, 0)).Ease(Holoville.HOTween.EaseType.EaseOutSine));
		HOTween.To(container.gameObject.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one).Ease(Holoville.HOTween.EaseType.EaseOutSine));
		yield return new WaitForSeconds(0.1f);
		
		// The text drifts from x=10 to x=-20 over 0.35 s while the banner holds at its centre.
		HOTween.To(textContainer.transform, 0.35f, new TweenParms().Prop("localPosition", new Vector3(-20, 0, 0)).Ease(Holoville.HOTween.EaseType.Linear));
		
		yield return new WaitForSeconds(0.35f);
		
		// The exit mirrors the entry: the banner moves to x=-100, squashes back to 0.3 height and
		// fades out over 0.1 s.
		HOTween.To(container.gameObject.transform, 0.1f, new TweenParms().Prop("localPosition", new Vector3(-100, 100, 0)).Ease(Holoville.HOTween.EaseType.EaseInSine));
		HOTween.To(container.gameObject.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(1, 0.3f, 1)).Ease(Holoville.HOTween.EaseType.EaseInSine));
		container.ChangeAlpha(0.0f, 0.1f);
		yield return new WaitForSeconds(0.1f);

		_AnimationFlg = false;
	}
}
