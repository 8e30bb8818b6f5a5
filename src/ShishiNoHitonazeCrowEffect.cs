using UnityEngine;

/// <summary>
/// ライオンフィンガー：刺突エフェクト
/// </summary>
public class ShishiNoHitonazeCrowEffect : MonoBehaviour
{
	[SerializeField] private UISprite crowSprite;

    /// <summary>
    /// 刺突演出を行う
    /// </summary>
    public void StartSting()
    {
		// Swaps to the sting sprite; nothing else changes.
		crowSprite.spriteName = "LionFingerSting";
    }
}
