/*
 * On Start, hides every bullet sprite object and then shows exactly one, picked at random from the
 * array.
 */
using UnityEngine;

/// <summary>
/// 弾を飛ばす弾幕コンボ　アニメーション
/// </summary>
public class Combo_4501 : MonoBehaviour
{
    [SerializeField]
    private GameObject[]      BulletSprits;
    //******************************************************
    void Start()
    {
        Initialize();
    }

    private void Initialize()
    {
        foreach( GameObject obj in BulletSprits )
        {
            obj.SetActive( false );
        }

        // The returned value is used directly as an index, so it must fall within 0 to Length − 1.
        int i       = (int)NikuMath.GetRandLogic( BulletSprits.Length, 0, true );
        BulletSprits[ i ].SetActive( true );
    }
}
