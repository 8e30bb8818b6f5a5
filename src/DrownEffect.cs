/*
 * Shows a body sinking, with water ripples and splashes. Init must run first to set up the body
 * and hide every particle object. ShowRipples and PlaySplashes then reactivate and play them, and
 * the Set methods move, turn or tint the body.
 */
using UnityEngine;

public class DrownEffect : MonoBehaviour
{
	[SerializeField] protected CommonBodyDouble	DrowningBody;
	[SerializeField] protected ParticleSystemAdapter splashes;
	[SerializeField] protected ParticleSystemAdapter ripples;

	/// <summary>
	/// パーティクルのPlay等の前に呼んでください
	/// </summary>
	public void Init(ChrStatus targetStatus)
	{
		DrowningBody.Initialize( targetStatus, true );

		ripples.ForEach(fx =>
		{
			fx.gameObject.SetActive(false);
		});

		splashes.ForEach(fx =>
		{
			fx.gameObject.SetActive(false);
		});
	}

	public void ShowRipples(bool show)
	{
		ripples.ForEach(fx =>
		{
			if(show)
			{
				fx.gameObject.SetActive(true);
				fx.Play();
			}
			else
			{
				// Hiding only stops the ripples; their objects stay active.
				fx.Stop();
			}
		});
	}

	public void PlaySplashes()
	{
		splashes.ForEach(fx =>
		{
			if (fx.gameObject.activeSelf == false)
			{
				fx.gameObject.SetActive(true);
			}

			// Stopping a running splash first makes each call restart it.
			if (fx.isPlaying == true)
			{
				fx.Stop();
			}
			fx.Play();
		});
	}

	public void SetOffsetPos(Vector2 offsetPos)
	{
		DrowningBody.transform.localPosition = offsetPos;
	}
	public void SetOffsetRot(float zAngle)
	{
		DrowningBody.transform.localRotation = Quaternion.Euler(Vector3.forward * zAngle);
	}

	public void SetColor(Color newColor)
	{
		DrowningBody.ChangeColor(newColor);
	}
}
