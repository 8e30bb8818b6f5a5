/*
 * Holds the arm transforms and sprites and exposes the arm panel's render queue. Setting the queue
 * switches the panel to start-at mode before storing the value.
 */
using UnityEngine;

public class BuffaloArmController : MonoBehaviour
{
    public Transform LeftArmTransform;
    public Transform RightArmTransform;

    public UISprite LeftArmSprite;
    public UISprite RightArmSprite;

    [SerializeField] protected UIPanel ArmLayerPanel = null;

    public int RenderQueue
    {
        get { return ArmLayerPanel.startingRenderQueue; }
        set
        {
            ArmLayerPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            ArmLayerPanel.startingRenderQueue = value;
        }
    }
}
