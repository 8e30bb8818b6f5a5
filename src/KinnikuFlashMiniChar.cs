/*
 * Animates a small character holding meat. Two fixed poses swap the body sprite and the meat
 * offset. PowerUp and PowerDown fill and drain a gauge sprite and are plain IEnumerators, so the
 * caller must run them with StartCoroutine. PlayWaiWai lights the waiwaiList objects one at a time
 * until StopWaiWai or Init clears the shared isPlayingWaiWai flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;
using Beltelio;
using Beltelio.Scene;

public class KinnikuFlashMiniChar : BaseScript {
	const string StaySpriteName = "stay_body";
	const string AttackSpriteName = "attack_body";
	#region Field
	[SerializeField] private float waiwaiInterval = 0.2f;
	[SerializeField] private UISprite miniCharSprite;
	[SerializeField] private Transform nikuTrans;
	[SerializeField] private UISprite nikuSprite;
	[SerializeField] private UISprite nikuMaxSprite;
	[SerializeField] private Transform shineBase;
	[SerializeField] private ColorObject shineColor;
	[SerializeField] private List<GameObject> waiwaiList;
	/// <summary>
	/// Meat offsets used by the poses: 76 units up while standing and 32 units down while
	/// attacking.
	/// </summary>
	private readonly Vector3 NikuStayPos = Vector3.up * 76f;
	private readonly Vector3 NikuAttackPos = Vector3.down * 32f;
	private bool isPlayingWaiWai = false;
	#endregion

	#region Method

	public override void Init() {
		base.Init();
		miniCharSprite.alpha = 0f;
		nikuSprite.alpha = 0f;
		nikuMaxSprite.fillAmount = 0f;
		shineBase.localScale = Vector3.zero;
		shineColor.alpha = 0f;
		isPlayingWaiWai = false;
		foreach(var waiwai in waiwaiList) {
			waiwai.SetActive(false);
		}
	}

	[ContextMenu("StayPose")]
	public void StayPose() {
		miniCharSprite.spriteName = StaySpriteName;
		miniCharSprite.alpha = 1f;
		nikuSprite.alpha = 1f;
		nikuTrans.localPosition = NikuStayPos;
	}

	public void AttackPose() {
		miniCharSprite.spriteName = AttackSpriteName;
		miniCharSprite.alpha = 1f;
		nikuSprite.alpha = 1f;
		nikuTrans.localPosition = NikuAttackPos;
	}

	/// <summary>
	/// The gauge fills linearly over _powerUpTime, then a sound plays. The shine grows to 10x over
	/// 0.3 s with overshoot, holds for 0.2 s, then shrinks and fades over 0.2 s, for a total of
	/// _powerUpTime + 0.7 s plus the fixed-update waits.
	/// </summary>
	public IEnumerator PowerUp(float _powerUpTime) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return Fade.FloatFade(
			_t => nikuMaxSprite.fillAmount = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.Linear)
			, _powerUpTime, false);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_159, 1.0f);
		yield return Fade.FloatFade(
			_t => {
				shineBase.localScale = NikuEase.Lerp(Vector3.zero, Vector3.one * 10f, _t, NikuEase.EASING.BackOut);
				shineColor.alpha = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.QuadOut);
			}
			, 0.3f, false);
		yield return this.WaitForFixedSeconds(0.2f);
		yield return Fade.FloatFade(
			_t => {
				shineBase.localScale = NikuEase.Lerp(Vector3.one * 10f, Vector3.zero, _t, NikuEase.EASING.QuadIn);
				shineColor.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadOut);
			}
			, 0.2f, false);
	}

	/// <summary>
	/// The gauge always drains from full, so calling this while it is only partly filled makes it
	/// jump to 1 first.
	/// </summary>
	public IEnumerator PowerDown(float _powerDowntime) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return Fade.FloatFade(
			_t => nikuMaxSprite.fillAmount = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.Linear)
			, _powerDowntime, false);
	}

	[ContextMenu("PlayWaiWai")]
	void ContextPlayWaiWai() {
		StartCoroutine(PlayWaiWai());
	}

	public IEnumerator PlayWaiWai() {
		isPlayingWaiWai = true;
		int ii = 0;
		// The flag is checked only once per interval, so after StopWaiWai the loop exits when the
		// current wait ends, up to waiwaiInterval later, and then hides every object.
		while(isPlayingWaiWai) {
			for(int jj = 0; jj < waiwaiList.Count; ++jj) {
				bool isShow = false;
				if(jj == ii) {
					isShow = true;
				}
				waiwaiList[jj].SetActive(isShow);
			}
			yield return this.WaitForFixedSeconds(waiwaiInterval);
			// Cycles the lit index through the list; with three objects it goes 0, 1, 2, 0. The
			// list must not be empty, because the modulo by zero throws.
			ii = ++ii % waiwaiList.Count;
		}
		foreach(var waiwai in waiwaiList) {
			waiwai.SetActive(false);
		}
	}

	[ContextMenu("StopWaiWai")]
	public void StopWaiWai() {
		isPlayingWaiWai = false;
	}
	#endregion
}
