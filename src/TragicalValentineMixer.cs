/*
 * Wraps a mixer sprite and its panel. RenderQueue switches the panel to start at an explicit
 * queue, Fill sets the sprite's fill amount, and Alpha sets its transparency.
 */
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

public class TragicalValentineMixer : BaseScript
{
    [SerializeField] private UIPanel mixerPanel;
    [SerializeField] private UISprite mixerSprite;

    public int RenderQueue
    {
        get { return mixerPanel.startingRenderQueue; }
        set
        {
            // The mode is switched to StartAt so that the starting queue value set next takes
            // effect.
            mixerPanel.renderQueue         = UIPanel.RenderQueue.StartAt;
            mixerPanel.startingRenderQueue = value;
        }
    }

    public float Fill
    {
        set { mixerSprite.fillAmount = value; }
    }

    public float Alpha
    {
        set { mixerSprite.alpha = value; }
    }
}
