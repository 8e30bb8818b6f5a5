/*
 * Drives a character overlay built from one normal sprite and several additive-blended copies.
 * Awake hides them all. The appear coroutine slides and fades the additive copies in, then swaps
 * to the normal sprite in its attack pose. The leave coroutine fades and enlarges the normal
 * sprite until it is hidden. ChangePose and SetWarsmanBasePosition can be called between these to
 * pick the body sprite and to move the shared base transform.
 */
using System.Collections;
using UnityEngine;

public class ImNotAlone : MonoBehaviour {
    [SerializeField]
    private UISprite NormalWarsSprite; // DarkZone　以外の通常立ち絵　（テンプレートが複数ある玉肌フィーチャー去り行く者を参考）
    [SerializeField]
    private Transform NormalWarsTrans;
    [SerializeField]
    private UISprite[] AdditiveWarsSprite; // 加算合成で置くウォーズマンタッチ
    /// <summary>
    /// Indexed in step with AdditiveWarsSprite, so it needs at least as many entries as that array.
    /// </summary>
    [SerializeField]
    private Transform[] AdditiveWarsTrans;
    [SerializeField]
    private Transform BaseWarsTrans;

    void Awake()
    {
        Initialize();
    }

    //アルムテンプレ初期化
    private void Initialize()
    {
        NormalWarsSprite.enabled = false;

        foreach(var _s in AdditiveWarsSprite)
        {
            _s.enabled = false;
        }
    }

    // ウォーズマン触覚のポジションを基底ポジから設定
    public void SetWarsmanBasePosition( Vector3 _setPos )
    {
        BaseWarsTrans.localPosition = _setPos;
    }

    /// <summary>
    /// Only WAIT and ATACK change the sprite name; any other value leaves the current body sprite
    /// as it is.
    /// </summary>
    public void ChangePose( NIKU_ENUMS.DISPPAT _pose )
    {
        switch( _pose )
        {
            case NIKU_ENUMS.DISPPAT.WAIT:
                {
                    NormalWarsSprite.spriteName = "stay_body";
                }
                break;

            case NIKU_ENUMS.DISPPAT.ATACK:
                {
                    NormalWarsSprite.spriteName = "attack_body";
                }
                break;
        }
    }

    public IEnumerator WarsmanAppearAnimation( float _slideDist )
    {
        //この画像だけ普通に出す
        yield return YieldInstructionCache.WaitForFixedUpdate;

        foreach( var _a in AdditiveWarsSprite )
        {
            _a.enabled = true;
            _a.alpha = 0;
        }

        var _stAlp = 0f;
        var _edAlp = 1f;

        // The first additive copy starts left of its rest position and every other copy starts
        // further out on the right. With _slideDist 100 they begin at x -100 and x 150, and all
        // end at zero.
        var _stLeftPos = ( Vector3.left * _slideDist );
        var _stRightPos = ( Vector3.right * ( _slideDist * 1.5f ) );

        yield return StartCoroutine( NORVIRIX.Fade.FloatFade( _t =>
            {
                for( int _i = 0; _i < AdditiveWarsSprite.Length; ++_i )
                {
                    AdditiveWarsTrans[_i].localPosition = NikuEase.Lerp(( _i == 0 ? _stLeftPos : _stRightPos ), Vector3.zero, _t, NikuEase.EASING.Linear );
                    AdditiveWarsSprite[_i].alpha = NikuEase.Lerp( _stAlp, _edAlp, _t, NikuEase.EASING.QuadOut );
                }
            }, 0.7f ) );

        // Once the copies have faded in, the normal sprite replaces them, already in the attack
        // pose.
        ChangePose( NIKU_ENUMS.DISPPAT.ATACK );

        NormalWarsSprite.enabled = true;

        foreach( var _a in AdditiveWarsSprite )
        {
            _a.enabled = false;
        }
    }

    public IEnumerator WarsmanLeaveAnimation()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var _stAlp = 1f;
        var _edAlp = 0f;

        var _stScl = Vector3.one;
        var _edScl = new Vector3( 1.5f, 1.5f, 1f );

        yield return StartCoroutine( NORVIRIX.Fade.FloatFade( _t =>
            {
                    // 軸足については立ちにする処理が特になかったのでパス
                    NormalWarsSprite.alpha = NikuEase.Lerp( _stAlp, _edAlp, _t, NikuEase.EASING.Linear );
                    NormalWarsTrans.localScale = NikuEase.Lerp( _stScl, _edScl, _t, NikuEase.EASING.QuadOut );
            }, 0.5f ) );

        NormalWarsSprite.enabled = false;
    }
}
