/*
 * Gives the effect's base object a random z rotation on Init, and lets BoostGareki shorten all of
 * the listed tweens.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShindenGarekiEffect : Beltelio.Scene.BaseScript
{
	#region Fields 

	[SerializeField]
	private GameObject baseObj;

	[SerializeField]
	private List<UISprite> garekiSpriteList = new List<UISprite>();

	[SerializeField]
	private List<TweenRotation> rotationList = new List<TweenRotation>();

	[SerializeField]
	private List<TweenPosition> positionList = new List<TweenPosition>();

	#endregion

	#region Public Methods 

	public override void Init()
	{
		base.Init();

		baseObj.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
	}

	public void BoostGareki()
	{
		// Every rotation tween is set to 0.6 seconds and every position tween to 0.45; empty lists
		// change nothing.
		rotationList.ForEach(aRotation => aRotation.duration = 0.6f);

		positionList.ForEach(aPosition => aPosition.duration = 0.45f);
	}
	#endregion
}
