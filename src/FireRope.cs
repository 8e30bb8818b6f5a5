using System;
using UnityEngine;

public class FireRope : Rope
{
    /// <summary>
    /// The HORIZONTA l_ RO p e_ CENTER.
    /// </summary>
    const string HORIZONTAL_ROPE_CENTER = "bound_5";

    /// <summary>
    /// The HORIZONTA l_ RO p e_ T1.
    /// </summary>
    const string HORIZONTAL_ROPE_T1 = "bound_4";

    /// <summary>
    /// The HORIZONTA l_ RO p e_ T2.
    /// </summary>
    const string HORIZONTAL_ROPE_T2 = "bound_3";

    /// <summary>
    /// The HORIZONTA l_ RO p e_ D1.
    /// </summary>
    const string HORIZONTAL_ROPE_D1 = "bound_1";

    /// <summary>
    /// The HORIZONTA l_ RO p e_ D2.
    /// </summary>
    const string HORIZONTAL_ROPE_D2 = "bound_2";

    /// <summary>
    /// The VERTICA l_ RO p e_ CENTER.
    /// </summary>
    const string VERTICAL_ROPE_CENTER = "bound_5";

    /// <summary>
    /// The VERTICA l_ RO p e_ L1.
    /// </summary>
    const string VERTICAL_ROPE_L1 = "bound_1";

    /// <summary>
    /// The VERTICA l_ RO p e_ L2.
    /// </summary>
    const string VERTICAL_ROPE_L2 = "bound_2";

    /// <summary>
    /// The VERTICA l_ RO p e_ R1.
    /// </summary>
    const string VERTICAL_ROPE_R1 = "bound_4";

    /// <summary>
    /// The VERTICA l_ RO p e_ R2.
    /// </summary>
    const string VERTICAL_ROPE_R2 = "bound_3";

    /// <summary>
    /// The ROPE_IDLIN g1.
    /// </summary>
    const string ROPE_IDLING1 = "idle_1";

    /// <summary>
    /// The ROPE_IDLIN g2.
    /// </summary>
    const string ROPE_IDLING2 = "idle_2";

    /// <summary>
    /// The ROPE_IDLIN g3.
    /// </summary>
    const string ROPE_IDLING3 = "idle_3";

