/*
 * Drives a rope-binding effect. Init hides the ropes, sets their scale back to one and clears the
 * smoke. After that, callers show the ropes, stretch them along x and start or stop the smoke.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;

public class KenkaSappouBind : BaseScript
{
	#pragma warning disable 0414
	[SerializeField]
	private GameObject ropesBaseObj;

	[SerializeField]
	private Transform ropesBase;

	[SerializeField]
	private ParticleSystem smoke;
	#pragma warning restore 0414

	public override void Init ()
	{
		base.Init ();
		
		ropesBaseObj.SetActive(false);
		ropesBase.localScale = Vector3.one;
		smoke.StopAndClear();
	}

	public void PlaySmoke()
	{
		smoke.Play();
	}

	public void StopSmoke()
	{
		smoke.Stop();
	}

	public void ShowRope()
	{
		ropesBaseObj.SetActive(true);
	}

	public void ResetRope()
	{
		TightenRope(1f);
	}

	/// <summary>
	/// Only x changes. For example, 0.5 gives a scale of (0.5, 1, 1), and ResetRope sets it back to
	/// (1, 1, 1).
	/// </summary>
	public void TightenRope(float _scale)
	{
		TightenRope(new Vector3(_scale, 1f, 1f));
	}

	public void TightenRope(Vector3 _scale)
	{
		ropesBase.localScale = _scale;
	}
}
