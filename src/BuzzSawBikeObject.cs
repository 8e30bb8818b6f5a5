/*
 * Turns a distance travelled into a tire angle and applies that same angle about the z axis to
 * both the front and rear tire panels.
 */
using UnityEngine;

public class BuzzSawBikeObject : MonoBehaviour
{
	#region Constants

	public const float DISTANCE_PER_ROTATION = 200f;

	#endregion

	#region Fields

	[SerializeField]
	private UIPanel MainBodyPanel;

	[SerializeField]
	private UIPanel FrontTirePanel;

	[SerializeField]
	private UIPanel RearTirePanel;

	#endregion

	#region Public Methods

	public void SetTireRotation(float distanceTraveled)
	{
		// Every 200 units of distance is one full turn, so 50 gives 90 degrees and 400 gives 720.
		float angle = distanceTraveled / DISTANCE_PER_ROTATION * 360;

		FrontTirePanel.transform.localRotation = Quaternion.Euler(Vector3.forward * angle);
		RearTirePanel.transform.localRotation = Quaternion.Euler(Vector3.forward * angle);
	}

	#endregion
}
