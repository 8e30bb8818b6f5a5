/*
 * Animates a calligrapher figure by switching between a standing pose and an attack pose, scaling
 * an ink blot, and swinging the standing pose's brush at the floor. The brush is tracked
 * separately in isBrushShown, so its visibility is kept whenever the figure returns to the
 * standing pose. The coroutines run until the motion ends, so callers can yield on them to
 * sequence the next step.
 */
using System.Collections;
using NORVIRIX;
using Beltelio.Scene;
using UnityEngine;

public class Calligrapher : BaseScript
{
	private const float BlotRadius = 36f;
	[SerializeField]
	private GameObject stay;
	[SerializeField]
	private Transform stayBrushBase;
	[SerializeField]
	private GameObject stayBrush;
	[SerializeField]
	private GameObject attack;
	[SerializeField]
	private Transform inkBlot;
	/// <summary>
	/// Remembers the brush state so SwitchToStay can restore it; ShowBrush and HideBrush are the
	/// only places that change it.
	/// </summary>
	private bool isBrushShown;
	
	public override void Init()
	{
		base.Init();
		stay.SetActive(false);
		HideBrush();
		attack.SetActive(false);
	}
	
	public void SwitchToStay()
	{
		stay.SetActive(true);
		attack.SetActive(false);
		if (isBrushShown)
		{
			ShowBrush();
		}
		else
		{
			HideBrush();
		}
	}
	
	public void ShowBrush()
	{
		stayBrush.SetActive(true);
		isBrushShown = true;
	}
	
	public void HideBrush()
	{
		stayBrush.SetActive(false);
		isBrushShown = false;
	}
	
	public void SwitchToAttack()
	{
		stay.SetActive(false);
		attack.SetActive(true);
	}
	
	/// <summary>
	/// The blot's base size is a radius of 36, so a radius of 72 gives a scale of 2 and 18 gives
	/// 0.5.
	/// </summary>
	public void ScaleBlot(float _radius)
	{
		inkBlot.localScale = Vector3.one * _radius / 36f;
	}
	
	/// <summary>
	/// Raises the brush over 0.3 s to (-10, 50) while tilting it to -23 degrees, holds for 0.3 s,
	/// then drops it to (-10, -20) in 0.05 s. The drop changes only the position, so the tilt from
	/// the raise stays on.
	/// </summary>
	public IEnumerator HitFloorWithBrush()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 raisePos = new Vector3(-10f, 50f);
		float raiseRot = -23f;
		yield return Fade.FloatFade(delegate(float _t)
		{
			stayBrushBase.localPosition = NikuEase.Lerp(Vector3.zero, raisePos, _t, NikuEase.EASING.QuadOut);
			stayBrushBase.localRotation = Quaternion.AngleAxis(NikuEase.Lerp(0f, raiseRot, _t, NikuEase.EASING.Linear), Vector3.forward);
		}, 0.3f, false);
		yield return this.WaitForFixedSeconds(0.3f);
		Vector3 downPos = new Vector3(-10f, -20f);
		yield return Fade.FloatFade(delegate(float _t)
		{
			stayBrushBase.localPosition = NikuEase.Lerp(raisePos, downPos, _t, NikuEase.EASING.QuadIn);
		}, 0.05f, false);
	}
}
