/*
 * Switches a cover between open and closed objects, and shows or hides a shock wave made of
 * UITweener animations. HideShockWave saves each tween's style once and sets it to Once, so each
 * tween ends after its current run instead of repeating. ShowShockWave sizes the wave to the
 * radius, puts the saved styles back, rewinds every tween and re-enables them.
 */
using System.Collections.Generic;
using Beltelio;

using UnityEngine;

public class PowerExtractorKaiEffect : Beltelio.Scene.BaseScript
{
	#region Serialize Variables
	[SerializeField]
	private GameObject openObj;
	[SerializeField]
	private GameObject closedObj;

	[SerializeField]
	private List<UITweener> shockWaveTweenList;
	[SerializeField]
	private GameObject shockWaveBase;
	[SerializeField]
	private GameObject shockWaveScale;
	#endregion Serialize Variables

	#region Properties
	/// <summary>
	/// Only HideShockWave adds entries, and only the first style seen for each tween, so repeated
	/// hides never replace a saved style with Once.
	/// </summary>
	private Dictionary<UITweener, UITweener.Style> originalStyles = new Dictionary<UITweener, UITweener.Style>();
	#endregion Properties

	#region Unity Methods
	#endregion Unity Methods

	#region Own Methods
	public void OpenCover()
	{
		openObj.SetActive(true);
		closedObj.SetActive (false);
	}

	public void CloseCover()
	{
		openObj.SetActive (false);
		closedObj.SetActive (true);
	}

	public void ShowShockWave(float radius,float chrScale)
	{
		shockWaveBase.SetActive (true);
		// The wave is sized for radius 100 at character scale 1. For example, radius 150 with
		// chrScale 0.5 gives 150 / 50 = 3.
		shockWaveScale.transform.localScale = Vector3.one * (radius / (100f * chrScale));
		// Hide前のenabled to falseのためここで再レイアウト
		shockWaveTweenList.ForEach(aTween =>
			{
				aTween.enabled = false;
				UITweener.Style style;
				if (originalStyles.TryGetValue(aTween, out style))
				{
					aTween.style = style;
				}
				aTween.ResetToBeginning();
			});
		// Restoring the style, resetting and re-enabling every tween restarts it from the beginning,
		// so a wave shown again after HideShockWave plays anew.
		shockWaveTweenList.ForEach(aTween =>
			{
				aTween.enabled = true;
			});
	}

	public void HideShockWave()
	{
		shockWaveTweenList.ForEach(aTween =>
			{
				if (!originalStyles.ContainsKey(aTween))
				{
					originalStyles[aTween] = aTween.style;
				}
				aTween.style = UITweener.Style.Once;
			});
	}
	#endregion Own Methods
}
