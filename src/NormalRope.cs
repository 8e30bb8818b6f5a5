/*
 * Fills a rope's visual data with a fixed sprite sequence for the given side. Every case adds nine
 * bounce frames and the same three idle frames at 0.1 each. The bounce frames are two at 0.04, six
 * alternating at 0.025, then bound_5 at 0, so their waits sum to 0.23.
 */
using System;

public class NormalRope : Rope
{
	/// <summary>
	/// Horizontal and vertical constants share the same five sprite names: L1 and D1 are bound_1,
	/// L2 and D2 bound_2, R2 and T2 bound_3, R1 and T1 bound_4. So LEFT plays exactly BOTTOM's
	/// sequence and RIGHT exactly TOP's.
	/// </summary>
	private const string HORIZONTAL_ROPE_CENTER = "bound_5";
	private const string HORIZONTAL_ROPE_T1 		= "bound_4";
	private const string HORIZONTAL_ROPE_T2 		  = "bound_3";
	private const string HORIZONTAL_ROPE_D1 		  = "bound_1";
	private const string HORIZONTAL_ROPE_D2 		  = "bound_2";
	
	private const string VERTICAL_ROPE_CENTER = "bound_5";
	private const string VERTICAL_ROPE_L1 		= "bound_1";
	private const string VERTICAL_ROPE_L2 		  = "bound_2";
	private const string VERTICAL_ROPE_R1 		  = "bound_4";
	private const string VERTICAL_ROPE_R2 		  = "bound_3";
	
	private const string ROPE_IDLING1					= "idle_1";
	private const string ROPE_IDLING2					= "idle_2";
	private const string ROPE_IDLING3					= "idle_3";
	
	/// <summary>
	/// VisualData already exists here because the Rope base constructor runs first and creates it.
	/// A Type value outside the four cases adds nothing, so the getters return their empty-list
	/// results.
	/// </summary>
	public NormalRope(Rope.Type _type, int _damage = 0)
	{
		switch(_type)
		{
		case Rope.Type.TOP:
			// TOP plays bound_3, bound_2, then bound_4 and bound_1 three times, ending on bound_5;
			// BOTTOM swaps the order within each pair.
			this.VisualData.AddData(HORIZONTAL_ROPE_T2, 0.04f);
			this.VisualData.AddData(HORIZONTAL_ROPE_D2, 0.04f);
			this.VisualData.AddData(HORIZONTAL_ROPE_T1, 0.025f);
			this.VisualData.AddData(HORIZONTAL_ROPE_D1, 0.025f);
			this.VisualData.AddData(HORIZONTAL_ROPE_T1, 0.025f);
			this.VisualData.AddData(HORIZONTAL_ROPE_D1, 0.025f);
			this.VisualData.AddData(HORIZONTAL_ROPE_T1, 0.025f);
			this.VisualData.AddData(HORIZONTAL_ROPE_D1, 0.025f);
			this.VisualData.AddData(HORIZONTAL_ROPE_CENTER, 0.0f);
			this.VisualData.AddIdlingData(ROPE_IDLING1, 0.1f);
			this.VisualData.AddIdlingData(ROPE_IDLING2, 0.1f);
			this.VisualData.AddIdlingData(ROPE_IDLING3, 0.1f);
			break;
			
		case Rope.Type.BOTTOM:
			this.VisualData.AddData(HORIZONTAL_ROPE_D2, 0.04f);
			this.VisualData.AddData(HORIZONTAL_ROPE_T2, 0.04f);
			this.VisualData.AddData(HORIZONTAL_ROPE_D1, 0.025f);
			this.VisualData.AddData(HORIZONTAL_ROPE_T1, 0.025f);
			this.VisualData.AddData(HORIZONTAL_ROPE_D1, 0.025f);
			this.VisualData.AddData(HORIZONTAL_ROPE_T1, 0.025f);
			this.VisualData.AddData(HORIZONTAL_ROPE_D1, 0.025f);
			this.VisualData.AddData(HORIZONTAL_ROPE_T1, 0.025f);
			this.VisualData.AddData(HORIZONTAL_ROPE_CENTER, 0.0f);
			this.VisualData.AddIdlingData(ROPE_IDLING1, 0.1f);
			this.VisualData.AddIdlingData(ROPE_IDLING2, 0.1f);
			this.VisualData.AddIdlingData(ROPE_IDLING3, 0.1f);
			break;
			
		case Rope.Type.LEFT:
			this.VisualData.AddData(VERTICAL_ROPE_L2, 0.04f);
			this.VisualData.AddData(VERTICAL_ROPE_R2, 0.04f);
			this.VisualData.AddData(VERTICAL_ROPE_L1, 0.025f);
			this.VisualData.AddData(VERTICAL_ROPE_R1, 0.025f);
			this.VisualData.AddData(VERTICAL_ROPE_L1, 0.025f);
			this.VisualData.AddData(VERTICAL_ROPE_R1, 0.025f);
			this.VisualData.AddData(VERTICAL_ROPE_L1, 0.025f);
			this.VisualData.AddData(VERTICAL_ROPE_R1, 0.025f);
			// The integer 0 converts implicitly to the float parameter, the same as 0.0f in the
			// horizontal cases.
			this.VisualData.AddData(VERTICAL_ROPE_CENTER, 0);
			this.VisualData.AddIdlingData(ROPE_IDLING1, 0.1f);
			this.VisualData.AddIdlingData(ROPE_IDLING2, 0.1f);
			this.VisualData.AddIdlingData(ROPE_IDLING3, 0.1f);
			break;
			
		case Rope.Type.RIGHT:
			this.VisualData.AddData(VERTICAL_ROPE_R2, 0.04f);
			this.VisualData.AddData(VERTICAL_ROPE_L2, 0.04f);
			this.VisualData.AddData(VERTICAL_ROPE_R1, 0.025f);
			this.VisualData.AddData(VERTICAL_ROPE_L1, 0.025f);
			this.VisualData.AddData(VERTICAL_ROPE_R1, 0.025f);
			this.VisualData.AddData(VERTICAL_ROPE_L1, 0.025f);
			this.VisualData.AddData(VERTICAL_ROPE_R1, 0.025f);
			this.VisualData.AddData(VERTICAL_ROPE_L1, 0.025f);
			this.VisualData.AddData(VERTICAL_ROPE_CENTER, 0);
			this.VisualData.AddIdlingData(ROPE_IDLING1, 0.1f);
			this.VisualData.AddIdlingData(ROPE_IDLING2, 0.1f);
			this.VisualData.AddIdlingData(ROPE_IDLING3, 0.1f);
			break;
		}
	}
	
}
