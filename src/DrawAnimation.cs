/*
 * Drops each text into place in turn each time the object is enabled. AnimationFlg stays true
 * until the last text has started moving.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class DrawAnimation : MonoBehaviour
{
    [SerializeField] private ColorObject[] texts;
	
	public bool AnimationFlg
	{
		get;
		private set;
	}
	
	public void OnEnable()
	{
		Setup();
	}
	
	/// <summary>
	/// Every text is first hidden and made transparent 30 units above its resting point.
	/// </summary>
	public void Setup()
	{
		
		for ( int i=0 ; i<texts.Length ; i++ ){
			texts[i].gameObject.SetActive(false);
			texts[i].gameObject.transform.localPosition = new Vector3(0, 30, 0);
			texts[i].alpha = 0.0f;
		}

		AnimationFlg = true;
		StartCoroutine(CoPlayAnimation());
	}
	
	private IEnumerator CoPlayAnimation()
	{
		yield return null;
		
		// Texts start 0.05 s apart. With 4 texts the flag clears after about 0.2 s plus a frame,
		// while the last text's 0.3 s tween is still running.
		for ( int i=0 ; i<texts.Length ; i++ ){
			
			texts[i].gameObject.SetActive(true);
			HOTween.To(texts[i].gameObject.transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(Holoville.HOTween.EaseType.EaseOutCubic));
			texts[i].ChangeAlpha(1.0f, 0.3f);
			yield return new WaitForSeconds(0.05f);
		}
		AnimationFlg = false;
	}
	
}
