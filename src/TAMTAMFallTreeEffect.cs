/*
 * Drops one tree from y = 800 to the ring. Its rotation and size are randomised when the object is
 * created.
 */
using System.Collections;
using NORVIRIX;
using UnityEngine;

public class TAMTAMFallTreeEffect : MonoBehaviour
{
	[SerializeField]
	private UIWidget treeWidget;
	
	public UIPanel panel
	{
		get
		{
			return GetComponent<UIPanel>();
		}
	}
	
	public void Awake()
	{
		// Random rotation and scale come from NikuMath.GetRandFLogic with the bounds 360/0 and
		// 1/0.8.
		float rot = NikuMath.GetRandFLogic(360f, 0f);
		float size = NikuMath.GetRandFLogic(1f, 0.8f);
		treeWidget.transform.localPosition = Vector3.up * 800f;
		treeWidget.transform.localRotation = Quaternion.Euler(0f, 0f, rot);
		treeWidget.transform.localScale = Vector3.one * size;
	}
	
	/// <summary>
	/// The tree falls over 0.5 s. On landing it triggers a shock wave at the tree's position offset
	/// by the ring centre, impact sound SE_29, and a bound shake.
	/// </summary>
	public IEnumerator FallAnimation()
	{
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			float y = NikuEase.Lerp(800f, 0f, _t);
			treeWidget.transform.localPosition = new Vector3(0f, y, 0f);
		}, 0.5f, false));
		SeqBattle.Instance.ShowCommonShockWaveEffect(base.transform.localPosition + NIKU.RING_CENTER_POS3, 200f, Color.white, true);
		SoundManagerUI.Instance.PlaySE(SeId.SE_29);
		BoundEffect.instance.SetBoundEx(45.0, 0.4f, false, 15, false);
	}

	/// <summary>
	/// A faster 0.2 s drop with no shock wave, sound or shake.
	/// </summary>
	public IEnumerator FallLastAnimation()
	{
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			float y = NikuEase.Lerp(800f, 0f, _t);
			treeWidget.transform.localPosition = new Vector3(0f, y, 0f);
		}, 0.2f, false));
	}
}
