/*
 * A UISprite that recolors its vertices to show a moving band of colours. LateUpdate advances a
 * highlight point every frame, wraps it at the runtime ribbon length, and calls MarkAsChanged so
 * OnFill runs again. OnFill gives each vertex color1, color2, color3 or baseColor, depending on
 * how far the vertex lies from that point.
 */
using UnityEngine;

/// <summary>
/// ActiveSkill ギャラクティカマグナム エフェクト
/// </summary>
public class ColorMarquee : UISprite
{
    /// <summary>
    /// The position of the band along the vertex sequence; it stays in the range [0,
    /// _runtimeRibbonLength).
    /// </summary>
    float _highlightPoint;
    /// <summary>
    /// The three ranges are upper distance limits, so each must be larger than the one before to
    /// give separate bands.
    /// </summary>
    public float color1Range = 2;
    public float color2Range = 5;
    public float color3Range = 7;

    public float marqueSpeed = 1.0f;
    public int ribbonLength = 70;
    int _runtimeRibbonLength = 100;

    public Color color1 = Color.red;
    public Color color2 = Color.yellow;
    public Color color3 = Color.green;
    public Color baseColor = Color.white;

    protected override void OnStart()
    {
        base.OnStart();
        // The inspector value is copied at start and may be raised in OnFill.
        _runtimeRibbonLength = ribbonLength;
    }

    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        base.OnFill(verts, uvs, cols);

        // The wrap length is at least the vertex count: with ribbonLength 70 and 4 vertices it is
        // 70, and with 120 vertices it is 120.
        if(_runtimeRibbonLength < cols.size) _runtimeRibbonLength = cols.size;
        else if(_runtimeRibbonLength != ribbonLength) _runtimeRibbonLength = ribbonLength > cols.size ? ribbonLength : cols.size;

        for (int i = 0; i < cols.size; i++)
        {
            // The position is i/2 shifted by half the sum of the ranges; with 2, 5 and 7 that
            // shift is 7, so vertex 0 sits at 7.
            float dist = Mathf.Abs((i + color1Range + color2Range + color3Range) / 2 - _highlightPoint);
            // For example, a distance of 1 gives color1, 3 gives color2, 6 gives color3 and 8
            // gives baseColor.
            if (dist < color1Range)
            {
                cols[i] = color1;
            }
            else if (dist < color2Range)
            {
                cols[i] = color2;
            }
            else if (dist < color3Range)
            {
                cols[i] = color3;
            }
            else
            {
                cols[i] = baseColor;
            }
        }
    }

    void LateUpdate()
    {        
        // With speed 1 and length 70, the highlight moves one unit per second and wraps to 0 after
        // 70 seconds.
        _highlightPoint = (_highlightPoint + marqueSpeed * Time.deltaTime) % _runtimeRibbonLength;
        MarkAsChanged();
    }
}
