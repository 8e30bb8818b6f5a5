/*
 * Plays a one-shot rank-up flash. StartAnimation activates the object, copies the rank text into
 * an animated label and starts a coroutine. The coroutine raises a clear shield, plays a HOTween
 * sequence, removes the shield, calls the stored callback and deactivates the object. The sequence
 * fades in the character panel, plays a sound effect, zooms the panel and whitens the screen, then
 * fades out, darkens the texture, and enlarges and fades the rank label.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using System;
using Beltelio;

public class OperationTopFlashAnimation : MonoBehaviour {
	[SerializeField]
	private UITexture whiteScreen;
	[SerializeField]
	private UIPanel panel;
	[SerializeField]
	private UITexture bonbeTexture;
	[SerializeField]
	private UIPanel bonbePanel;
	[SerializeField]
	private UILabel rankLabel;
	[SerializeField]
	private UILabel rankLabelAnimated;

	private Action onComplete;

	public void StartAnimation(Action onComplete = null) {
		gameObject.SetActive(true);
		this.onComplete = onComplete;
		// The animated label is reset on each run, because the previous run left it at scale 2 and
		// alpha 0.
		rankLabelAnimated.text = rankLabel.text;
		rankLabelAnimated.alpha = 1;
		rankLabelAnimated.transform.localScale = Vector3.one;
		StartCoroutine(ShowShield());
	}
	
	private void OnFinish() {
		onComplete.Call();
		gameObject.SetActive(false);
	}
	
	private IEnumerator ShowShield() {
		Singleton<ShieldManager>.Instance.ShowClearSuperShield();

		yield return StartCoroutine(ReleaseAnimation());

		Singleton<ShieldManager>.Instance.HideClearSuperShield();
		OnFinish();
	}

	private IEnumerator ReleaseAnimation() {
		panel.alpha = 0;
		panel.transform.localScale = new Vector3(0.25f,0.25f,1f);
		bonbeTexture.color = Color.white;
		bonbePanel.alpha = 0;
		// Start values are applied, then one frame passes before tweening.
		yield return YieldInstructionCache.WaitForEndOfFrame;

		var seq = new Sequence();
		seq.AppendInterval(0.2f);
		seq.Append(HOTween.To(bonbePanel,0.5f,new TweenParms().Prop("alpha", 1).Ease(EaseType.Linear)));
		seq.AppendCallback(() => {
			Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_85);
		});
		// Tweens started inside callbacks are not appended, so they run alongside the next
		// appended tween; the sequence waits only on appended tweens.
		seq.AppendCallback(() => {
			HOTween.To(panel.transform,0.5f,new TweenParms().Prop("localScale", new Vector3(5,5,1)));
			HOTween.To(whiteScreen,0.5f,new TweenParms().Prop("alpha", 1));
		});
		seq.Append(HOTween.To(panel,0.5f,new TweenParms().Prop("alpha", 1).Ease(EaseType.Linear)));
		seq.AppendCallback(() => {
			HOTween.To(whiteScreen,0.3f,new TweenParms().Prop("alpha", 0));
			HOTween.To(bonbeTexture,0.3f,new TweenParms().Prop("color", Color.black));
		});
		seq.Append(HOTween.To(panel,0.3f,new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear)));
		seq.AppendCallback(() => {
			HOTween.To(rankLabelAnimated.transform,0.3f,new TweenParms().Prop("localScale", new Vector3(2,2,1)).Ease(EaseType.Linear));
		});
		seq.Append(HOTween.To(rankLabelAnimated,0.3f,new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear)));
		
		seq.Play();
		// OnFinish therefore runs only after the whole sequence has completed.
		yield return seq.WaitForCompletion();
	}
}
