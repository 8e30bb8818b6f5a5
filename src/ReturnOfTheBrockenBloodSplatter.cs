/*
 * Restarts or stops a blood-splatter particle system, clearing old particles either way.
 */
using UnityEngine;

using Beltelio.Scene;

public class ReturnOfTheBrockenBloodSplatter : BaseScript
{
	[SerializeField] private ParticleSystem bloodSplatter;

	public void ClearSplatter()
	{
		this.bloodSplatter.Stop();
		this.bloodSplatter.Clear();
	}

	public void ShowSplatter()
	{
		this.bloodSplatter.Clear();
		this.bloodSplatter.Play();
	}
}
