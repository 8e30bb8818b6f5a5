/*
 * Arranges a ring of Combo_6401_Spike objects evenly around a centre and stretches them together.
 * Setting OffsetFromCenter places and rotates each spike, MaxLength hands every spike its base
 * length and target length, and Elongate passes one blend value to all of them.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Scene;

public class Combo_6401 : BaseScript
{
	[SerializeField]
	protected List<Combo_6401_Spike> spikes;
	private float offsetFromCenter;

	[SerializeField]
	protected int numberOfSpikes = 16;

	[SerializeField]
	protected float baseObjectLength = 100f;

	public virtual int NumberOfObjects { get { return numberOfSpikes; } }

	public virtual float BaseObjectLength { get { return baseObjectLength; } }

	public float OffsetFromCenter
	{
		set
		{
			offsetFromCenter = value;
			SetupObjects();
		}
	}

	public virtual float MaxLength
	{
		set
		{
			// BasePartLength must be set on every spike before MaxLength, because each spike
			// divides the max length by it.
			spikes.ForEach(spike => spike.BasePartLength = BaseObjectLength);
			spikes.ForEach(spike => spike.MaxLength = value);
		}
	}

	protected virtual void SetupObjects()
	{
		// With the default 16 spikes the step is 22.5 degrees, so spike 3 sits at 67.5 degrees.
		// The spikes list must hold at least NumberOfObjects entries.
		float step = 360f / NumberOfObjects;
		for(int i = 0; i < NumberOfObjects; i++)
		{
			float currentAngle = step * i;
			Vector3 direction = Vector3Extensions.GetZRotated(Vector3.up, currentAngle);
			// Each spike is rotated by the same angle that sets its direction, then pushed
			// offsetFromCenter along that direction.
			spikes[i].transform.localRotation = Quaternion.Euler(Vector3.forward * currentAngle);
			spikes[i].transform.localPosition = direction * offsetFromCenter;
		}
	}

	public virtual void Elongate(float _lerpValue)
	{
		spikes.ForEach(spike => spike.Elongate(_lerpValue));
	}
}
