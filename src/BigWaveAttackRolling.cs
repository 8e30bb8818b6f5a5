/*
 * Scales the rolling attack to whichever is larger, the character's chrScale or the given scale:
 * 1.2 and 1.0 give 1.2.
 */
using UnityEngine;

/// <summary>
/// ビッグウェーブ攻撃スクリプト
/// </summary>
public class BigWaveAttackRolling : Beltelio.Scene.BaseScript
{
    [SerializeField]
    GameObject scaleBaseObj;

    public void SetScale(ChrStatus chrStatus, float scale)
    {
        float newScale = Mathf.Max(chrStatus.chrScale, scale);
        scaleBaseObj.transform.localScale = Vector3.one * newScale;
    }
}
