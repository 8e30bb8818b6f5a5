/*
 * Scene transition effects: a short screen flash and a set of wave effects. Init hides everything.
 * WaveAnimeStart shows the big wave and places three small waves using one random row from three
 * five-entry position tables, and WaveAnimeFinish hides them again.
 */
using UnityEngine;
using System.Collections;

public class SceneChanger : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private UISprite FlashSprite;
	[SerializeField]
	private GameObject[] SmallWaveEffectObj;
	[SerializeField]
	private Transform[] SmallWaveEffectTrans;
	[SerializeField]
	private GameObject BigWaveEffectObj;

	private const float RingAreaSizeW = 200;
	/// <summary>
	/// With these sizes the tables use x of -200 or 200 and y of 323.33334 or -143.33332 (323.33334
	/// - 2 × 233.33333), the corners of the ring area, plus entries with x 0 or y 85.
	/// </summary>
	private const float RingAreaSizeH = 233.33333f;

	// 波エフェクト座標
	private static readonly Vector2 WaveStartPos = new Vector2(-RingAreaSizeW, 323.33334f);
	/// <summary>
	/// Entry i of this table and the two below give the positions of small waves 0, 1 and 2 for one
	/// pick.
	/// </summary>
	private static readonly System.Collections.Generic.List<Vector2> SmallWavePos1 = new System.Collections.Generic.List<Vector2>()
	{
		WaveStartPos,
		new Vector2(WaveStartPos.x + RingAreaSizeW * 2, WaveStartPos.y),
		new Vector2(WaveStartPos.x, WaveStartPos.y - RingAreaSizeH * 2),
		new Vector2(WaveStartPos.x + RingAreaSizeW * 2, WaveStartPos.y - RingAreaSizeH * 2),
		NIKU.RING_CENTER_POS2,
	};
	private static readonly System.Collections.Generic.List<Vector2> SmallWavePos2 = new System.Collections.Generic.List<Vector2>()
	{
		new Vector2(WaveStartPos.x + RingAreaSizeW * 2f, 85f),
		new Vector2(WaveStartPos.x, WaveStartPos.y - RingAreaSizeH * 2f),
		new Vector2(WaveStartPos.x + RingAreaSizeW * 2f, WaveStartPos.y),
		new Vector2(WaveStartPos.x, 85f),
		WaveStartPos,
	};
	private static readonly System.Collections.Generic.List<Vector2> SmallWavePos3 = new System.Collections.Generic.List<Vector2>()
	{
		new Vector2(0, WaveStartPos.y - RingAreaSizeH * 2),
		new Vector2(WaveStartPos.x + RingAreaSizeW * 2, WaveStartPos.y - RingAreaSizeH * 2),
		WaveStartPos,
		new Vector2(0, WaveStartPos.y),
		new Vector2(WaveStartPos.x + RingAreaSizeW * 2, WaveStartPos.y - RingAreaSizeH * 2),
	};

	public override void Init()
	{
		FlashSprite.alpha = 0;
		BigWaveEffectObj.SetActive(false);
		foreach(GameObject WaveObj in SmallWaveEffectObj)
		{
			WaveObj.SetActive(false);
		}
	}

	/// <summary>
	/// 画面フラッシュをアニメーションさせる
	/// </summary>
	public IEnumerator FlashAnimation()
	{
		yield return null;
		yield return StartCoroutine (NORVIRIX.Fade.FloatFade(((t)=>{
			FlashSprite.alpha = NikuMath.LerpWave (0, 1, t, NikuMath.EASINGWAVE.LinearWave);
		}),0.15f, false));
	}

	/// <summary>
	/// 波エフェクトをアニメーションさせる
	/// </summary>
	public void WaveAnimeStart()
	{
		BigWaveEffectObj.SetActive(true);
		// One index picks from all three tables, so each row is a matched set of positions. The
		// result must fall in 0 to 4 to index the five-entry lists, and SmallWaveEffectTrans needs
		// at least three elements.
		int randNamber = (int)NikuMath.GetRandLogic(5, 0);
		SmallWaveEffectTrans[0].localPosition = SmallWavePos1[randNamber];
		SmallWaveEffectTrans[1].localPosition = SmallWavePos2[randNamber];
		SmallWaveEffectTrans[2].localPosition = SmallWavePos3[randNamber];
		foreach(GameObject WaveObj in SmallWaveEffectObj)
		{
			WaveObj.SetActive(true);
		}
	}

	/// <summary>
	/// 波エフェクトの表示をオフにする
	/// </summary>
	public void WaveAnimeFinish()
	{
		BigWaveEffectObj.SetActive(false);
		foreach(GameObject WaveObj in SmallWaveEffectObj)
		{
			WaveObj.SetActive(false);
		}
	}
}
