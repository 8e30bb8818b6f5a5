/*
 * Draws a motion trail that lengthens and shows while the object moves, and shrinks and fades
 * while it stands still, comparing each frame with the previous position.
 */
using UnityEngine;
using Beltelio.Scene;
/// <summary>
/// 剣爆撃波のエフェクト
/// </summary>
public class SwordBomberEffect : BaseScript
{
    [SerializeField] private UIWidget tailBase;
    [SerializeField] private UISprite tailSprite;

    private Vector3 prevPosition = Vector3.zero;

    private float tValue = 1.0f;

    //-------------------------------
    // @Override MonoBehaviour
    //-------------------------------
    public override void OnEnable()
    {
        base.OnEnable();

        prevPosition = transform.position;
        tValue = 1.0f;
    }

    public void Update()
    {
        // 移動していた場合
        if (prevPosition != transform.position)
        {
            // Dividing by lossy X scale turns world distance into local units; jumps of 20000 or
            // more are not added.
            float dist = Vector3.Distance(prevPosition, transform.position) / transform.lossyScale.x;

            // 距離が遠すぎる場合は描画しない
            if (dist < 20000)
            {
                tailSprite.width += (int)dist;
                tailSprite.height = 120;
                tValue -= 0.3f;
            }
        }
        else
        {
            tailSprite.width = (int)(tailSprite.width * 0.95f);
            tailSprite.height = (int)(tailSprite.height * 0.95f);
            tValue += 0.05f;
        }

        // tValue 0 gives full alpha and 1 gives none: from rest, four moving frames (0.7, 0.4,
        // 0.1, 0) reach full alpha, and twenty still frames fade it again.
        tValue = Mathf.Clamp01(tValue);

        // α
        tailBase.alpha = NORVIRIX.Fade.Lerp(1, 0, tValue, NORVIRIX.Easing.QuadOut);

        prevPosition = transform.position;
    }
}
