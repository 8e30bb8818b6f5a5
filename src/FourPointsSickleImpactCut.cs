using UnityEngine;
using System.Collections;
using Beltelio.Scene;

public class FourPointsSickleImpactCut : BaseScript
{

    #region Constructors

    #endregion

    #region Unity Callbacks

    #endregion

    #region Public Methods

    /// <summary> カットマークの最初の片を配置します。 </summary>
    /// <param name="_pos"> カットマークを動かす場所。 </param>
    public void PlaceFirstCut( Vector3 _pos )
    {
        cut1Position.localPosition = _pos;
    }

    /// <summary> ワールド座標から与えられた距離でカットマークの最初の片を伸ばします。 </summary>
    /// <param name="_length"> カットマークを伸ばす長さ。 </param>
    public void SetFirstCutLength( float _length )
    {
        // The scale child is moved left by half the length, which keeps one end of the mark fixed
        // at the placed position while it stretches.
        cut1Scale.localPosition = Vector3.left * _length / 2;
    }

    /// <summary> カットマークの最初の片を回転します。 </summary>
    /// <param name="_angle"> カットマークを回転する角度。 </param>
    public void RotateFirstCut( float _angle )
    {
        cut1Position.localRotation = Quaternion.AngleAxis( _angle, Vector3.forward );
    }

    /// <summary> カットマークの最初の片を与えられた長さに合わせて伸ばします。 </summary>
    /// <param name="_length"> カットマークを伸ばす長さ。 </param>
    public void ScaleFirstCutByLength( float _length )
    {
        // The length is divided by the 160 base size of the art; for example, 320 gives a scale of
        // 2.
        ScaleFirstCut( _length / CutMarkLength );
    }

    /// <summary> 与えられた量でカットマークの最初の片のスケールを変更します。 </summary>
    /// <param name="_scale"> カットマークの最初の片のスケールを伸ばす量。 </param>
    public void ScaleFirstCut( float _scale )
    {
        // Only x is set, and y is forced to 1, so calling this during a fade undoes the thinning.
        Vector3 scale = new Vector3( _scale, 1f );
        cut1Scale.localScale = scale;
    }

    /// <summary> カットマークの２番目の片を配置します。 </summary>
    /// <param name="_pos"> カットマークを動かす場所。 </param>
    public void PlaceSecondCut( Vector3 _pos )
    {
        cut2Position.localPosition = _pos;
    }

    /// <summary> カットマークの２番目の片を与えられた長さに合わせて伸ばします。 </summary>
    /// <param name="_length"> カットマークを伸ばす長さ。 </param>
    public void SetSecondCutLength( float _length )
    {
        // The second piece is shifted left by half its length, matching the first.
        cut2Scale.localPosition = Vector3.left * _length / 2;
    }

    /// <summary> カットマークの２番目の片を回転します。 </summary>
    /// <param name="_angle"> カットマークを回転する角度。 </param>
    public void RotateSecondCut( float _angle )
    {
        cut2Position.localRotation = Quaternion.AngleAxis( _angle, Vector3.forward );
    }

    /// <summary> カットの２番目の片を与えられた長さに合わせて伸ばします。 </summary>
    /// <param name="_length"> カットを伸ばす長さ。 </param>
    public void ScaleSecondCutByLength( float _length )
    {
        // Like the first piece, this uses 160 as the base size, so 80 gives a scale of 0.5.
        ScaleSecondCut( _length / CutMarkLength );
    }

    /// <summary> カットの２番目の片を与えられた量でスケール変更を伸ばします。 </summary>
    /// <param name="_scale"> カットの２番目の片を伸ばすスケールの量。 </param>
    public void ScaleSecondCut( float _scale )
    {
        Vector3 scale = new Vector3( _scale, 1f );
        cut2Scale.localScale = scale;
    }

    /// <summary> カットラインのフェードアウトを開始します。 </summary>
    /// <param name="_time"> カットラインがフェードアウトする時間。 </param>
    /// <returns> コルーチン </returns>
    public Coroutine StartLineFading( float _time )
    {
        return StartCoroutine( _StartLineFading( _time ) );
    }

    #endregion

    #region Protected, Internal Methods

    /// <summary> カットマークがどれくらいの長さなのか。 </summary>
    protected float CutMarkLength { get { return 160f; } }

    #endregion

    #region Private Methods

    /// <summary>
    /// Only the y scale shrinks, from 1 to 0, so the lines thin out while keeping the length set by
    /// the scale methods.
    /// </summary>
    private IEnumerator _StartLineFading( float _time )
    {
        yield return StartCoroutine( NORVIRIX.Fade.FloatFade( _t =>
        {
            float scale = NORVIRIX.Fade.Lerp( 1f, 0f, _t, NORVIRIX.Easing.QuadOut );
            cut1Scale.localScale = new Vector3( cut1Scale.localScale.x, scale );
            cut2Scale.localScale = new Vector3( cut2Scale.localScale.x, scale );
        }, _time ) );
    }

    #endregion

    #region Overrides

    #endregion

    #region Protected, Internal Members

    #endregion

    #region Private Members

    [SerializeField]
    private Transform cut1Position;
    [SerializeField]
    private Transform cut1Rotation;
    [SerializeField]
    private Transform cut1Scale;
    [SerializeField]
    private Transform cut2Position;
    [SerializeField]
    private Transform cut2Rotation;
    [SerializeField]
    private Transform cut2Scale;

    #endregion

}
