/*
 * Shows a wool sprite at a random rotation. While PlayAnimation runs, it swaps the sprite every
 * 1/fps seconds to a random numbered variation with a new random angle; once StopAnimation is
 * called, it restores the default sprite.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// おしゃれアサルト. もふ.
/// </summary>
public class WoolHellObject : MonoBehaviour
{
    public UISprite WoolSprite;
    public UIPanel WoolPanel;

    [SerializeField]
    private string defaultSpriteName = "WoolHell_WoolOnly";

    [SerializeField]
    private string spriteFormattedName = "WoolHell_";

    [SerializeField]
    private int variationCount = 5;

    private int currentIndex = 1;

    private bool isPlaying;

    public int RenderQueue
    {
        get{ return WoolPanel.startingRenderQueue; }
        set
        {
            WoolPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            // The panel starts at the given value plus SpriteDepth, e.g. 3000 with depth 5 gives
            // 3005; the getter returns that sum.
            WoolPanel.startingRenderQueue = value + SpriteDepth;
        }
    }

    public int SpriteDepth
    {
        get{ return WoolSprite.depth; }
        set
        {
            WoolSprite.depth = value;
        }
    }

    public void Start()
    {
        WoolSprite.spriteName = this.defaultSpriteName;

        var randomAngle = Random.Range(-180.0f, 180.0f);
        this.WoolSprite.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, randomAngle));
    }

    public Coroutine PlayAnimation(float fps)
    {
        return StartCoroutine(this.Play(fps));
    }

    private IEnumerator Play(float fps)
    {
        var duration = 1.0f / fps;

        this.isPlaying = true;
        while (this.isPlaying)
        {
            yield return this.WaitForFixedSeconds(duration);

            var spriteIndex = Random.Range(0, this.variationCount) + 1;
            // Picks from 1 to variationCount; a repeat of the current index moves on to the next
            // one, wrapping, so with 5 variations a repeated 5 becomes 1 and a repeated 3 becomes
            // 4. D3 pads the number, so 4 is written as 004.
            this.currentIndex = spriteIndex == this.currentIndex ? (spriteIndex % this.variationCount) + 1 : spriteIndex;
            this.WoolSprite.spriteName =  string.Format(this.spriteFormattedName + "{0:D3}", this.currentIndex);

            var randomAngle = Random.Range(-180.0f, 180.0f);
            this.WoolSprite.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, randomAngle));
        }

        // isPlaying is checked only after each wait and swap, so the last variation is replaced
        // here in the same step.
        this.WoolSprite.spriteName = this.defaultSpriteName;
    }

    public void StopAnimation()
    {
        this.isPlaying = false;
    }
}
