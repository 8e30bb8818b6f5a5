/*
 * Holds inspector-set references to two UI panels, a texture, a transform and a particle system;
 * it has no logic.
 */
using Beltelio.Scene;
using UnityEngine;

public class HeroMenuPageAnimation : BaseScript
{
	[SerializeField]
	public UIPanel buttonLightPanel;

	[SerializeField]
	public UIPanel lightPanel;

	[SerializeField]
	public UITexture whiteScreen;

	[SerializeField]
	public Transform lightTransform;

	[SerializeField]
	public ParticleSystem particleSystem;
}
