/*
 * Shows one character image at a time from three inspector lists that share an index: the object
 * to toggle, its Transform to scale and its UISprite to return and fade. SetCharaDisp hides every
 * entry through Init, shows the chosen one at zero scale and starts a coroutine that grows it to
 * full size after one frame. The caller yields on SetCharaNonDisp to fade that sprite out and then
 * hide it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio.Scene;
using NORVIRIX;

public class Combo_6201 : BaseScript
{
	/// <summary>
	/// 使用するキャラアイコン
	/// </summary>
	[SerializeField]
	private List<GameObject> CharaEffectObjectList;				/// キャラ画像表示用配列.

	[SerializeField]
	private List<Transform> CharaEffectTransList;				/// キャラ画像Transform管理用配列

	/// <summary>
	/// スプライト管理用リスト
	/// </summary>
	[SerializeField]
	private List<UISprite> CharaEffectSpriteList;				/// キャラ画像Sprite管理用配列

	/// <summary>
	/// Deactivates every object in CharaEffectObjectList, so after SetCharaDisp only the chosen
	/// entry is active.
	/// </summary>
	public override void Init ()
	{
		foreach(var v in CharaEffectObjectList)
		{
			v.SetActive(false);
		}
	}

	public UISprite SetCharaDisp(int _chrno)
	{
		UISprite chr_spr = null;								/// 返却用Sprite
		// An index at or past the object count shows nothing and returns null, and the Transform
		// and sprite lists need at least as many entries as the object list.
		if(CharaEffectObjectList.Count > _chrno)
		{
			Init();
			// Scale starts at zero so the image stays invisible until CharaScaleAnimation grows it
			// from zero to one over 0.1 seconds.
			CharaEffectTransList[_chrno].localScale = Vector3.zero;
			CharaEffectObjectList[_chrno].SetActive(true);
			StartCoroutine(CharaScaleAnimation(_chrno));
			chr_spr = CharaEffectSpriteList[_chrno];
		}
		return chr_spr;
	}

	public IEnumerator SetCharaNonDisp(int _chrno)
	{
		yield return null;
		if(CharaEffectObjectList.Count > _chrno)
		{
			// Fades the sprite's alpha from 1 to 0 over 0.1 seconds, then deactivates the object.
			yield return StartCoroutine (Fade.FloatFade (_t => {
				CharaEffectSpriteList[_chrno].alpha = Fade.Lerp (1f, 0f, _t);
			}, 0.1f, false));
			CharaEffectObjectList[_chrno].SetActive(false);
		}
	}

	private IEnumerator CharaScaleAnimation(int _chrno)
	{
		yield return null;
		yield return StartCoroutine (Fade.FloatFade (_t => {
			CharaEffectTransList[_chrno].localScale = Fade.Lerp (Vector3.zero, Vector3.one, _t);
		}, 0.1f, false));
	}
}
