/*
 * Moves this object up and back down along y in sine-shaped arcs, halving the height after each
 * landing until the bounce count is used up. SetJump sets height, speed and count and starts play.
 * FixedUpdate advances the arc and writes y on each tick. ChkJumpEnd reports the finish, and
 * CancelJump stops early with y at 0.
 */
using UnityEngine;

public class JumpEffect : MonoBehaviour
{

    private Transform _TransBase;
    /// <summary>
    /// Arc progress: one arc runs from 0 to 1 and takes 1/_Speed seconds.
    /// </summary>
    public float _Frame;          // ジャンプ経過時間
    /// <summary>
    /// SetJump replaces a zero or negative speed with 1.
    /// </summary>
    public float _Speed = 1.0f;   // ジャンプ速度（減算値）
    public float _JumpVal = 32.0f;// ジャンプ値
    public bool _JumpEnd;         // ジャンプ終了
    public bool _IsPlaying;       // 実行中
    public int _BoundCnt;         // バウンド回数

    /// <summary>
    /// Awake()
    /// </summary>
    void Awake()
    {
        _TransBase = transform;
    }

    void Start()
    {
    
    }

    /// <summary>
    /// FixedUpdate()
    /// </summary>
    void FixedUpdate()
    {
        //---------------------------------
        // 実行チェック
        //---------------------------------
        if (_IsPlaying == false)
        {
            return;
        }
        //---------------------------------
        // 秒計算(0〜1)
        //---------------------------------
        _Frame += Time.deltaTime * _Speed;
    
        //---------------------------------
        // サイン関数で計算する
        //---------------------------------
        float DegF = 180 * _Frame;
        // Height = _JumpVal * sin(pi * _Frame). With _JumpVal 32, _Frame 0.5 gives 32, and _Frame
        // 1 gives 0, which counts as a landing.
        float SinF = _JumpVal * (float)System.Math.Sin(DegF / 180.0 * System.Math.PI);
    
        //---------------------------------
        // 回数チェック
        //---------------------------------
        if (SinF <= 0.0f)
        {
            //---------------------------------
            // 値クリア
            //---------------------------------
            SinF = 0.0f;
    
            //---------------------------------
            // 最大回数の0なら終了
            //---------------------------------
            if ((--_BoundCnt) <= 0)
            {
                // SetJump(32, 2, 3) gives three 0.5 s arcs peaking at 32, 16 and 8, and the third
                // landing ends the jump. A zero or negative height counts as a landing on every
                // tick.
                _JumpEnd = true;
            }
            //---------------------------------
            // 複数回跳ねる
            //---------------------------------
            else
            {
                //---------------------------------
                // 減速させながら跳ねる
                //---------------------------------
                _Frame = 0.0f;
                // Each new arc starts over from _Frame 0 at half the previous height.
                _JumpVal /= 2;
            }
        }
    
        //---------------------------------
        // 画像反映
        //---------------------------------
        _TransBase.localPosition = new Vector3(_TransBase.localPosition.x, SinF, _TransBase.localPosition.z);
    
        //---------------------------------
        // 終了チェック
        //---------------------------------
        if (_JumpEnd)
        {
            // The landing tick has already written y = 0, so the object ends at rest.
            _IsPlaying = false;
        }
    }
    
    /// <summary>
    /// ジャンプエフェクト開始
    /// </summary>
    /// <param name="_val">ジャンプ値</param>
    /// <param name="_spd">移動速度</param>
    /// <param name="_num">バウンド数</param>
    public void SetJump(float _val, float _spd, int _num = 1)
    {
        //---------------------------------
        // フラグ設定
        //---------------------------------
        _IsPlaying = true;
    
        //---------------------------------
        // ジャンプ値設定
        //---------------------------------
        _JumpVal = _val;
    
        //---------------------------------
        // 移動速度設定
        //---------------------------------
        _Speed = _spd;
        if (_Speed <= 0.0f)
        {
            _Speed = 1.0f;
        }
    
        //---------------------------------
        // パラメータ初期化
        //---------------------------------
        _Frame = 0.0f;
    
        //---------------------------------
        // バウンド回数
        //---------------------------------
        _BoundCnt = _num;
        // At least one arc is always played.
        if (_BoundCnt <= 0)
        {
            _BoundCnt = 1;
        }
    
        //---------------------------------
        // 終了フラグクリア
        //---------------------------------
        _JumpEnd = false;
    
        //---------------------------------
        // Y位置クリア
        //---------------------------------
        _TransBase.localPosition = new Vector3(_TransBase.localPosition.x, 0.0f, _TransBase.localPosition.z);
    }
    /// <summary>
    /// ジャンプエフェクト終了チェック
    /// </summary>
    public bool ChkJumpEnd()
    {
        return(_JumpEnd);
    }
    /// <summary>
    /// ジャンプエフェクト終了キャンセル
    /// </summary>
    public void CancelJump()
    {
        //---------------------------------
        // フラグ設定
        //---------------------------------
        _IsPlaying = false;
    
        //---------------------------------
        // Y位置クリア
        //---------------------------------
        _TransBase.localPosition = new Vector3(_TransBase.localPosition.x, 0.0f, _TransBase.localPosition.z);
    }
    /// <summary>
    /// リングバウンド:場外移動の拡大値
    /// </summary>
    /// <param name="_offset">Offset.</param>
    public void SetRingOutOffset(float _offset)
    {
        // Sets both x and y to the same offset. While a jump plays, FixedUpdate replaces y on its
        // next tick.
        _TransBase.localPosition = new Vector3(_offset, _offset, _TransBase.localPosition.z);
    }

    /// <summary>
    /// リングバウンド:内部移動の拡大値
    /// </summary>
    /// <param name="_offset">Offset.</param>
    public void SetRingInOffset(Vector2 _offset)
    {
        // While a jump plays, FixedUpdate replaces this y on its next tick.
        _TransBase.localPosition = new Vector3(_offset.x, _offset.y, _TransBase.localPosition.z);

    }
}
