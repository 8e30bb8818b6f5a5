/*
 * Lets callers move and tilt a serialized transform in local space, turning only about Z, and
 * holds two public hit-check size defaults.
 */
using UnityEngine;

public class CommonPunishmentX : PanishmentX
{
	[SerializeField] protected Transform PunishmentXTransform;
	[SerializeField] protected Transform ShadowTransform;

	public float HitCheckWidth  = 200.0f;
	public float HitCheckHeight = 75.0f;

	public void SetOffsetPos( Vector2 offset )
	{
		PunishmentXTransform.localPosition = offset;
	}

	public void SetOffsetRotZ( float angle )
	{
		PunishmentXTransform.localRotation = Quaternion.Euler( Vector3.forward * angle );
	}
}
