/*
 * Plays a win banner on each enable. The letters pop from scale 5 to 1 one at a time, and the base
 * squashes to 0.4 and springs back. Then the kamifubukiShot object, a growing backlight and a
 * flash of lightText appear while the letters darken from white to black. AnimationFlg stays true
 * from Setup until 1.5 s after the flash is hidden, so callers can poll it.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Beltelio;

public class WinAnimation : MonoBehaviour
{
	[SerializeField]
	private ColorObject[] texts = null;
	
	[SerializeField]
	private GameObject textBase = null;
	
	[SerializeField]
	private ColorObject lightText = null;
	
	[SerializeField]
	private GameObject backlight = null;

	[SerializeField]
	private GameObject kamifubukiShot = null;

	#region アニメーション終了検知用プロパティ

	/// <summary>
	/// アニメーション終了検知のためのプロパティ。
	/// </summary>
	public bool AnimationFlg {
		get;
		private set;
	}

	#endregion

	#region MonoBehaviour実装

	public void OnEnable()
	{
		Setup();
	}
	#endregion
	
	
	#region Public
	public void Setup()
	{
		for (var i = 0; i < texts.Length; i++)
		{
			texts[i].gameObject.SetActive(false);
			texts[i].gameObject.transform.localScale = Vector3.one * 5;
			texts[i].color = Color.white;
		}
		
		textBase.gameObject.SetActive(false);
		textBase.transform.localScale = Vector3.one;
		
		lightText.gameObject.SetActive(false);
		lightText.gameObject.transform.localScale = Vector3.one;
		lightText.color = Color.white;
		lightText.alpha = 1f;
		
		backlight.SetActive(false);
		backlight.transform.localScale = Vector3.zero;
		kamifubukiShot.SetActive(false);
		
		AnimationFlg = true;
		StartCoroutine(CoPlayAnimation());
	}
	#endregion
	
	
	#region コルーチン
	private IEnumerator CoPlayAnimation()
	{
		// Waits one frame so Setup's resets apply first.
		yield return null;
		
		textBase.SetActive(true);

	    for (var i = 0; i < texts.Length; i++)
	    {
	        texts[i].gameObject.SetActive(true);
	        
	        HOTween.To(texts[i].gameObject.transform,
	                   0.1f,
	                   new TweenParms().Prop("localScale", Vector3.one)
	                           .Ease(EaseType.EaseOutBack));
	        
	        // Staggers the letters. With five letters, the last starts 0.24 s after the first, and
	        // each pop takes 0.1 s.
	        yield return new WaitForSeconds(0.06f);
	    }
		

		yield return new WaitForSeconds(0.05f);
		
		
		// Squashes to 0.4 in 0.06 s, then springs back to 1 in 0.05 s, each tween followed by a
		// matching wait.
		HOTween.To(textBase.gameObject.transform,
		           0.06f,
		           new TweenParms().Prop("localScale", Vector3.one * 0.4f)
		                           .Ease(EaseType.EaseOutQuad));


		yield return new WaitForSeconds(0.06f);
		
		HOTween.To(textBase.gameObject.transform,
		           0.05f,
		           new TweenParms().Prop("localScale", Vector3.one)
		                           .Ease(EaseType.EaseInQuad));


		yield return new WaitForSeconds(0.05f);
		
		kamifubukiShot.SetActive(true);
		
		backlight.SetActive(true);
		lightText.gameObject.SetActive(true);
		
		HOTween.To(lightText.gameObject.transform,
		           0.3f,
		           new TweenParms().Prop("localScale", Vector3.one * 5)
		                           .Ease(EaseType.EaseOutQuad));
		lightText.ChangeAlpha(0.25f, 0);
		
		HOTween.To(backlight.transform,
		           0.1f,
		           new TweenParms().Prop("localScale", Vector3.one)
		                           .Ease(EaseType.EaseOutSine));

		for (var i = 0; i < texts.Length; i++)
		{
		    texts[i].ChangeColor(Color.black, 0.3f);
		}

		// Hides the flash once its 0.3 s growth and the letters' darkening are done.
		yield return new WaitForSeconds(0.3f);
		
		lightText.gameObject.SetActive(false);
		yield return new WaitForSeconds(1.5f);
		
		// With five letters, the flag clears about 2.26 s after the first frame: 0.3 + 0.05 + 0.06
		// + 0.05 + 0.3 + 1.5.
		AnimationFlg = false;
	}
	#endregion
}
