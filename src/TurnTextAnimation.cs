/*
 * Slides a banner in, drifts its text, then slides it out, but only when AnimStart or Setup is
 * called; enabling the object starts nothing. The container starts at x -100, squashed to 0.3
 * height and transparent, and reaches x 0 at full size over 0.1 s. The text then drifts from x 10
 * to 20 over 0.35 s. The container then leaves to x 100, squashing and fading over 0.1 s.
 * _AnimationFlg is true from Setup until that exit ends, so callers can poll it.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class TurnTextAnimation : MonoBehaviour
{
	[SerializeField]
	private ColorObject container = null;

	[SerializeField]
	private GameObject textContainer = null;

	#region アニメーション終了検知用プロパティ
	/// <summary>
	/// アニメーション終了検知のためのプロパティ。
	/// </summary>
	public bool _AnimationFlg {get;set;}
	#endregion


	#region MonoBehaviour実装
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
	#endregion


	#region Public
	/// <summary>
	/// 外部からの初期化処理。
	/// </summary>
	public void Setup()
	{
		container.gameObject.SetActive(false);
		container.gameObject.transform.localPosition = new Vector3(-100, 100, 0);
		container.gameObject.transform.localScale = new Vector3(1, 0.3f, 1);
		container.alpha = 0;
		textContainer.transform.localPosition = new Vector3(10, 0, 0);
		_AnimationFlg = true;

		StartCoroutine(CoPlayAnimation());
	}
	#endregion


	#region コルーチン
    private IEnumerator CoPlayAnimation()
    {
		// Waits one frame so the reset values apply before the tweens start from them.
		yield return null;
		
		container.ChangeAlpha(1, 0.1f);
		container.gameObject.SetActive(true);

		HOTween.To(container.gameObject.transform,
		           0.1f,
		           new TweenParms().Prop("localPosition", new Vector3(0, 100, 0))
		                           .Ease(EaseType.EaseOutSine));
		
		HOTween.To(container.gameObject.transform,
		           0.1f,
		           new TweenParms().Prop("localScale", Vector3.one)
		                           .Ease(EaseType.EaseOutSine));

		yield return new WaitForSeconds(0.1f);
		
		HOTween.To(textContainer.transform,
		           0.35f,
		           new TweenParms().Prop("localPosition", new Vector3(20, 0, 0))
		                           .Ease(EaseType.Linear));

		yield return new WaitForSeconds(0.35f);
		
		HOTween.To(container.gameObject.transform,
		           0.1f,
		           new TweenParms().Prop("localPosition", new Vector3(100, 100, 0))
					.Ease(EaseType.EaseInSine));
		
		HOTween.To(container.gameObject.transform,
		           0.1f,
		           new TweenParms().Prop("localScale", new Vector3(1, 0.3f, 1))
		                         .Ease(EaseType.EaseInSine));

		container.ChangeAlpha(0, 0.1f);
		
		yield return new WaitForSeconds(0.1f);
		// Cleared only after the exit's 0.1 s, so anyone polling sees the banner fully gone.
		_AnimationFlg = false;
    }
	#endregion
}
