/*
 * Animates four aura sprites and a base sprite. OnEnable hides everything and places the auras at
 * their side offsets. PlayAuraAnimeIN slides the aura pairs to the centre while fading them in,
 * then shows the base and fades the auras out; PlayAuraAnimeOUT fades the base out. AuraAnimeF
 * blocks either call while an animation runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoulTowerBridgeEffect : Beltelio.Scene.BaseScript
{
	#region Enums

	private enum AuraIX
	{
		LT1 = 0,
		RT1 = 1,
		LT2 = 2,
		RT2 = 3
	}

	#endregion

	#region Constants

	private const float AuraOffsetW = 96f;

	#endregion

	#region Fields

	[SerializeField]
	private UISprite BaseSprite;

	[SerializeField]
	private List<UISprite> AuraSprite = new List<UISprite>();

	private bool AuraAnimeF;

	#endregion

	#region Properties 

	public bool IsAuraAnime
	{ get { return AuraAnimeF; } }

	public static float[] AuraInitPosX = 
	{
		- AuraOffsetW,
		AuraOffsetW,
		- AuraOffsetW,
		AuraOffsetW
	};

	#endregion

	#region Unity Methods 

	public override void OnEnable()
	{
		base.OnEnable();
		AuraInitialize();
	}

	#endregion

	#region Public Methods 

	private void AuraInitialize()
	{
		var tmpIX = 0;

		foreach (var tmpAura in AuraSprite)
		{
			// Each sprite takes the next entry of AuraInitPosX, so the list is read in LT1, RT1,
			// LT2, RT2 order and holds at most four sprites.
			tmpAura.transform.localPosition = (Vector3.right * AuraInitPosX[tmpIX++]);
			tmpAura.alpha = 0f;
		}

		BaseSprite.transform.localPosition = Vector3.zero;
		BaseSprite.alpha = 0f;
	}

	public void PlayAuraAnimeIN()
	{
		if (!AuraAnimeF)
		{
			AuraAnimeF = true;
			StartCoroutine(AuraAnimeINCoroutine());
		}
	}

	public void PlayAuraAnimeOUT()
	{
		if (!AuraAnimeF)
		{
			AuraAnimeF = true;
			StartCoroutine(AuraAnimeOUTCoroutine());
		}
	}

	private IEnumerator AuraAnimeINCoroutine()
	{
		var tmpCo = new List <Coroutine> ();

		// Timing: the first pair slides for 0.35 seconds, the second starts 0.2 seconds in and
		// ends at 0.55, the base appears 0.265 later at about 0.815, and the aura fade ends near
		// 0.965.
		tmpCo.Add(StartCoroutine(_AuraSlideSub((int)AuraIX.LT1, (int)AuraIX.RT1)));
		yield return new WaitForSeconds(0.2f);

		tmpCo.Add(StartCoroutine(_AuraSlideSub((int)AuraIX.LT2, (int)AuraIX.RT2)));
		yield return this.WaitForCoroutineGroup(tmpCo);

		yield return new WaitForSeconds(0.265f);
		
		BaseSprite.alpha = 1f;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				var B = NORVIRIX.Fade.Lerp(1f, 0f, _t, NORVIRIX.Easing.Linear);

				foreach (var tmpAura in AuraSprite)
					tmpAura.alpha = B;
			}, 0.15f));

		AuraAnimeF = false;
	}

	private IEnumerator _AuraSlideSub(int stIX, int edIX)
	{
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				// The range is inclusive, so it relies on each left entry being followed by its
				// right entry in AuraIX.
				for (int i = stIX;i <= edIX;i++)
				{
					AuraSprite[i].transform.localPosition = NORVIRIX.Fade.Lerp(
						Vector3.right * AuraInitPosX[i], Vector3.zero, _t, NORVIRIX.Easing.Linear);

					AuraSprite[i].alpha = NORVIRIX.Fade.Lerp(0f, 1f, _t, NORVIRIX.Easing.Linear);
				}
			}, 0.35f));
	}

	private IEnumerator AuraAnimeOUTCoroutine()
	{
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => { BaseSprite.alpha = NORVIRIX.Fade.Lerp(1f, 0f, _t, NORVIRIX.Easing.Linear); }, 0.15f));

		AuraAnimeF = false;
	}

	#endregion
}
