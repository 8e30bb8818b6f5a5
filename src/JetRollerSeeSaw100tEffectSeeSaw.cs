/*
 * Plays the inherited seesaw swing forwards or backwards by first setting every animation state's
 * speed to 1 or -1.
 */
using UnityEngine;

public class JetRollerSeeSaw100tEffectSeeSaw : UTurnSeeSawEffectSeeSaw
{

	private float seeSawAnmDirection
	{
		set
		{
			foreach (AnimationState state in seesawAnimation)
			{
				state.speed = value;
			}
		}
	}
	public void SeeSawSwingNormal()
	{
		seeSawAnmDirection = 1f;
		SeeSawSwing();
	}


	public void SeeSawSwingReverse()
	{
		seeSawAnmDirection = -1f;
		SeeSawSwing();
	}

}
