/*
 * Layers a skull panel and a jaw panel with two balls, and opens the jaw by rotating the two
 * panels in opposite directions.
 */
using UnityEngine;

/// <summary>
/// 全力雲竜風車の大スキル「竜神顎」
/// </summary>
public class SkeletonJaw : MonoBehaviour
{
    #region SerializeFields

    [SerializeField] private UIPanel SkullPanel;
    [SerializeField] private UIPanel JawPanel;

    #endregion

    #region privateフィールド

    private ChrBall myBall;
    private ChrBall enBall;

    #endregion privateフィールド

    /// <summary>
    /// Setting switches the panel to StartAt mode so that the given value becomes its first render
    /// queue.
    /// </summary>
    private int SkullRenderQueue
    {
        get
        {
            return SkullPanel.startingRenderQueue;
        }
        set
        {
            SkullPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            SkullPanel.startingRenderQueue = value;
        }
    }

    private int JawRenderQueue
    {
        get
        {
            return JawPanel.startingRenderQueue;
        }
        set
        {
            JawPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            JawPanel.startingRenderQueue = value;
        }
    }

    public void Initialize( ChrBall atkBall, ChrBall rcvBall, bool isJawInFront = false )
    {
        myBall = atkBall;
        enBall = rcvBall;

        int priority = 850;

        atkBall.SetPriority( priority );
        // With priority 850, the jaw gets 3980 and the skull 3960 when isJawInFront is true, and
        // the reverse otherwise; the balls get 850 and 870.
        JawRenderQueue = 3100 + priority + (isJawInFront ? 30 : 10);

        enBall.SetPriority( priority + 20 );
        SkullRenderQueue = 3100 + priority + (isJawInFront ? 10 : 30);

    }

    public void SetClampAngle( float angle )
    {
        // An angle of 20 turns the jaw to 20 degrees and the skull to -20 around Z.
        JawPanel.cachedTransform.localRotation = Quaternion.Euler( Vector3.forward * angle );
        SkullPanel.cachedTransform.localRotation = Quaternion.Euler( Vector3.forward * -angle );
    }
}
