using UnityEngine;
using System.Collections;
using NORVIRIX;

/// <summary>
/// ３人へんしん斬りの斬撃エフェクト領域を管理します
/// </summary>
public class FourPointsSickleImpactSlashEffect : MonoBehaviour
{
    #region パブリックメソッド


    #endregion

    #region プライベートメソッド

    /// <summary> 汎用 : 初期化 </summary>
    private void Start()
    {
    }
    /// <summary> 汎用 : 毎フレーム呼ばれる処理 </summary>
	private void Update()
    {
    }
    /// <summary> イベント : 有効になった時 </summary>
    private void OnEnable()
    {
        // The effect replays on every enable, and each time the scale starts again from
        // scaleStartSlash.
        PlaySlashEffect();
    }

    /// <summary> 斬撃エフェクトを再生する </summary>
	private void PlaySlashEffect()
    {
        StartCoroutine( CoPlaySlashEffect() );
    }

    /// <summary> 斬撃エフェクトを再生するルーチン </summary>
	private IEnumerator CoPlaySlashEffect()
    {
        yield return StartCoroutine( Fade.FloatFade(_t =>
        {
            // The scale goes from start to end over TimeSlashUpAction seconds using the curve set
            // in the inspector.
            Vector3 scale = NikuEase.Lerp(scaleStartSlash, scaleEndSlash, _t, easingTypeHighScaleSlash);
            objSlash.transform.localScale = scale;
            return;
        }, TimeSlashUpAction ));
    }
    #endregion

    #region メンバー変数

    /// <summary> 斬撃部分のスケール変化させる緩急 </summary>
    [SerializeField] private NikuEase.EASING easingTypeHighScaleSlash = NikuEase.EASING.Linear;

    /// <summary> 斬撃部分のスタート時のスケール </summary>
    [SerializeField] private Vector3 scaleStartSlash = Vector3.zero;

    /// <summary> 斬撃部分のエンド時のスケール </summary>
    [SerializeField] private Vector3 scaleEndSlash = Vector3.zero;

    /// <summary> 斬撃部分 </summary>
    [SerializeField] private GameObject objSlash = null;

    /// <summary> 斬撃部分の処理の時間 </summary>
    [SerializeField] private float TimeSlashUpAction = 1.0f;
    #endregion

    
}
