/*
 * Lets callers set the scale of the effect's base object.
 */
using UnityEngine;

public class KaleidoscopeDrillerEffect : MonoBehaviour 
{
	[SerializeField] private GameObject baseObject;

	public void SetScale( Vector3 scale )
	{
		baseObject.transform.localScale = scale;
	}
}
