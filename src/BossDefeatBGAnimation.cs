/*
 * Plays the boss-defeat background. On enable, Setup starts hiding the darkness panel on the
 * battle sequence's coroutine runner and resets the glow rings to 3x scale, opaque and hidden. The
 * coroutine fades the container in over 0.2s, then launches the glows 0.4s apart, each growing to
 * 13x and fading out over 0.65s.
 */
using UnityEngine;
using System.Collections;

using Holoville.HOTween;

public class BossDefeatBGAnimation : MonoBehaviour {
	// Inspector
	[SerializeField]
	ColorObject[] glowEffect;
	[SerializeField]
	UIPanel container;


	public void OnEnable() {
		Setup();
	}

	public void Setup() {
		SeqBattle.Instance.StartCoroutine(DarknessPanel.instance.HideIfNeeded(RingStatus.Instance.G_RingType));

		for(int i = 0; i < glowEffect.Length; i++)
		{
			glowEffect[i].gameObject.SetActive(false);
			glowEffect[i].gameObject.transform.localScale = Vector3.one * 3.0f;
			glowEffect[i].alpha = 1.0f;
		}
		container.alpha = 0.0f;

		StartCoroutine(CoPlayAnimation());
	}

	IEnumerator CoPlayAnimation() {
		// This sets HOTween's global default update type, so these tweens and later ones created
		// with the default keep running when the time scale is zero; the waits below also ignore
		// the time scale.
		HOTween.defUpdateType = UpdateType.TimeScaleIndependentUpdate;

		yield return YieldInstructionCache.WaitForFixedUpdate;
		// 背景フェードイン
		HOTween.To(container, 0.2f, new TweenParms().Prop("alpha", 1.0f).Ease(EaseType.Linear));

		for (int i = 0; i < glowEffect.Length; i++)
		{
			glowEffect[i].gameObject.SetActive(true);
			HOTween.To(glowEffect[i].gameObject.transform, 0.65f, new TweenParms().Prop("localScale", Vector3.one * 13.0f ).Ease(EaseType.EaseOutSine));
			glowEffect[i].ChangeAlpha(0.0f , 0.65f ) ;

			// The container starts fading out over 0.55s as the fourth glow (index 3) launches;
			// with fewer than four glows the container stays visible.
			if (i == 3)
			{
				HOTween.To(container, 0.55f, new TweenParms().Prop("alpha", 0.0f).Ease(EaseType.EaseInQuart));
			}

			yield return this.WaitForFixedSecondsIgnoreTimeScale(0.4f);
		}

	}
}
