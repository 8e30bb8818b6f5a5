/*
 * Spawns the shared launch effect under this object on the same layer, scales it by about 2.68 in
 * X and Y, and turns it 180 degrees about Z. The context menu entry runs it from the inspector.
 */
using UnityEngine;

/// <summary>
/// メテオスライサーの演出制御
/// メテオスライサーの発動エフェクトのステップは３つあるが、
/// アニメーションはステップごとに三つできるため、
/// このスクリプトはアニメの制御は行わない。
/// アニメーターで制御する。
/// </summary>
public class MeteorSlicerEffect : MonoBehaviour
{
    [SerializeField]
    UISpriteAnimation launchAnimation; // 発動演出（１ステップ目用
    // 2ステップ目はスキルスロットの流れる背景。
    // 3ステップ目は、ぶったぎれた文字、振動はカメラの振動で制御するのでここでは制御しない。

    [ContextMenu("execute")]
    public void ShowLaunchEffect()
    {
        GameObject obj = GameObject.Instantiate(ModelManager.Instance.GetBattleGameObje(ModelManager.BATTLEOBJID.LAUNCHEFFECT), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
        NGUITools.SetLayer(obj, this.gameObject.layer);
        obj.transform.parent = this.transform;

        // 1500 / 280 / 2 ≈ 2.68, the same factor HellWindmillEffect uses.
        float magni = 1500f / 280f / 2f;

        obj.transform.localScale = new Vector3(magni, magni, 1f);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
    }
}
