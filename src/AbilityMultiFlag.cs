/*
 * Base for one reusable flag object whose visibility is set only through the ColorObject on the
 * same GameObject, which RequireComponent guarantees. A pool calls Setup with a character status,
 * which stores it and passes it to the ChrStatusBasedInit hook. Subclasses supply Refresh.
 */
using UnityEngine;

/// <summary>胡桃の触覚など、何度も使用すると出現する物・ロジックを扱う</summary>
[RequireComponent(typeof(ColorObject))]
public abstract class AbilityMultiFlag : AbstractAnimatedObject, IReusableObject {
    /// <summary>
    /// Reports isUsed, which starts true. The pool reads it to choose between showing this flag and
    /// refreshing it.
    /// </summary>
    public bool isReusable { get { return isUsed; } }
    private ColorObject colorObject {
        get {
            // Looked up on first use and cached in _co.
            if(_co == null) { _co = gameObject.GetComponent<ColorObject>(); }
            return _co;
        }
    }
    private ColorObject _co;
    private ChrStatus userStatus;

    protected bool isUsed = true;

    /// <summary>刷新ロジック。外部から実行可能。</summary>
    public abstract void Refresh();

    /// <summary>ポーリングしてきた外部スクリプト用InitMethod</summary>
    public void Setup(ChrStatus _userStatus) {
        userStatus = _userStatus;
        ChrStatusBasedInit(userStatus);
    }
    /// <summary>ステータスを使ってUISpriteを設定しなおすプロセス。SetupMethodからしか呼ばれないはず。</summary>
    protected virtual void ChrStatusBasedInit(ChrStatus _chrStatus) {}

    /// <summary>MonoBehaviour.gameObject.enabledと差し当たり同じ</summary>
    public void SetDisplay(bool _isShown) {
        // Display is just alpha 1 or 0; the GameObject's active state is left as it is.
        SetAlpha(_isShown? 1.0f : 0.0f);
    }
    /// <summary>ColorObject.colorと差し当たり同じ</summary>
    public void SetAlpha(float _alpha) {
        colorObject.alpha = _alpha;
    }
}
