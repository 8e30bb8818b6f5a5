/*
 * Sets the heart particle start color alpha from a display state: 1 for Active and any unlisted
 * state, 0.5 for InActive.
 */
using UnityEngine;

public class PlayerGimmick_HeartMakibishi : MonoBehaviour,IPlayerExObjEventMessage
{

#pragma warning disable 649

#region SerializeField
	//　パーティクルオブジェ
	[SerializeField] private ParticleSystem heartParticle;
#endregion

#region public void


	public void ChangeDisplayState(RingPlayerExObj.ExObjectDisplayState _state)
	{
		float alpha;
		switch(_state)
		{
		case RingPlayerExObj.ExObjectDisplayState.Active:
			alpha = 1f;
			break;			
		case RingPlayerExObj.ExObjectDisplayState.InActive:
			alpha = 0.5f;
			break;			
		default:
			alpha = 1f;
			break;			
		}
		// Color is a struct, so the changed copy must be written back to startColor. Only
		// particles emitted after this change use the new alpha.
		Color color = heartParticle.startColor;
		color.a = alpha;
		heartParticle.startColor = color;
	}




#endregion

}
