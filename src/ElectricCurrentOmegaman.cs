/*
 * Stages an electric effect built from towers and current objects on two NGUI panels. Reset hides
 * everything and flattens the towers, ShowTowers grows them with a sound, and TurnOn lights each
 * current in turn before showing the electric panel. The render queue properties set the draw
 * order of the two panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ElectricCurrentOmegaman : MonoBehaviour
{
	[SerializeField] private UIPanel bodyPanel;
	[SerializeField] private UIPanel electricPanel;
	[SerializeField] private List<Transform> towers;
	[SerializeField] private List<GameObject> electricCurrent;

	public int BodyRenderQueue
	{
		get { return bodyPanel.startingRenderQueue; }
		set
		{
			// NGUI uses startingRenderQueue only in StartAt mode, so the mode is set first. The
			// getter returns the stored value whatever the mode is.
			bodyPanel.renderQueue = UIPanel.RenderQueue.StartAt;
			bodyPanel.startingRenderQueue = value;
		}
	}

	public int ElectricRenderQueue
	{
		get { return electricPanel.startingRenderQueue; }
		set
		{
			electricPanel.renderQueue = UIPanel.RenderQueue.StartAt;
			electricPanel.startingRenderQueue = value;
		}
	}

	public void Reset()
	{
		// A y scale of 0 collapses each tower so that ShowTowers can grow it.
		towers.ForEach(tower => { tower.localScale = new Vector3(1f, 0f, 1f); });
		electricCurrent.ForEach(effect => { effect.SetActive(false); });
		electricPanel.gameObject.SetActive(false);
	}

	public Coroutine ShowTowers(float duration)
	{
		SoundManagerUI.Instance.PlaySE(SeId.SE_159, 1f);
		return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			// Elastic easing overshoots before it settles at full height.
			float scale = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.ElasticOut);
			towers.ForEach(tower => { tower.localScale = new Vector3(1f, scale); });
		}, duration));
	}

	public Coroutine TurnOn(float duration)
	{
		return StartCoroutine(TurnOnAnimation(duration));
	}

	private IEnumerator TurnOnAnimation(float duration)
	{
		for (int i = 0; i < electricCurrent.Count; i++)
		{
			electricCurrent[i].SetActive(true);
			// Each current waits duration divided by the count: with 4 currents and 1 s they
			// appear 0.25 s apart. With no currents the loop is skipped and the panel shows at
			// once.
			yield return this.WaitForFixedSeconds(duration / electricCurrent.Count);
		}

		electricPanel.gameObject.SetActive(true);
	}
}
