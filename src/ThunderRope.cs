using System;
using UnityEngine;

public class ThunderRope : Rope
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
    /// Initializes a new instance of the <see cref="ThunderRope"/> class.
    /// </summary>
    /// <param name="_type">The _type.</param>
    /// <param name="_damage">The _damage.</param>
    public ThunderRope(Type _type, int _damage)
    {
        // Bounce pattern shared with the other special ropes. Two 0.04 frames, six alternating
        // 0.025 frames, then the bound_5 rest frame at 0, for a total of 0.23.
        switch (_type)
        {
            // Top opens on T2 (bound_3) and bottom on D2 (bound_2), so the two horizontal ropes
            // swing in opposite order.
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
                // The center frame with 0 has to follow the swing frames so the rope comes to
                // rest.
                VisualData.AddData(HORIZONTAL_ROPE_CENTER, 0f);
                // Each side registers the three idle clips in the same order, each with 0.1.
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
            // L/R names reuse the same clips as D/T: L1 = bound_1, L2 = bound_2, R1 = bound_4, R2
            // = bound_3. Left mirrors bottom, and right mirrors top.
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

        // Damage is set regardless of which case matched. An unmatched type yields a rope with
        // damage and no frames.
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
            // Electric typed damage.
            return NIKU_ENUMS.EXDMAGE.ELECTORIC;
        }
    }

}
