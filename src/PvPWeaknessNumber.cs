/*
 * Shows one of several numbers as a pop-in: enabling hides every entry, and AnimationPlayNo resets
 * all entries at the given offset before animating only the selected one. That entry appears a
 * frame later and fades in over 0.1s while scaling from 0.3 to 1 over 0.3s. It then grows toward
 * 1.3 and fades out over 0.2s, starting 0.1s into the growth.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;


public class PvPWeaknessNumber : MonoBehaviour
{
	[SerializeField] List<ColorObject> Numbers = null;

	//---------------------------------------------------------

	void OnEnable()
	{
		SetupObjects();
	}

	// SetupObjects
	void SetupObjects(float _dx=0f,float _dy=0f)
	{
		foreach(ColorObject cObj in Numbers)
		{
			cObj.gameObject.SetActive(false);
			cObj.gameObject.transform.localScale = new Vector3(0.3f,0.3f,1f);
			cObj.alpha = 0f;
			cObj.transform.localPosition = new Vector3(_dx,_dy,0f);
		}
	}

	// 再生処理
	public void AnimationPlayNo(int _number,float _dx,float _dy)
	{
		// _number is 1-based; values outside 1..Numbers.Count are ignored without playing anything.
		if(_number<1 || _number>Numbers.Count) return;
		SetupObjects(_dx,_dy);
		// Converts to a 0-based index, so number 1 plays Numbers[0].
		StartCoroutine(coRouteAnimation(_number-1));
	}

	private IEnumerator coRouteAnimation(int _anmix)
	{
		yield return null;
		Numbers[_anmix].gameObject.SetActive(true);
		Numbers[_anmix].ChangeAlpha(1f,0.1f,null);
		HOTween.To(Numbers[_anmix].transform,0.3f,new TweenParms().Prop("localScale",new Vector3(1f,1f,1f)).Ease(EaseType.EaseOutQuart));
		yield return new WaitForSeconds(0.3f);
		HOTween.To(Numbers[_anmix].transform,0.3f,new TweenParms().Prop("localScale",new Vector3(1.3f,1.3f,1f)).Ease(EaseType.EaseInQuart));
		yield return new WaitForSeconds(0.1f);
		Numbers[_anmix].ChangeAlpha(0f,0.2f,null);

	}

	//---------------------------------------------------------
}
