/*
 * Pops a set of blood splatter sprites onto the screen one after another. OnEnable hides the mask,
 * collapses every splatter to zero scale and picks a size for each sprite. BloodAnimation then
 * shows the mask, plays a sound and grows each splatter in array order, placing the first at the
 * ring centre and the rest around it.
 */
using System.Collections;
using NORVIRIX;
using Beltelio;
using UnityEngine;

/// <summary>
/// [NMT・カジノ]兄弟殺しとギロチン（倒せず）
/// </summary>
public class DanmatsuGuillotineBloodEffect : MonoBehaviour
{
	[SerializeField] public GameObject Mask;
	[SerializeField] public Transform[] BloodTrans;
	[SerializeField] public UISprite[] BloodSprite;

	private void OnEnable()
	{
		// Only BloodTrans is null-checked; Mask and BloodSprite are used without a check.
		if (BloodTrans == null)
		{
			return;
		}
		
		Mask.SetActive(false);
		
		foreach (var t in BloodTrans)
		{
			t.localScale = Vector3.zero;
		}
		
		var spriteIndex = 0;
		foreach (var bloodSprite in BloodSprite)
		{
			// The first sprite gets a fixed 1.7 scale, and each later sprite gets 1.35 plus a
			// random GetRandF(0, 0.2) amount.
			if (spriteIndex == 0)
			{
				bloodSprite.transform.localScale = new Vector3(1.7f, 1.7f, 1f);
			}
			else
			{
				var size = 1.35f + (float)NikuMath.GetRandF(0f, 0.2f);
				bloodSprite.transform.localScale = new Vector3(size, size, 1f);
			}
			spriteIndex++;
		}
	}

	public IEnumerator BloodAnimation()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		Mask.SetActive(true);
		yield return this.WaitForFixedSeconds(0.25f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_33, 1.0f);
		
		var splatterIndex = 0;
		foreach (var t in BloodTrans)
		{
			if (splatterIndex == 0)
			{
				t.localPosition = NIKU.RING_CENTER_POS3;
				// Each splatter grows over 0.04 s. The pause is 0.1 s after the centre splatter
				// and 0.05 s after each of the others.
				yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
						{
							var scaler = NikuEase.Lerp(0f, 1.0f, _t, NikuEase.EASING.QuadOut);
							t.localScale = new Vector3(scaler, scaler, 1f);
						}, 0.04f)
				);
				yield return this.WaitForFixedSeconds(0.1f);
			}
			else
			{
				// The later splatters sit at an offset from the centre built by GetAng2Vect from
				// 160 and a random angle argument.
				t.localPosition = NIKU.RING_CENTER_POS3 + (Vector3)NikuMath.GetAng2Vect(160, (float) NikuMath.GetRandF(360f, 0f));
				yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
						{
							var scaler = NikuEase.Lerp(0f, 1.0f, _t, NikuEase.EASING.QuadOut);
							t.localScale = new Vector3(scaler, scaler, 1f);
						}, 0.04f)
				);
				yield return this.WaitForFixedSeconds(0.05f);
			}
			splatterIndex++;
		}
	}
}
