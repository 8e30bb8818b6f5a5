/*
 * Restarts two particle emitters on Init, clearing old particles first, and stops both on
 * StopEmitting.
 */
using UnityEngine;

public class XrayEmitter : Beltelio.Scene.BaseScript
{
	#region Fields

	[SerializeField]
	private ParticleSystem emitter1;

	[SerializeField]
	private ParticleSystem emitter2;

	#endregion

	#region Public Methods

	public override void Init()
	{
		base.Init();

		emitter1.Stop();
		emitter1.Clear();
		emitter2.Stop();
		emitter2.Clear();

		emitter1.Play();
		emitter2.Play();
	}

	public void StopEmitting()
	{
		// There is no Clear here, so particles already emitted can finish.
		emitter1.Stop();
		emitter2.Stop();
	}

	#endregion
}
