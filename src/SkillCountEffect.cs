/*
 * Replays a glow-light burst each time the object is enabled. Setup puts the light back to hidden,
 * half scale, no rotation and alpha 0 before starting the coroutine. The coroutine fades the light
 * in over 0.2 s and grows it to 1.5x over 0.4 s while a separate 0.8 s tween turns it 180°. After
 * the growth ends, it shrinks to 0.5x and fades out over 0.4 s, so both finish as the rotation
 * does.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// スキル開始直後のライト演出
/// </summary>
public class SkillCountEffect : MonoBehaviour
{


	#region エディター制御プロパティ
	[SerializeField] private ColorObject glowLight;
	#endregion

	public void OnEnable()
	{
		Setup();
	}

	/// <summary>
	/// アニメーション開始.
	/// </summary>
	public void Setup()
	{
		glowLight.gameObject.SetActive(false);
		glowLight.gameObject.transform.localScale = Vector3.one * 0.5f;
		glowLight.transform.localRotation = Quaternion.Euler(0 , 0, 0);
		glowLight.alpha = 0f;
		StartCoroutine(CoPlayAnimation());
	}

	private IEnumerator CoPlayAnimation()
	{
		yield return null;

		glowLight.gameObject.SetActive(true);
		glowLight.ChangeAlpha(toValue: 1f , duration: 0.2f);

		var tween = HOTween.To(glowLight.transform, duration: 0.4f
		 , parms: new TweenParms()
		 .Prop("localScale", Vector3.one * 1.5f)
		 .Ease(EaseType.Linear));

		HOTween.To(glowLight.transform, duration: 0.8f
		 , parms: new TweenParms()
		 .Prop("localRotation", Quaternion.Euler(0, 0, 180))
		 .Ease(EaseType.Linear));

		// Only the scale tween is awaited; the rotation keeps running into the shrink phase.
		yield return StartCoroutine(tween.WaitForCompletion());

		HOTween.To(glowLight.transform, duration: 0.4f
		 , parms: new TweenParms()
		 .Prop("localScale", Vector3.one * 0.5f)
		 .Ease(EaseType.Linear));

		glowLight.ChangeAlpha(toValue: 0f , duration: 0.4f);

	}
}
