/*
 * Wraps a bullet sprite and its panel, exposing fill, alpha and render order as properties that
 * pass straight through to them.
 */
using UnityEngine;

public class ThunderSaberBullet : MonoBehaviour
{
    [SerializeField]
    protected UIPanel basePanel;
    [SerializeField]
    protected UISprite BulletSprite;

    public float height = 240.0f;
    public float width = 70.0f;

    public int RenderQueue
    {
        get { return this.basePanel.startingRenderQueue; }
        set {
            // StartAt mode makes the assigned value the panel's first render queue, rather than
            // one the panel picks itself.
            this.basePanel.renderQueue = UIPanel.RenderQueue.StartAt;
            this.basePanel.startingRenderQueue = value;
        }
    }
    
    public float fill
    {
        get { return this.BulletSprite.fillAmount; }
        set { this.BulletSprite.fillAmount = value; }
    }
    
    public float alpha
    {
        get { return this.BulletSprite.alpha; }
        set { this.BulletSprite.alpha = value; }
    }
}
