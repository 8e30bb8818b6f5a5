/*
 * Passes a ChrBall's head and body sprites, each with the serialized replacement shader, to two
 * shader-changer scripts so the boat shows that character's image.
 */
using UnityEngine;
using Holoville.HOTween;


/// <summary>
/// 船のエフェクト制御関係
/// </summary>
public class BoatEffect : MonoBehaviour
{
    // シェーダ切り替え用のシェーダ
    [SerializeField]
    private Shader ChangeShader;

    // 頭部切り替えスクリプト
    [SerializeField]
    private UISpriteChangeShader headChanger;
    // 胴体切り替えスクリプト
    [SerializeField]
    private UISpriteChangeShader bodyChanger;
    // トランスフォーム格納用
    [SerializeField]
    private Transform spriteTrans;

    public void ChrImageSet( ChrBall _chrball ) {
        // 画像の差し替え
        headChanger.Init(_chrball.headSprite,ChangeShader);
        bodyChanger.Init(_chrball.bodySprite, ChangeShader);
    }
}