    /// <summary>
    /// Initializes a new instance of the <see cref="FireRope"/> class.
    /// </summary>
    /// <param name="_type">The _type.</param>
    /// <param name="_damage">The _damage.</param>
    public FireRope(Type _type, int _damage)
    {
        // Same bounce pattern as the other special ropes. Two frames at 0.04, then six alternating
        // frames at 0.025, then the rest frame at 0: 0.23 in total before resting on bound_5.
        switch (_type)
        {
            // Top begins on T2 (bound_3); bottom mirrors it by beginning on D2 (bound_2).
            case Rope.Type.TOP:
                VisualData.AddData(
                    HORIZONTAL_ROPE_T2, 
                    0.04f);
                VisualData.AddData(
                    HORIZONTAL_ROPE_D2, 
                    0.04f);
                VisualData.AddData(
                    HORIZONTAL_ROPE_T1, 
                    0.025f);
                VisualData.AddData(
                    HORIZONTAL_ROPE_D1, 
                    0.025f);
                VisualData.AddData(
                    HORIZONTAL_ROPE_T1, 
                    0.025f);
                VisualData.AddData(
                    HORIZONTAL_ROPE_D1, 
                    0.025f);
                VisualData.AddData(
                    HORIZONTAL_ROPE_T1, 
                    0.025f);
                VisualData.AddData(
                    HORIZONTAL_ROPE_D1, 
                    0.025f);
                // The rest frame (bound_5, 0) must stay last so the bounce settles at the center.
                VisualData.AddData(HORIZONTAL_ROPE_CENTER, 0f);
                // The idle clips idle_1 to idle_3 are each added with 0.1, in order.
                VisualData.AddIdlingData(
                    ROPE_IDLING1,
                    0.1f);
                VisualData.AddIdlingData(
                    ROPE_IDLING2,
                    0.1f);
                VisualData.AddIdlingData(
                    ROPE_IDLING3,
                    0.1f);
                break;
            case Rope.Type.BOTTOM:
                VisualData.AddData(
                    HORIZONTAL_ROPE_D2, 
                    0.04f);
                VisualData.AddData(
                    HORIZONTAL_ROPE_T2, 
                    0.04f);
                VisualData.AddData(
                    HORIZONTAL_ROPE_D1, 
                    0.025f);
                VisualData.AddData(
                    HORIZONTAL_ROPE_T1, 
                    0.025f);
                VisualData.AddData(
                    HORIZONTAL_ROPE_D1, 
                    0.025f);
                VisualData.AddData(
                    HORIZONTAL_ROPE_T1, 
                    0.025f);
                VisualData.AddData(
                    HORIZONTAL_ROPE_D1, 
                    0.025f);
                VisualData.AddData(
                    HORIZONTAL_ROPE_T1, 
                    0.025f);
                VisualData.AddData(HORIZONTAL_ROPE_CENTER, 0f);
                VisualData.AddIdlingData(
                    ROPE_IDLING1,
                    0.1f);
                VisualData.AddIdlingData(
                    ROPE_IDLING2,
                    0.1f);
                VisualData.AddIdlingData(
                    ROPE_IDLING3,
                    0.1f);
                break;
            // Vertical constants map to the same clip names as horizontal ones (L1 = bound_1, L2 =
            // bound_2, R1 = bound_4, R2 = bound_3). Left matches bottom's order, and right matches
            // top's.
            case Rope.Type.LEFT:
                VisualData.AddData(
                    VERTICAL_ROPE_L2, 
                    0.04f);
                VisualData.AddData(
                    VERTICAL_ROPE_R2, 
                    0.04f);
                VisualData.AddData(
                    VERTICAL_ROPE_L1, 
                    0.025f);
                VisualData.AddData(
                    VERTICAL_ROPE_R1, 
                    0.025f);
                VisualData.AddData(
                    VERTICAL_ROPE_L1, 
                    0.025f);
                VisualData.AddData(
                    VERTICAL_ROPE_R1, 
                    0.025f);
                VisualData.AddData(
                    VERTICAL_ROPE_L1, 
                    0.025f);
                VisualData.AddData(
                    VERTICAL_ROPE_R1, 
                    0.025f);
                VisualData.AddData(VERTICAL_ROPE_CENTER, 0f);
                VisualData.AddIdlingData(
                    ROPE_IDLING1,
                    0.1f);
                VisualData.AddIdlingData(
                    ROPE_IDLING2,
                    0.1f);
                VisualData.AddIdlingData(
                    ROPE_IDLING3,
                    0.1f);
                break;
            case Rope.Type.RIGHT:
                VisualData.AddData(
                    VERTICAL_ROPE_R2, 
                    0.04f);
                VisualData.AddData(
                    VERTICAL_ROPE_L2, 
                    0.04f);
                VisualData.AddData(
                    VERTICAL_ROPE_R1, 
                    0.025f);
                VisualData.AddData(
                    VERTICAL_ROPE_L1, 
                    0.025f);
                VisualData.AddData(
                    VERTICAL_ROPE_R1, 
                    0.025f);
                VisualData.AddData(
                    VERTICAL_ROPE_L1, 
                    0.025f);
                VisualData.AddData(
                    VERTICAL_ROPE_R1, 
                    0.025f);
                VisualData.AddData(
                    VERTICAL_ROPE_L1,
                    0.025f);
                VisualData.AddData(VERTICAL_ROPE_CENTER, 0f);
                VisualData.AddIdlingData(
                    ROPE_IDLING1,
                    0.1f);
                VisualData.AddIdlingData(
                    ROPE_IDLING2,
                    0.1f);
                VisualData.AddIdlingData(
                    ROPE_IDLING3,
                    0.1f);
                break;
        }

        // This runs for every type value, including one no case handles; such a rope has damage
        // but no visual frames.
        SetDamagePoint(_damage);
    }

    /// <summary>
    /// Gets the type of the damage.
    /// </summary>
    /// <value>The type of the damage.</value>
    public NIKU_ENUMS.EXDMAGE DamageType
    {
        get
        {
            // Fire typed damage; this is the only difference from the other ropes' behavior shown
            // here.
            return NIKU_ENUMS.EXDMAGE.FIRE;
        }
    }

}
