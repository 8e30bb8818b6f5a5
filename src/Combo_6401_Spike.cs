/*
 * Scales one spike along Y between a minimum and a maximum scale. Elongate blends linearly between
 * the two, and OnEnable returns the spike to the minimum.
 */
using UnityEngine;
using Beltelio.Scene;

public class Combo_6401_Spike : BaseScript
{
	[SerializeField]
	protected Transform scaleBase;

	protected float maxYScale;
	protected float minYScale = 1f;
	protected float spikeLength = 100f;

	public virtual float BasePartLength
	{
		get { return spikeLength; }
		set { spikeLength = value; }
	}

	public virtual float MaxLength
	{
		set
		{
			// A max length of 300 over a base of 100 gives a max Y scale of 3. A result under 1,
			// such as 0.5, also lowers the minimum to 0.5, so the spike never starts larger than
			// its maximum.
			maxYScale = value / BasePartLength;
			if(maxYScale < 1f)
			{
				minYScale = maxYScale;
			}
		}
	}
	public Vector3 MinScale { get { return new Vector3(1f, minYScale, 1f); } }
	public Vector3 MaxScale { get { return new Vector3(1f, maxYScale, 1f); } }

	private Vector3 ScaleDiff { get { return MaxScale - MinScale; } }

	public override void OnEnable ()
	{
		scaleBase.localScale = MinScale;
	}

	public void Elongate(float _lerpValue)
	{
		// With a minimum of 1 and a maximum of 3, a blend of 0.5 gives a Y scale of 2.
		scaleBase.localScale = MinScale + ScaleDiff * _lerpValue;
	}
}
