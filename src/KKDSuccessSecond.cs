/*
 * Plays a timed success sequence on a UI panel. SetUp puts every text, glow, shockwave and panel
 * back to a known start state, shows Base, and starts CoPlayAnimation. The coroutine has two
 * phases. First it stamps three texts in one at a time at their own offsets. Then it slams texts
 * in at the centre with glows, shakes of textContainer and sound effects, bursts glowTexts and two
 * shockwaves, and fades container out. ShockWaveFlg and OnFinishFlg are cleared by Awake and SetUp
 * and set partway through and at the end, so other code can poll progress. kajibaTexts and
 * kajibaTextsGlow need at least four entries and shockwaves at least two, or the fixed indexes go
 * out of range.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
public class KKDSuccessSecond : MonoBehaviour {
	
	[SerializeField]	private GameObject backFire;
	[SerializeField]	private ColorObject  glowTexts;
	[SerializeField]	private UIPanel container;
	[SerializeField]	private MotionObject textContainer;
	[SerializeField]	private ColorObject[] shockwaves;

	[SerializeField]	private ColorObject[] kajibaTextsGlow;
	[SerializeField]	private GameObject[] kajibaTexts ;

	[SerializeField]	private GameObject Base;
	[SerializeField]	private ColorObject blackPanel;

	/// <summary>
	/// Set true only as the last step of CoPlayAnimation, 0.05 s after container alpha is forced to
	/// 0.
	/// </summary>
	public bool OnFinishFlg{ get ;set;}
	/// <summary>
	/// Set true at the moment the first shockwave and glowTexts burst start.
	/// </summary>
	public bool ShockWaveFlg{ get ;set ;}

	public void OnEnable(){
	}
	/// <summary>
	/// Hides the effect pieces and Base so nothing is visible before SetUp runs.
	/// </summary>
	public void Awake(){
		container.alpha = 1.0f;
		backFire.SetActive(false);
		glowTexts.gameObject.SetActive(false);
		ShockWaveFlg =false;
		OnFinishFlg = false;
		if( Base != null){
			Base.SetActive(false);
		}
	}
	
	/// <summary>
	/// ContextMenu lets SetUp be triggered from the component's Inspector menu.
	/// </summary>
	[ContextMenu("Execute")]
	public void SetUp(){
		backFire.SetActive(false);
		if( blackPanel != null){
			blackPanel.alpha = 0.6f;
		}
		container.alpha = 1.0f;
		// The coroutine grows glowTexts to 2x and moves or scales the other pieces, so each value
		// is reset here for a replay to start from the same state.
		glowTexts.gameObject.transform.localScale = 	Vector3.one;
		glowTexts.gameObject.SetActive(false);
		// textContainer is zoomed to 2x at the end and shaken during the sequence, so both
		// position and scale are restored.
		textContainer.gameObject.transform.localPosition = Vector3.zero;
		textContainer.gameObject.transform.localScale = Vector3.one;
		for(int i=0; i<shockwaves.Length;i++){
			shockwaves[i].gameObject.SetActive(false);
			shockwaves[i].alpha = 1.0f;
			// Shockwaves end the sequence at 30x scale and faded out.
			shockwaves[i].gameObject.transform.localScale = 	Vector3.one;
		}
		

		for(int i=0; i<kajibaTextsGlow.Length;i++){
			kajibaTextsGlow[i].gameObject.SetActive(false);
			kajibaTextsGlow[i].alpha = 1.0f;
			kajibaTextsGlow[i].gameObject.transform.localScale = Vector3.one;
		}
		for(int i=0; i<kajibaTexts.Length;i++){
			kajibaTexts[i].gameObject.SetActive(false);
			kajibaTexts[i].gameObject.transform.localScale = Vector3.one;
			// Positions matter because the first phase places texts at offsets such as (175,-110).
			kajibaTexts[i].gameObject.transform.localPosition = Vector3.zero;
		}
		ShockWaveFlg = false;
		OnFinishFlg = false;
		
		if( Base != null){
			Base.SetActive(true);
		}

		StartCoroutine(CoPlayAnimation());
	}//end SetUp()
	
	private IEnumerator CoPlayAnimation(){
		
		// Waits one frame after SetUp before the 0.5 s pause.
		yield return null;
		yield return new WaitForSeconds(0.5f);
		
		kajibaTexts[0].gameObject.SetActive(true);
		// Each first-phase text starts at 4x at its own offset and is tweened to 2x in 0.1 s. The
		// coroutine waits on WaitForCompletion, so the glow step starts only after the text lands.
		kajibaTexts[0].gameObject.transform.localScale = Vector3.one * 4.0f;
		kajibaTexts[0].gameObject.transform.localPosition = new Vector3(175,-110,0);
		yield return StartCoroutine(HOTween.To(kajibaTexts[0].gameObject.transform,0.1f,new TweenParms().Prop("localScale",Vector3.one * 2.0f).Ease(EaseType.EaseOutBack)).WaitForCompletion());
		
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_79, 1.0f);
		kajibaTextsGlow[0].gameObject.SetActive(true);
		kajibaTextsGlow[0].ChangeAlpha(0.0f,0.2f,null,EaseType.Linear);
		// The glow grows to 1.5x over 0.2 s while ChangeAlpha takes it toward 0. Both the text and
		// its glow are then hidden before the next text.
		yield return StartCoroutine(HOTween.To(kajibaTextsGlow[0].gameObject.transform,0.2f,new TweenParms().Prop("localScale",Vector3.one * 1.5f).Ease(EaseType.EaseOutQuad)).WaitForCompletion());
		
		kajibaTexts[0].gameObject.SetActive(false);
		kajibaTextsGlow[0].gameObject.SetActive(false);

		yield return new WaitForSeconds(0.05f);

		kajibaTexts[1].gameObject.SetActive(true);
		kajibaTexts[1].gameObject.transform.localScale = Vector3.one * 4.0f;
		kajibaTexts[1].gameObject.transform.localPosition = new Vector3(0,-60,0);
		yield return StartCoroutine(HOTween.To(kajibaTexts[1].gameObject.transform,0.1f,new TweenParms().Prop("localScale",Vector3.one * 2.0f).Ease(EaseType.EaseOutBack)).WaitForCompletion());
		
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_79, 1.0f);
		kajibaTextsGlow[1].gameObject.SetActive(true);
		kajibaTextsGlow[1].ChangeAlpha(0.0f,0.2f,null,EaseType.Linear);
		yield return StartCoroutine(HOTween.To(kajibaTextsGlow[1].gameObject.transform,0.2f,new TweenParms().Prop("localScale",Vector3.one * 1.5f).Ease(EaseType.EaseOutQuad)).WaitForCompletion());
		
		kajibaTexts[1].gameObject.SetActive(false);
		kajibaTextsGlow[1].gameObject.SetActive(false);
		yield return new WaitForSeconds(0.05f);
		
		
		kajibaTexts[2].gameObject.SetActive(true);
		kajibaTexts[2].gameObject.transform.localScale = Vector3.one * 4.0f;
		kajibaTexts[2].gameObject.transform.localPosition = new Vector3(-185,-105,0);
		yield return StartCoroutine(HOTween.To(kajibaTexts[2].gameObject.transform,0.1f,new TweenParms().Prop("localScale",Vector3.one * 2.0f).Ease(EaseType.EaseOutBack)).WaitForCompletion());

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_79, 1.0f);
		kajibaTextsGlow[2].gameObject.SetActive(true);
		kajibaTextsGlow[2].ChangeAlpha(0.0f,0.2f,null,EaseType.Linear);
		yield return StartCoroutine(HOTween.To(kajibaTextsGlow[2].gameObject.transform,0.2f,new TweenParms().Prop("localScale",Vector3.one * 1.5f).Ease(EaseType.EaseOutQuad)).WaitForCompletion());
		
		kajibaTexts[2].gameObject.SetActive(false);
		kajibaTextsGlow[2].gameObject.SetActive(false);
		yield return new WaitForSeconds(0.1f);
		
		// The second phase shows texts centred at the origin, so the offsets from the first phase
		// are cleared first.
		for(int i=0;i<kajibaTexts.Length;i++){
			kajibaTexts[i].gameObject.transform.localPosition = Vector3.zero;
		}

		kajibaTexts[0].gameObject.SetActive(true);
		kajibaTexts[0].gameObject.transform.localScale = Vector3.one * 5.0f;
		// This tween is not waited on, so the next text starts after 0.1 s while this one is still
		// shrinking from 5x to 1x.
		HOTween.To(kajibaTexts[0].gameObject.transform,0.2f,new TweenParms().Prop("localScale",Vector3.one).Ease(EaseType.EaseInQuart));
		
		yield return new WaitForSeconds(0.1f);
		
		kajibaTexts[1].gameObject.SetActive(true);
		kajibaTexts[1].gameObject.transform.localScale = Vector3.one * 5.0f;
		HOTween.To(kajibaTexts[1].gameObject.transform,0.3f,new TweenParms().Prop("localScale",Vector3.one).Ease(EaseType.EaseInQuart));
		
		yield return new WaitForSeconds(0.1f);

		kajibaTextsGlow[0].gameObject.SetActive(true);
		// Alpha is set back to 1 because the first phase left this glow faded out by ChangeAlpha.
		kajibaTextsGlow[0].alpha = 1.0f;
		kajibaTextsGlow[0].ChangeAlpha(0.0f,0.2f,null,EaseType.Linear);
		HOTween.To(kajibaTextsGlow[0].gameObject.transform,0.2f,new TweenParms().Prop("localScale",Vector3.one * 1.2f).Ease(EaseType.EaseOutQuad));
		
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_79, 1.0f);
		// Each glow pop is paired with the same sound and a Shake on textContainer.
		textContainer.Shake(20.0f,null,0.1f);

		yield return new WaitForSeconds(0.1f);
		
		kajibaTexts[2].gameObject.SetActive(true);
		kajibaTexts[2].gameObject.transform.localScale = Vector3.one * 5.0f;
		HOTween.To(kajibaTexts[2].gameObject.transform,0.2f,new TweenParms().Prop("localScale",Vector3.one).Ease(EaseType.EaseInQuart));

		kajibaTextsGlow[1].gameObject.SetActive(true);
		kajibaTextsGlow[1].alpha = 1.0f;
		kajibaTextsGlow[1].ChangeAlpha(0.0f,0.2f,null,EaseType.Linear);
		HOTween.To(kajibaTextsGlow[1].gameObject.transform,0.2f,new TweenParms().Prop("localScale",Vector3.one * 1.2f).Ease(EaseType.EaseOutQuad));
		

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_79, 1.0f);
		textContainer.Shake(20.0f,null,0.1f);

		yield return new WaitForSeconds(0.05f);
		
		kajibaTexts[3].gameObject.SetActive(true);
		kajibaTexts[3].gameObject.transform.localScale = Vector3.one * 5.0f;
		HOTween.To(kajibaTexts[3].gameObject.transform,0.2f,new TweenParms().Prop("localScale",Vector3.one).Ease(EaseType.EaseInQuart));
		
		yield return new WaitForSeconds(0.05f);
		
		kajibaTextsGlow[2].gameObject.SetActive(true);
		kajibaTextsGlow[2].alpha = 1.0f;
		kajibaTextsGlow[2].ChangeAlpha(0.0f,0.2f,null,EaseType.Linear);
		HOTween.To(kajibaTextsGlow[2].gameObject.transform,0.2f,new TweenParms().Prop("localScale",Vector3.one * 1.2f).Ease(EaseType.EaseOutQuad));
		

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_79, 1.0f);
		textContainer.Shake(20.0f,null,0.1f);
		
		yield return new WaitForSeconds(0.1f);
		kajibaTextsGlow[3].gameObject.SetActive(true);
		kajibaTextsGlow[3].alpha = 1.0f;
		kajibaTextsGlow[3].ChangeAlpha(0.0f,0.2f,null,EaseType.Linear);
		HOTween.To(kajibaTextsGlow[3].gameObject.transform,0.2f,new TweenParms().Prop("localScale",Vector3.one * 1.2f).Ease(EaseType.EaseOutQuad));
		
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_79, 1.0f);
		textContainer.Shake(20.0f,null,0.1f);

		yield return new WaitForSeconds(0.2f);
		
		// Starts at index 3, so text 3 is set back to 5x and shrunk again, together with any later
		// entries, all at once.
		for(int i=3;i<kajibaTexts.Length;i++){
			kajibaTexts[i].gameObject.SetActive(true);
			kajibaTexts[i].gameObject.transform.localScale = Vector3.one * 5.0f;
			HOTween.To(kajibaTexts[i].gameObject.transform,0.2f,new TweenParms().Prop("localScale",Vector3.one).Ease(EaseType.EaseInQuart));
		}
		
		yield return new WaitForSeconds(0.2f);
		
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_80, 1.0f);
		textContainer.Shake(20.0f,null,0.1f);
		glowTexts.gameObject.SetActive(true);
		glowTexts.ChangeAlpha(0.0f,0.2f,null,EaseType.Linear);
		HOTween.To(glowTexts.gameObject.transform,0.2f,new TweenParms().Prop("localScale",Vector3.one * 1.2f).Ease(EaseType.EaseOutQuad));

		// Raised together with the first shockwave so observers can react in step with it.
		ShockWaveFlg = true;
		
		shockwaves[0].gameObject.SetActive(true);
		shockwaves[0].ChangeAlpha(0.0f,0.5f,null,EaseType.Linear);
		// Shockwave 0 grows to 30x over 0.5 s. Shockwave 1 starts 0.1 s later with a 0.4 s tween,
		// so both reach 30x at about the same time (0.1 + 0.4 = 0.5).
		HOTween.To(shockwaves[0].gameObject.transform,0.5f,new TweenParms().Prop("localScale",Vector3.one * 30.0f).Ease(EaseType.EaseOutQuart));
		
		yield return new WaitForSeconds(0.1f);
		
		shockwaves[1].gameObject.SetActive(true);
		shockwaves[1].ChangeAlpha(0.0f,0.4f,null,EaseType.Linear);
		HOTween.To(shockwaves[1].gameObject.transform,0.4f,new TweenParms().Prop("localScale",Vector3.one * 30.0f).Ease(EaseType.EaseOutQuart));
		backFire.SetActive(true);
		
		yield return new WaitForSeconds(1.5f);
		// After a 1.5 s hold, glowTexts is shown again at 0.6 alpha from 1x and tweened to 2x for
		// a second burst.
		glowTexts.alpha = 0.6f;
		glowTexts.gameObject.transform.localScale = Vector3.one * 1.0f;
		HOTween.To(glowTexts.gameObject.transform,0.5f,new TweenParms().Prop("localScale",Vector3.one * 2.0f).Ease(EaseType.EaseOutQuart));
		
		
		yield return new WaitForSeconds(0.05f);
		
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_65, 2.0f);

		// The text zoom and the container fade share a 0.45 s duration, and the wait below matches
		// it.
		HOTween.To(textContainer.gameObject.transform,0.45f,new TweenParms().Prop("localScale",Vector3.one * 2.0f).Ease(EaseType.EaseOutQuart));
		HOTween.To(container,0.45f,new TweenParms().Prop("alpha",0.0f).Ease(EaseType.Linear));
		if( blackPanel != null){
			blackPanel.ChangeAlpha(0.0f,0.45f,null,EaseType.Linear);
		}
		yield return new WaitForSeconds(0.45f);
		// Sets alpha to exactly 0 after the tween time so the panel ends fully transparent.
		container.alpha = 0.0f;
		yield return new WaitForSeconds(0.05f);
		
		OnFinishFlg = true;
	}//end CoPlayAnimation()
}
