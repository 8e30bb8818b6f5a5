/*
 * Shows exactly one of two arm objects under a UIPanel whose render queue callers can set.
 */
using UnityEngine;

public class ElbowBarrage : MonoBehaviour {
    #region properties

    public int RenderQueue {
        // The setter switches the panel to StartAt mode so the given value becomes its starting
        // render queue. The getter reads that value back.
        get { return basePanel.startingRenderQueue; }
        set {
            basePanel.renderQueue = UIPanel.RenderQueue.StartAt;
            basePanel.startingRenderQueue = value;
        }
    }

    #endregion

    #region fields

    [SerializeField]
    private UIPanel basePanel;

    [SerializeField]
    private GameObject leftArm;

    [SerializeField]
    private GameObject rightArm;

    #endregion

    /// <summary>腕の片方だけ表示する</summary>
    /// <param name="showLeft">
    /// trueなら左
    /// falseなら右
    /// </param>
    public void Initialize(bool showLeft) {
        // Both arms are always set, so a later call with the other side switches which arm is
        // shown.
        leftArm.SetActive(showLeft);
        rightArm.SetActive(!showLeft);
    }
}
