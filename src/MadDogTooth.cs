/*
 * Biting teeth. On each enable both halves start hidden and transparent, 60 units above and below
 * the centre. On the next frame they fade in and snap together, hold for half a second, then fade
 * out.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;
using Holoville.HOTween;
using NORVIRIX;

public class MadDogTooth : BaseScript {
	
	[SerializeField]
	private ColorObject ToothUp;
	[SerializeField]
	private ColorObject ToothDown;
	
	public override void OnEnable () {
		base.OnEnable ();
		
		AnimationPlay();
	}
	
	private void AnimationPlay()
	{
		this.ToothUp.gameObject.SetActive(false);
		this.ToothUp.gameObject.transform.localPosition = new Vector3(0f,60f,0);
		this.ToothUp.alpha = 0;
		
		this.ToothDown.gameObject.SetActive(false);
		this.ToothDown.gameObject.transform.localPosition = new Vector3(0f,-60f,0);
		this.ToothDown.alpha = 0;
		
		base.StartCoroutine(this._AnimationPlay());
	}
	
	private IEnumerator _AnimationPlay()
	{
		// 準備
		yield return null;
		
		ToothUp.gameObject.SetActive(true);
		ToothDown.gameObject.SetActive(true);
		
		ToothUp.ChangeAlpha(1f, 0.03f);
		ToothDown.ChangeAlpha(1f, 0.03f);
		
		HOTween.To(this.ToothUp.transform, 0.15f, new TweenParms().Prop("localPosition", new Vector3(0f,0f,0)).Ease(EaseType.EaseOutBack));
		// The lower tooth stops at -10, not 0, so a 10-unit gap stays between the halves.
		HOTween.To(this.ToothDown.transform, 0.15f, new TweenParms().Prop("localPosition", new Vector3(0f,-10f,0)).Ease(EaseType.EaseOutBack));
		
		// The hold uses scaled time, unlike the fixed-time waits in the other effects.
		yield return new WaitForSeconds(0.5f);
		
		ToothUp.ChangeAlpha(0f, 0.03f);
		ToothDown.ChangeAlpha(0f, 0.03f);
		yield return new WaitForSeconds(0.03f);
		
		// Disables the two ColorObject components; their GameObjects stay active.
		ToothUp.enabled = false;
		ToothDown.enabled = false;
		yield break;
	}
}
