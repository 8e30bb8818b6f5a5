/*
 * Launches a capsule. PlayAnimation stores whether to drift sideways, resets the parts and starts
 * PlayAnimationExec. After 0.5s that coroutine plays a sound, shows the capsule, tweens the base
 * along X over 1s and plays the capsule animation, keeping the smoke active until its sprite
 * animation stops.
 */
using UnityEngine;
using System.Collections;

using Holoville.HOTween;

public class CapsuleLaunchAnimation : Beltelio.Scene.BaseScript
{
	[SerializeField]
	GameObject capsule;
	[SerializeField]
	GameObject baseObj;

	[SerializeField]
	CapsuleIcon capsuleIcon;
	[SerializeField]
	UISpriteAnimation smoke;

	// X軸にランダムで吹っ飛ぶ
	private bool isRandomSpeedX = false;

	public void SetHeroData(Niku.Models.Data.HeroData heroData, bool isRankup)
	{
		capsuleIcon.SetHeroData(heroData, isRankup);
	}

	public void InitAnimation()
	{
		capsule.SetActive(false);
		baseObj.transform.localPosition = Vector3.zero;
		smoke.gameObject.SetActive(false);
		smoke.Reset();
	}

	public void PlayAnimation(bool isRandomSpeedX = false)
	{
		this.isRandomSpeedX = isRandomSpeedX;
		InitAnimation();
		StartCoroutine(PlayAnimationExec());
	}

	public IEnumerator PlayAnimationExec() 
	{
		yield return new WaitForSeconds(0.5f);

		SoundManagerUI.Instance.PlaySE(SeId.SE_89, 1f);
		capsule.SetActive(true);

		// The sideways target is a random X between -1000 and 1000 local units; otherwise it is 0
		// and the base stays at the origin.
		float speedX = isRandomSpeedX ? UnityEngine.Random.Range(-1000.0f, 1000) : 0;
		HOTween.To(baseObj.transform, 1.0f, new TweenParms().Prop("localPosition" , Vector3.right * speedX ).Ease(EaseType.Linear) );

		smoke.gameObject.SetActive(true);
		capsule.GetComponent<Animation>().Play();
		// The end of the smoke animation marks the end of the coroutine; the capsule itself is
		// left visible.
		while(smoke.isPlaying)
		{
			yield return YieldInstructionCache.WaitForEndOfFrame;
		}
		smoke.gameObject.SetActive(false);
	}
}
