/*
 * Scales the object uniformly by radius over scalingBaseRadius, so radius 50 with base 100 gives
 * scale 0.5; TestRadius applies testRadius from the context menu.
 */
using UnityEngine;
using Holoville.HOTween;
public class RadiusToScale : MonoBehaviour
{
    [SerializeField]private float scalingBaseRadius = 100f;
    [SerializeField] private float testRadius = 100;

	[ContextMenu("TestRadius")]
	void TestRadius()
	{
		SetRadius(testRadius);
	}
	public void SetRadius(float _radius)
	{
		transform.localScale = Vector3.one * _radius / scalingBaseRadius;
	}
}
