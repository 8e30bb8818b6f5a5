/*
 * Stretches a single sprite between two points to draw a beam. SetEffectConnection rotates the
 * sprite's parent transform toward the end point, centers it between the two points and sets the
 * sprite height to their distance. ShootBeam repeats that at every fade step, easing the end point
 * from the start toward the target, so the beam grows out of the start point.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 地怨磁極ザザムシ割の光線部分を管理するクラスです。
/// 特定の長さ・方向を持った光線に特化します。
/// </summary>
public class GrimReincarnationMagnet : MonoBehaviour
{
    #region メンバー変数
    [SerializeField]
    private UIPanel basePanel;
    /// <summary> ビーム表現画像 </summary>
    [SerializeField]
    private UISprite effectSprite;
    /// <summary> ビーム表現画像の埋め込み部分 </summary>
    [SerializeField]
    private Transform effectTransform;
    #endregion

    #region 公開プロパティ

    /// <summary> 描画優先順位 </summary>
    public int RenderQueue
    {
        get { return basePanel.startingRenderQueue; }
        set
        {
            // StartAt makes the panel draw from startingRenderQueue, so the value assigned next
            // takes effect.
            basePanel.renderQueue = UIPanel.RenderQueue.StartAt;
            basePanel.startingRenderQueue = value;
        }
    }

    /// <summary> ビーム表現画像の幅 </summary>
    public int Width
    {
        get { return effectSprite.width; }
        set { effectSprite.width = value; }
    }

    /// <summary> ビーム表現画像の長さ </summary>
    private float effectLength { get { return effectSprite.height; } }
    #endregion

    #region パブリックメソッド

    /// <summary>
    /// 始点・終点を指定して効果を発揮させる
    /// </summary>
    /// <param name="startPos">始点</param>
    /// <param name="endPos">終点（まだ伸びきっていない状態で渡す事を想定）</param>
    public void SetEffectConnection(Vector2 startPos, Vector2 endPos)
    {
        float length = Vector2.Distance(startPos, endPos);
        //角度はアセットになっているY軸だけ考慮
        float angle = (endPos - startPos).normalized.GetAngleZ() + 90f;

        //位置を移動
        effectTransform.localRotation = Quaternion.Euler(Vector3.forward * angle );
        // Example: from (0,0) to (0,100), the transform sits at (0,50), the sprite height is 100,
        // and the +90 in the angle lines the sprite's Y axis up with the beam.
        effectTransform.localPosition = (startPos + endPos) / 2;
        // The height is rounded up, so a distance of 10.2 gives a height of 11.
        effectSprite.height = Mathf.CeilToInt(length);
    }

    public Coroutine ShootBeam(Vector2 startPos, Vector2 endPos, float duration)
    {
        return StartCoroutine(GrimReincarnationShootBeam(startPos, endPos, duration));
    }

    private IEnumerator GrimReincarnationShootBeam(Vector2 startPos, Vector2 endPos, float duration)
    {
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            // With QuadIn the tip starts slowly and then speeds up. At _t = 0 the beam has zero
            // length.
            Vector2 endPosNow = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.QuadIn);
            SetEffectConnection(startPos, endPosNow);
        }, duration));
    }

    #endregion
}
