/*
 * Plays a mask transition on a character as coroutines that callers run with StartCoroutine.
 * MaskOn drops a mask from 22 units above onto the character, flashes it, then fades the overlay
 * out while the character's head and body sprites fade back in. MaskOff fades the overlay in over
 * the character, lifts the mask away, then shows the character again. Each method sets its own
 * starting alphas and mask position, and calls _UpdateChrDisp while the character's sprites are
 * hidden.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Beltelio;

public class MadnessMaskEffect : MonoBehaviour {
	
	[SerializeField] public UIWidget baseWidget;
	
	[SerializeField] public UIWidget maskBaseWidget;
	
	[SerializeField] public UIWidget headWidget;
	[SerializeField] public UIWidget bodyWidget;
	[SerializeField] public UIWidget maskWidget;
	
	[SerializeField] public UIWidget maskFlashWidget;
	
	private static readonly Vector3 MaskUpPos = Vector3.up * 22f;
	
	public void Awake(){
		Initialize();
	}
	/// <summary>
	/// Only baseWidget is cleared here; MaskOn raises it to 1 and MaskOff fades it back in.
	/// </summary>
	public void Initialize(){
		baseWidget.alpha = 0f;
	}
	
	/// <summary>
	/// Tints the head, body and mask widgets; the flash and base widgets keep their own colours.
	/// </summary>
	public void SetColor(Color color){
		headWidget.color = color;
		bodyWidget.color = color;
		maskWidget.color = color;
	}
	
	public IEnumerator MaskOn(ChrStatus chrStatus){
		
		Debug.Log("MaskOn");
		
		baseWidget.alpha = 1f;
		// Starting the mask at MaskUpPos lets the tween below bring it down to zero; with
		// EaseInBack it first moves slightly further up before falling.
		maskBaseWidget.transform.localPosition = MaskUpPos;
		maskBaseWidget.alpha = 1f;
		maskFlashWidget.alpha = 0f;
		
		yield return this.WaitForFixedSeconds(0.1f);
		chrStatus.chrBall.headSprite.alpha = 0f;
		chrStatus.chrBall.bodySprite.alpha = 0f;
		
		yield return this.WaitForFixedSeconds(0.1f);
		
		var tweener = HOTween.To(maskBaseWidget.transform,0.4f,new TweenParms().Prop("localPosition",Vector3.zero).Ease(EaseType.EaseInBack));
		yield return StartCoroutine(tweener.WaitForCompletion());
		
		
		// 03
		SoundManagerUI.Instance.PlaySE(SeId.SE_147, 1f);
		// The two appended tweens play one after the other, so the flash rises to 1 in 0.2s and
		// falls back to 0 in the next 0.2s, 0.4s in all.
		Sequence sequenceFlash = new Sequence();
		sequenceFlash.Append(HOTween.To(maskFlashWidget,0.2f,new TweenParms().Prop("alpha",1f)));
		sequenceFlash.Append(HOTween.To(maskFlashWidget,0.2f,new TweenParms().Prop("alpha",0f)));
		sequenceFlash.Play();
		
		yield return StartCoroutine(sequenceFlash.WaitForCompletion());
		
		chrStatus.chrBall._UpdateChrDisp();
		yield return this.WaitForFixedSeconds(0.2f);
		
		// 04
		var alphaTweener = HOTween.To(baseWidget,0.3f,new TweenParms().Prop("alpha",0f).Ease(EaseType.Linear));
		HOTween.To(chrStatus.chrBall.headSprite,0.3f,new TweenParms().Prop("alpha",1f).Ease(EaseType.Linear));
		HOTween.To(chrStatus.chrBall.bodySprite,0.3f,new TweenParms().Prop("alpha",1f).Ease(EaseType.Linear));
		
		yield return StartCoroutine(alphaTweener.WaitForCompletion());
		
		yield return this.WaitForFixedSeconds(0.3f);
		
		SoundManagerUI.Instance.PlaySE(SeId.SE_26, 1f);
		SeqBattle.ShowStatusChangeText(NIKU_ENUMS.CHRBUFFTYPE.TOP);
	
		yield return this.WaitForFixedSeconds(1f);
	}
	
	public IEnumerator MaskOff(ChrStatus chrStatus){
		
		Debug.Log("MaskOff");
		
		baseWidget.alpha = 0f;
		maskBaseWidget.transform.localPosition = Vector3.zero;
		maskBaseWidget.alpha = 1f;
		maskFlashWidget.alpha = 0f;
		
		yield return this.WaitForFixedSeconds(0.1f);
		
		yield return this.WaitForFixedSeconds(0.1f);
		
		var alphaTweener = HOTween.To(baseWidget,0.3f,new TweenParms().Prop("alpha",1f).Ease(EaseType.Linear));
		HOTween.To(chrStatus.chrBall.headSprite,0.3f,new TweenParms().Prop("alpha",0f).Ease(EaseType.Linear));
		HOTween.To(chrStatus.chrBall.bodySprite,0.3f,new TweenParms().Prop("alpha",0f).Ease(EaseType.Linear));
		
		SoundManagerUI.Instance.PlaySE(SeId.SE_103, 1f);
		yield return StartCoroutine(alphaTweener.WaitForCompletion());
		
		yield return this.WaitForFixedSeconds(0.2f);
		var tweener = HOTween.To(maskBaseWidget.transform,0.2f,new TweenParms().Prop("localPosition",MaskUpPos).Ease(EaseType.Linear));
		yield return StartCoroutine(tweener.WaitForCompletion());
		
		yield return this.WaitForFixedSeconds(0.6f);
		
		// The head and body were faded to 0 above and are set back to 1 at once, after the
		// refresh.
		chrStatus.chrBall._UpdateChrDisp();
		chrStatus.chrBall.headSprite.alpha = 1f;
		chrStatus.chrBall.bodySprite.alpha = 1f;
	}
	
	
}
