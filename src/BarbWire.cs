using System;
using UnityEngine;

public class BarbWire : Rope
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
    /// Initializes a new instance of the <see cref="BarbWire"/> class.
    /// </summary>
    /// <param name="_type">The _type.</param>
    /// <param name="_damage">The _damage.</param>
    public BarbWire(Type _type, int _damage)
    {
        // Each side queues the same bounce pattern. Two frames at 0.04, then six alternating
        // frames at 0.025, then the rest frame at 0. The second arguments add up to 2 × 0.04 + 6 ×
        // 0.025 = 0.23 before the rest frame. Keep the frame order, because the pattern swings
        // from one side to the other.
        switch (_type)
        {
            // The top rope starts its swing on the T side (bound_3). The bottom case below mirrors
            // it by starting on the D side (bound_2).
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
                // The rest frame has a second argument of 0 and comes after the swing frames, so
                // the bounce ends on bound_5.
                VisualData.AddData(HORIZONTAL_ROPE_CENTER, 0f);
                // The three idle clips are registered in order, each with 0.1. Every side uses the
                // same idle set.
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
            // Vertical names alias the horizontal ones: L1 = D1 = bound_1, L2 = D2 = bound_2, R1 =
            // T1 = bound_4, R2 = T2 = bound_3. Left therefore plays the same clip order as bottom.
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
            // Right starts on R2 (bound_3), so it plays the same clip order as top.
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

        // The damage point is set after the visual data, and it is set for every side. A type
        // value that matches no case still gets damage but no bounce or idle frames.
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
            return NIKU_ENUMS.EXDMAGE.ELECTORIC;
        }
    }

}
