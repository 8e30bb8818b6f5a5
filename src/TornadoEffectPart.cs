/*
 * Holds one part's color and rotation components for TornadoEffect.
 */
using UnityEngine;

public class TornadoEffectPart : MonoBehaviour
{
	[SerializeField]
	public ColorObject colorObject;
	
	[SerializeField]
	public RotationObject rotationObject;
}
