/*
 * Plays the tag-skill cutin. The black background fades in, and the two logo rows slide in from
 * opposite sides, shake and collapse. A silhouette then zooms in, springs back and shakes, and the
 * skill name drops in from five times its size. After two tutorial checks, the container fades out
 * and the screen ends in one of two transitions. SetHeroTagSpecialData must be called beforehand
 * so the textures and label colour are in place.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using Niku.Models.Data;

using Holoville.HOTween;

public class TagSkillGetAnimation : Beltelio.Scene.BaseScript
{
	public enum EndTransitionStyle
	{
		GameResultPage = 0,
		TrainingAnimationPage = 1
	}

	[SerializeField] UISprite blackBgSprite;
	[SerializeField] UISprite blueBgSprite;

	[SerializeField] UIWidget animationContainer;
	[SerializeField] MotionObject silhouette;
	[SerializeField] GameObject silhouetteShadow;
	[SerializeField] GameObject skillNameText;
	[SerializeField] MotionObject tagWazaGetMotionObj;
	[SerializeField] List<UISprite> tagWazaSprites;
	[SerializeField] List<UISprite> shuutokuSprites;
	[SerializeField] GameObject lineEffect;

	[SerializeField] List<UITexture> tagSpecialImageTextures;
	[SerializeField] UITexture tagSpecialLabelTexture;

	public void SetHeroTagSpecialData(TagSpecialData tagSpecialData) {
		var tagSpecial = tagSpecialData.id;
		// The textures are assigned inside the load callback, whenever it fires; the label colour
		// below is set straight away.
		Beltelio.Singleton<AssetBundleManager>.Instance.GetBattleTagHoldTextureDictionary (tagSpecial, (textureDict) => {
			foreach( UITexture imageTex in tagSpecialImageTextures ) {
				imageTex.mainTexture = textureDict.GetTexture("image");
				// The native size is applied first and then the shared scale, so the final size is
				// native size times Config.specialScale.
				imageTex.MakePixelPerfect ();
				imageTex.transform.localScale = Config.specialScale;
			}
			tagSpecialLabelTexture.mainTexture = textureDict.GetTexture("label");
			tagSpecialLabelTexture.MakePixelPerfect ();
			tagSpecialLabelTexture.transform.localScale = Config.specialScale;
		});
		tagSpecialLabelTexture.color = tagSpecialData.heroAttribute.GetCutinLabelColor();
	}

	void InitAnimation() {
		// Alpha 0 on black, so the later alpha tweens to 1 give opaque black.
		blackBgSprite.color = new Color32(0, 0, 0, 0);
		blueBgSprite.alpha = 0;
		silhouette.gameObject.SetActive (false);
		silhouetteShadow.SetActive (true);
		skillNameText.SetActive (false);
		lineEffect.gameObject.SetActive(false);

		animationContainer.alpha = 1;
		tagWazaGetMotionObj.gameObject.SetActive (true);
		tagWazaGetMotionObj.transform.localScale = Vector3.one;
		tagWazaSprites.ForEach ((aSprite) => {
			aSprite.transform.localPosition = Vector3.left * 800;
		});
		shuutokuSprites.ForEach((aSprite) => {
			aSprite.transform.localPosition = Vector3.right * 800;
		});
		// The first zoom grows the silhouette from nothing.
		silhouette.transform.localScale = Vector3.zero;
	}


	public IEnumerator PlayAnimation(EndTransitionStyle trainsitionStyle = EndTransitionStyle.GameResultPage) {
		InitAnimation ();       
		yield return YieldInstructionCache.WaitForEndOfFrame;

		// Each WaitForCompletion waits only on the tween last stored here.
		Tweener tween = null;

		//bg black
		tween = HOTween.To (blackBgSprite, 0.8f, new TweenParms()
			.Prop ("alpha", 1f)
			.Ease (EaseType.Linear)
			);
		yield return StartCoroutine (tween.WaitForCompletion ());
		
		blueBgSprite.alpha = 1;

		//logo
		for (int i = 0; i < tagWazaSprites.Count; i++) {
			var aSprite = tagWazaSprites [i];
			// The delay staggers the sprites; the third sprite (i = 2) starts at 0.1 s and arrives
			// at 0.3 s. The sound plays once per sprite at loop time, not at each sprite's delayed
			// start.
			tween = HOTween.To(aSprite.transform, 0.2f, new TweenParms()
				.Prop("localPosition", Vector3.one)
				.Ease(EaseType.Linear)
				.Delay(0.05f * i)
				);
			SoundManagerUI.Instance.PlaySE(SeId.SE_79);
		}
		for (int i = 0; i < shuutokuSprites.Count; i++) {
			var aSprite = shuutokuSprites [i];
			HOTween.To(aSprite.transform, 0.2f, new TweenParms()
				.Prop("localPosition", Vector3.one)
				.Ease(EaseType.Linear)
				.Delay(0.05f * i)
				);
			SoundManagerUI.Instance.PlaySE(SeId.SE_79);
		}
		// The last stored tween is the final left-side sprite's, so the wait tracks that row. A
		// right-side row with more sprites has later delays and can still be moving afterwards.
		yield return StartCoroutine (tween.WaitForCompletion ());

		tagWazaGetMotionObj.Shake (20, null, 0.1f);
		// This wait matches the 0.1 s shake duration given above.
		yield return new WaitForSeconds(0.1f);
		HOTween.To(tagWazaGetMotionObj.transform, 1f, new TweenParms()
			.Prop("localScale", Vector3.one * 0.95f)
			.Ease(EaseType.Linear)
			);
		yield return new WaitForSeconds (1f);
		HOTween.To (tagWazaGetMotionObj.transform, 0.1f, new TweenParms ()
		           .Prop ("localScale", Vector3.zero)
		           .Ease (EaseType.EaseOutCubic)
		           );
		yield return new WaitForSeconds(0.1f);
		tagWazaGetMotionObj.gameObject.SetActive (false);

		//bg black
		tween = HOTween.To (blackBgSprite, 0.1f, new TweenParms()
			.Prop ("alpha", 0f)
			.Ease (EaseType.Linear)
			);
		
		silhouette.gameObject.SetActive (true);

		//silhouette quick zoom in
		tween = HOTween.To (silhouette.transform, 0.15f, new TweenParms ()
			.Prop ("localScale", Vector3.one * 2.5f)
			.Ease (EaseType.EaseOutCubic)
		);
		yield return StartCoroutine (tween.WaitForCompletion ());

		//silhouette slowly zoom in
		tween = HOTween.To (silhouette.transform, 0.4f, new TweenParms ()
			.Prop ("localScale", Vector3.one * 3)
			.Ease (EaseType.Linear)
			);
		yield return StartCoroutine (tween.WaitForCompletion ());

		SoundManagerUI.Instance.PlaySE (SeId.SE_49);
		
		//silhouette shake
		tween = HOTween.To (silhouette.transform, 0.1f, new TweenParms ()
			.Prop ("localScale", Vector3.one)
			.Ease (EaseType.EaseOutBack)
			);
		yield return StartCoroutine (tween.WaitForCompletion ());
		
		//		effect appear

		silhouetteShadow.SetActive (false);
		silhouette.Shake (20, null, 0.1f);
		lineEffect.SetActive(true);
		// The name starts at 5x and settles to 1x over 0.2 s.
		skillNameText.transform.localScale = Vector3.one * 5;
		skillNameText.SetActive (true);
		HOTween.To (skillNameText.transform, 0.2f, new TweenParms ()
			.Prop ("localScale", Vector3.one)
			.Ease (EaseType.EaseOutBack)
			);

		yield return new WaitForSeconds (1.5f);

		// Each tutorial check runs in turn and holds the sequence until it finishes.
		yield return StartCoroutine (TutorialManager.instance.ShowTutorialIfNeededCo (TutorialData.Code.OnTagLearned1));
		yield return StartCoroutine (TutorialManager.instance.ShowTutorialIfNeededCo (TutorialData.Code.OnTagLearned2));

		tween = HOTween.To (animationContainer, 0.5f, new TweenParms () 
			.Prop ("alpha", 0f)
			.Ease (EaseType.Linear)
		);
		yield return StartCoroutine (tween.WaitForCompletion ());

		// GameResultPage covers the screen in black, drops the blue background while it is hidden,
		// then uncovers it. The other style tweens the black sprite to white, whose alpha is 1, so
		// the screen ends fully white.
		if (trainsitionStyle == EndTransitionStyle.GameResultPage) {
			tween = HOTween.To (blackBgSprite, 0.8f, new TweenParms ()
				.Prop ("alpha", 1f)
				.Ease (EaseType.Linear)
				);
			yield return StartCoroutine (tween.WaitForCompletion ());
			
			blueBgSprite.alpha = 0;
			tween = HOTween.To (blackBgSprite, 0.8f, new TweenParms ()
				.Prop ("alpha", 0f)
				.Ease (EaseType.Linear)
				);
			yield return StartCoroutine (tween.WaitForCompletion ());
		} else {
			tween = HOTween.To (blackBgSprite, 0.8f, new TweenParms ().Prop ("color", Color.white).Ease (EaseType.Linear));
			yield return StartCoroutine (tween.WaitForCompletion ());
		}
	}
}
