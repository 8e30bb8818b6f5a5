/*
 * Runs a darkening and tree-growing effect. Init collapses both darkening objects and resets every
 * tree. Show grows the darkening objects and then raises the trees one by one, and Hide lowers the
 * trees before shrinking the darkening objects.
 */
using NORVIRIX;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 死根の沼探検のスキル演出中に流れる
/// 暗転・木の演出
/// </summary>
public class HellSwampEffect : MonoBehaviour
{
	// 2Dパネル
	[SerializeField]
	private UIPanel panel;
	// 暗転用オブジェクト1
	[SerializeField]
	private GameObject scaleObj1;
	// 暗転用オブジェクト2
	[SerializeField]
	private GameObject scaleObj2;
	// 生やす木オブジェクト
	[SerializeField]
	private List<HellSwampTreeEffect> treeList;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		scaleObj1.transform.localScale = Vector3.zero;
		scaleObj2.transform.localScale = Vector3.zero;
		treeList.ForEach(aTree =>
		{
			aTree.Init();
		});
	}

	/// <summary>
	/// show演出
	/// </summary>
	public IEnumerator Show()
	{
		StartCoroutine(Fade.FloatFade((_t) =>
		{
			scaleObj1.transform.localScale = Vector3.one * NORVIRIX.Fade.Lerp(0, 1, _t, NORVIRIX.Easing.QuadOut);
		}, 0.8f));

		// The second object starts growing 0.1 s after the first, and Show waits for its full 0.8
		// s growth before raising any tree.
		yield return this.WaitForFixedSeconds(0.1f);

		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			scaleObj2.transform.localScale = Vector3.one * NORVIRIX.Fade.Lerp (0, 1, _t, NORVIRIX.Easing.QuadOut);
		}, 0.8f));

		for(int i=0; i<treeList.Count; i++)
		{
			StartCoroutine(treeList[i].Show());
			// Trees start 0.1 s apart; Show ends 0.1 s after starting the last one, not when that
			// tree finishes growing.
			yield return this.WaitForFixedSeconds(0.1f);
		}
	}

	/// <summary>
	/// hide演出
	/// </summary>
	public IEnumerator Hide()
	{
		for(int i=0; i<treeList.Count; i++)
		{
			StartCoroutine(treeList[i].Hide());
		}

		// All trees are lowered together, and 0.2 s matches the tree hide length before the
		// darkening shrinks over 0.3 s.
		yield return this.WaitForFixedSeconds(0.2f);

		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			scaleObj1.transform.localScale = Vector3.one * NORVIRIX.Fade.Lerp (1, 0, _t, NORVIRIX.Easing.QuadIn);
			scaleObj2.transform.localScale = Vector3.one * NORVIRIX.Fade.Lerp (1, 0, _t, NORVIRIX.Easing.QuadIn);
		}, 0.3f));
	}
}
