/*
 * Stacks three UI panels for a rib-cage clamp effect and moves the rib transform. SetPriority
 * gives each panel an explicit render-queue start around one value, and ClampAnimation is a
 * coroutine that raises the ribs to OpenHeight, holds, then lowers them back to 0.
 */
using System.Collections;
using UnityEngine;

public class SanzuRiverRibs : MonoBehaviour
{
    [SerializeField] protected UIPanel RibPanel;
    [SerializeField] protected UIPanel StomachPanel;
    [SerializeField] protected UIPanel ShadowPanel;

    [SerializeField] protected Transform RibTransform;
    [SerializeField] protected Transform StomachTransform;

    public float OpenHeight = 40F;

    protected int RibRenderQueue { set {
        // StartAt makes the panel use startingRenderQueue instead of an automatically assigned
        // queue.
        RibPanel.renderQueue = UIPanel.RenderQueue.StartAt;
        RibPanel.startingRenderQueue = value;
    } }

    protected int StomachRenderQueue { set {
        StomachPanel.renderQueue = UIPanel.RenderQueue.StartAt;
        StomachPanel.startingRenderQueue = value;
    } }

    protected int ShadowRenderQueue { set {
        ShadowPanel.renderQueue = UIPanel.RenderQueue.StartAt;
        ShadowPanel.startingRenderQueue = value;
    } }

    public void SetPriority ( int targetPriority ) {
        // For a target of 3000 this gives shadow 2980, ribs 2990 and stomach 3010, so the stomach
        // draws over the ribs and the shadow draws under both.
        ShadowRenderQueue = targetPriority - 20;
        RibRenderQueue = targetPriority - 10;
        StomachRenderQueue = targetPriority + 10;
    }

    public IEnumerator ClampAnimation ( float openDuration, float interval, float closeDuration ) {
        yield return NORVIRIX.Fade.FloatFade ( ( _t ) => {
            float height = NikuEase.Lerp ( 0, OpenHeight, _t, NikuEase.EASING.QuadOut );
            // Only y is animated, and x and z are forced to 0 on every step.
            RibTransform.localPosition = Vector3.up * height;
        }, openDuration );
        
        yield return this.WaitForFixedSeconds ( interval );

        yield return NORVIRIX.Fade.FloatFade ( ( _t ) => {
            float height = NikuEase.Lerp ( OpenHeight, 0, _t, NikuEase.EASING.QuadIn );
            RibTransform.localPosition = Vector3.up * height;
        }, closeDuration );
    }
}
