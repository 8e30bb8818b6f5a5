/*
 * Plays an opening transition for a two-part screen. Init puts both halves back at the centre on
 * the default frame and turns off every animation; it must run before OpenScreen, as TestOpen
 * does. OpenScreen then restarts the frame animations of both halves and the slash animation on
 * the same fixed update. Once both halves stop, it slides them apart over 0.3 seconds.
 */
using System.Collections;
using System.Collections.Generic;

using Beltelio;
using Beltelio.Scene;

using UnityEngine;

public class AllOrNothingScreen : BaseScript
{
	const string DefaultOpen = "open_001";

	[SerializeField]
	ColorObject co;
	
	[SerializeField]
	Transform leftBase;

	[SerializeField]
	UISprite leftPartSprite;

	[SerializeField]
	UISpriteAnimation leftPart;

	[SerializeField]
	Transform rightBase;

	[SerializeField]
	UISprite rightPartSprite;

	[SerializeField]
	UISpriteAnimation rightPart;

	[SerializeField]
	UISprite slashSprite;

	[SerializeField]
	UISpriteAnimation slash;

	public float Alpha
	{
		set{co.alpha = value;}
	}
	
	public override void Init()
	{
		leftBase.localPosition = Vector3.zero;
		leftPartSprite.spriteName = DefaultOpen;
		leftPart.enabled = false;

		rightBase.localPosition = Vector3.zero;
		rightPartSprite.spriteName = DefaultOpen;
		rightPart.enabled = false;

		slashSprite.enabled = false;
		slash.enabled = false;
	}

	[ContextMenu("開けゴマ")]
	void TestOpen()
	{
		Init();
		StartCoroutine(OpenScreen());
	}

	public IEnumerator OpenScreen()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		leftPart.Reset();
		leftPart.enabled = true;
		rightPart.Reset();
		rightPart.enabled = true;

		slash.Reset();
		slashSprite.enabled = true;
		slash.enabled = true;

		// Only the two halves are waited on; the slash animation may still be running when the
		// slide starts.
		yield return this.WaitWhileFixedUpdate(() => { return leftPart.isPlaying || rightPart.isPlaying; });

		yield return NORVIRIX.Fade.FloatFade(_t => {
				var vertical = NikuEase.Lerp(0, 500, _t, NikuEase.EASING.QuadOut);
				var horizontal = NikuEase.Lerp(0, 200, _t, NikuEase.EASING.QuadOut);
				// At full progress the left half ends at (200, 500) and the right half at (200,
				// -500), so the halves split vertically while both drift right.
				leftBase.localPosition = Vector3.up * vertical + Vector3.right * horizontal; 
				rightBase.localPosition = Vector3.down * vertical + Vector3.right * horizontal; 
			}
		, 0.3f);
	}

}
