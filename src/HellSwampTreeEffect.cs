/*
 * Grows one tree upward on Show and flattens it on Hide, scaling only its Y axis; Init sets it
 * flat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// HellSwamp専用
/// 演出中に生える木
/// </summary>
public class HellSwampTreeEffect : MonoBehaviour
{
	// 木オブジェクト
	[SerializeField]
	private GameObject treeObj;

	public void Init()
	{
		treeObj.transform.localScale = new Vector3(1, 0, 1);
	}

	/// <summary>
	/// show演出
	/// </summary>
	public IEnumerator Show()
	{
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			// Growth uses BackOut over 0.5 s, against the linear 0.2 s collapse in Hide.
			float val = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.BackOut);
			treeObj.transform.localScale = new Vector3(1, val, 1);
		}, 0.5f));
	}

	/// <summary>
	/// hide演出
	/// </summary>
	public IEnumerator Hide()
	{
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			float val = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.Linear);
			treeObj.transform.localScale = new Vector3(1, val, 1);
		}, 0.2f));
	}
}
