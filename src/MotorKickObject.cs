/*
 * Spins the bike's front and rear wheel tweens at a given rate and stops them.
 */
using UnityEngine;

public class MotorKickObject : MonoBehaviour 
{
	public float BikeWidth = 124.0f;
	[SerializeField] UIPanel MainBodyPanel;
	[SerializeField] TweenRotation FrontRotation;	// 前輪 
	[SerializeField] TweenRotation RearRotation;	// 後輪
	
	public void Play(float rotationPerSecond)
	{
		this.FrontRotation.enabled = true;
		// One tween cycle per rotation, so 2 rotations per second gives 0.5 s.
		this.FrontRotation.duration = 1.0f / rotationPerSecond;
		this.FrontRotation.PlayForward();
		
		this.RearRotation.enabled = true;
		this.RearRotation.duration = 1.0f / rotationPerSecond;
		this.RearRotation.PlayForward();
	}
	
	public void Stop()
	{
		this.FrontRotation.enabled = false;
		this.RearRotation.enabled = false;
	}
}
