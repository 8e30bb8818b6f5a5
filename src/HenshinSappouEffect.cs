/*
 * Ball effect that scales its base up to a chosen size and back down to one, hiding the spin
 * animation while it scales. SetTargetScale must be called before bumpupAnimation; otherwise the
 * target stays at one.
 */
using System.Collections;
using UnityEngine;
using NORVIRIX;
using Holoville.HOTween;

public class HenshinSappouEffect : MonoBehaviour
{
	[SerializeField] GameObject baseObj;
	[SerializeField] UISprite ballSprite;
	[SerializeField] UISpriteAnimation spinAnimation;

	Vector3 targetScale = Vector3.one;

	public void SetTargetScale(Vector3 scale)
	{
		this.targetScale = scale;
	}

	public IEnumerator bumpupAnimation()
	{
		spinAnimation.gameObject.SetActive(false);

		Sequence sequence = new Sequence();
		sequence.Append(HOTween.To(baseObj.transform, 0.5f, new TweenParms().Prop("localScale", targetScale).Ease(EaseType.EaseOutBack)));
		sequence.Play();
		yield return StartCoroutine(sequence.WaitForCompletion());
		// Only the grow path shows the spin again; after bumpdownAnimation the spin stays hidden.
		spinAnimation.gameObject.SetActive(true);
	}

	public IEnumerator bumpdownAnimation()
	{
		spinAnimation.gameObject.SetActive(false);

		Sequence sequence = new Sequence();
		sequence.Append(HOTween.To(baseObj.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear)));
		sequence.Play();
		yield return StartCoroutine(sequence.WaitForCompletion());

	}

	public void Update()
	{
		// Sets the ball's local Z rotation to minus this object's world Z rotation, so the ball
		// stays upright when its parent carries that same rotation.
		ballSprite.transform.localRotation = Quaternion.Euler(0f, 0f, -transform.rotation.eulerAngles.z);  
	}
}
