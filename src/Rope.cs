using System;

public abstract class Rope
{

	public enum Type
	{
		TOP,
		BOTTOM,
		LEFT,
		RIGHT,
	}
	/// <summary>
	/// Every rope starts with empty visual data, which subclass constructors then fill.
	/// </summary>
	public Rope()
	{
		VisualData = new RopeVisualData();
	}

	public virtual RopeVisualData VisualData
    {
        get ; 
        protected set;
    }

	/// <summary>
	/// The damage the rope deals on a bounce, as given to the rope's constructor.
	/// </summary>
	public int DamagePoint { get; private set; }

	protected void SetDamagePoint(int damagePoint)
	{
		DamagePoint = damagePoint;
	}
}
