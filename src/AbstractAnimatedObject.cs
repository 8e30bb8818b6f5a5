using System.Collections;
using UnityEngine;

// battle効果に使われているアニメーションオブジェクトの基底クラス
public abstract class AbstractAnimatedObject : MonoBehaviour
{
    protected abstract void ResetForward();                             // 再生前の初期化処理
    protected virtual void ResetReverse() { }                            // 再生前の初期化処理
    protected abstract IEnumerator AnimateForwardCoroutineImplementation(); // アニメーション再生
    protected virtual IEnumerator AnimateReverseCoroutineImplementation() { yield break; } // アニメーション再生
    protected abstract void SkipForward();                               // アニメーションのスキップ処理
    protected virtual void SkipReverse() { }                             // アニメーションのスキップ処理
}
