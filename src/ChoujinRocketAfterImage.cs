/*
 * Draws a trail of grayscale copies of a character. ChrImageSet must finish first: it gives each
 * copy gray head and body sprites, scales it to the character size and starts its read index at
 * zero. Callers push position, offset and rotation samples through SetAfteraImageBuffer.
 * SetAfterImage then walks each copy through those samples at its own delay until the last copy
 * runs out of samples or the wait budget is used up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChoujinRocketAfterImage : MonoBehaviour
{
    [SerializeField]
    private Shader ChangeShader; // グレースケール用シェーダ

    [SerializeField]
    private List< UISpriteChangeShader > headChangerList; // グレースケールスプライト格納用
    [SerializeField]
    private List< UISpriteChangeShader > bodyChangerList; // グレースケールスプライト格納用

    [SerializeField]
    private List< Transform > spriteScaleTransList; // スケール調整用
    [SerializeField]
    private List< Transform > spriteTransList; // 座標反映用
    [SerializeField]
    private List< GameObject > spriteObjectList; // アクティブ、非アクティブ用

    [SerializeField]
    private List<int> afterImageDelayList; // ディレイ

    /// <summary>
    /// Taken from spriteObjectList's size; every other serialized list is indexed in step with it,
    /// so each must be at least this long.
    /// </summary>
    int ListCount; // リストサイズ格納用
    bool afterImageEndFlg;
    List<Vector3> afterImageNextPosList = new List<Vector3>();
    List<Vector2> afterImageNextOffsetPosList = new List<Vector2>();
    List<Vector3> afterImageNextRotList = new List<Vector3>();

    List<int> afterImageCountList = new List<int>();


    // 残像用のスプライトの設定
    public IEnumerator ChrImageSet( ChrBall _chrball )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        ListCount = spriteObjectList.Count;

        Vector3 scale = Vector2.one * RingCashManager.GetCharaSize(_chrball.G_ObjIndex);

        for(int i = 0; i < ListCount; ++i)
        {
            headChangerList[i].Init(_chrball.headSprite, ChangeShader, null, 2);
            yield return YieldInstructionCache.WaitForFixedUpdate;
            bodyChangerList[i].Init(_chrball.bodySprite, ChangeShader, null, 2);
            yield return YieldInstructionCache.WaitForFixedUpdate;
            spriteScaleTransList[i].localScale = scale;

            // This appends one index per copy, so a second call adds entries instead of resetting
            // the ones already there.
            afterImageCountList.Add(0);
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        afterImageEndFlg = false;

    }

    // 残像を表示する処理の準備
    public void SetAfteraImageBuffer( Vector3 _position, Vector2 _offsetPos , Vector3 _rotation )
    {
        afterImageNextPosList.Add( _position );
        afterImageNextOffsetPosList.Add( _offsetPos );
        afterImageNextRotList.Add( _rotation );
    }

    // 用意された情報をもとに残像表示、非表示を行う
    public IEnumerator SetAfterImage(ChrStatus _chrsts)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        float maxWait = 200;

        while( !afterImageEndFlg )
        {
            for (int i = 0; i < ListCount; ++i) 
            {
                if (afterImageNextPosList.Count > afterImageCountList[i])
                {
                    // The stored position is made relative to the character's current position, so
                    // the copy sits where the character was at that sample, shifted by the
                    // sample's offset.
                    spriteTransList[i].localPosition = afterImageNextPosList[afterImageCountList[i]] - _chrsts.nowpos
                        + (Vector3)afterImageNextOffsetPosList[afterImageCountList[i]];

                    spriteTransList[i].localEulerAngles = afterImageNextRotList[afterImageCountList[i]];

                    // A copy with delay 3 stays on sample 0 for three fixed steps before its index
                    // starts to advance, which spaces the copies along the trail; the serialized
                    // delay values are used up as they count down.
                    if (afterImageDelayList[i] > 0)
                    {
                        afterImageDelayList[i]--;
                    }
                    else
                    {
                        afterImageCountList[i]++;
                    }
                }
                else
                {
                    spriteObjectList[i].SetActive(false);

                    // Only the last copy running out ends the loop; earlier copies are just
                    // hidden.
                    if ( i == ListCount - 1)
                    {
                        afterImageEndFlg = true;
                    }
                }

                // The budget loses one fixed delta per copy per step, so with 0.02 s steps and 4
                // copies it drops 0.08 each step and ends the loop after 2500 steps.
                if ((maxWait -= Time.fixedDeltaTime) <= 0)
                {
                    afterImageEndFlg = true;
                    break;
                }
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }
}
