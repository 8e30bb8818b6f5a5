/*
 * Drives an ordered set of AbilityMultiFlag objects, showing them in groups and hiding them one at
 * a time. ShowFlags walks showOrder, animates each group forward together and waits for that group
 * before starting the next, counting shown flags in flagPointer. HideOneFlag reverses the flag at
 * flagPointer, mapped through hideOrder when one is set, and steps the pointer back. isShowing and
 * isHiding let callers wait on either process through WaitForShowing and WaitForHidingOneFlag.
 * Setup must run first so each flag receives the character status.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 胡桃の触覚など、何度も使用すると出現する物のロジックを扱う。
/// 静止時、UIGridを扱わせる等、場合によっては外部スクリプトからの干渉が必要。
/// 親クラスたる触覚オブジェクトは、Generic.List「flags」に、
/// 必ずIndex順に格納するように各スクリプトからSetupして貰わないといけないので注意。
/// </summary>
public class AbilityMultiFlagPool : Beltelio.Scene.BaseScript {
    /// <summary>
    /// Wrapper that lets a list of index lists be serialized and edited in the inspector. Each
    /// entry is one group of flags shown together.
    /// </summary>
    [Serializable]
    public class ListOfIndex { public List<int> indexList; }

    /// <summary>
    /// Position of the last shown flag, or -1 when none are shown. It goes up by one per shown flag
    /// and down by one per hidden flag.
    /// </summary>
    protected int flagPointer = -1;

    [SerializeField]
    protected bool alwaysShowFromStart;

    [SerializeField]
    protected List<AbilityMultiFlag> flags;

    [SerializeField, Tooltip("表示順番。（一回一つ以上表示可能）")]
    protected List<ListOfIndex> showOrder;

    [SerializeField, Tooltip("非表示順番。（必ず一つずつ）")]
    protected List<int> hideOrder;

    private bool isShowing;
    private bool isHiding;
    private ChrStatus userStatus;

    /// <summary>
    /// True while any flag is running its animation backward, which is how HideOneFlag plays
    /// hiding.
    /// </summary>
    public bool isAnyHidingAnimationRunning {
        get { return flags.Exists(
            delegate(AbilityMultiFlag _amf) {
                return _amf.isAnimationRunning && (_amf.IsAnimationRunningForward == false);
            }
        ); }
    }

    /// <summary>ポーリングしてきた外部スクリプト用InitMethod</summary>
    public void Setup(ChrStatus _userStatus) {
        userStatus = _userStatus;
        ChrStatusBasedInit(userStatus);
        for(int i = 0; i < flags.Count; ++i) {
            var flag = flags[i];
            // Null entries in flags are skipped here.
            if(flag != null) { flag.Setup(userStatus); }
        }
    }

    /// <summary>ステータスを使って初期化を行うプロセス。SetupMethodからしか呼ばれないはず。</summary>
    protected virtual void ChrStatusBasedInit(ChrStatus _chrStatus) {}

    /// <summary>個々のフラグのアニメーションが終わるまで待つプロセス。</summary>
    public virtual IEnumerator AfterFinishAnimation() {
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    #region 出現系

    public UnityEngine.Coroutine ShowFlags(int _usageLeft, bool isAtRoundStart = false) {
        return StartCoroutine(ShowFlags_Inner(_usageLeft, isAtRoundStart));
    }
    
    protected virtual IEnumerator ShowFlags_Inner(int _usageLeft, bool isAtRoundStart = false) {
        // 出現中か？
        isShowing = true;

        bool isAnyFlagAnimated = false;
        for(int i = 0; i < showOrder.Count; ++i) {
            var _fio_and_index = showOrder[i].indexList;
            // 各出現順番の内訳のコルーチンを溜めこむ
            List<Coroutine> divCoList = new List<Coroutine>();
            for(int j = 0; j < _fio_and_index.Count; ++j) {
                int flagIndex = _fio_and_index[j];
                // At round start with alwaysShowFromStart, every listed flag is animated in, but
                // flagPointer counts only the reusable ones below _usageLeft. Example: with
                // _usageLeft 2 and flags 0 to 3 all reusable, four flags animate and flagPointer
                // goes from -1 to 1.
                if(isAtRoundStart && alwaysShowFromStart) {
                    isAnyFlagAnimated = true;
                    if(flagIndex < _usageLeft && flags[flagIndex].isReusable) {
                        flagPointer++;
                    }
                    flags[flagIndex].AnimateForward();
                    divCoList.Add(flags[flagIndex].WaitForAnimation());
                }
                // 消費された機能を刷新する
                else if(flags[flagIndex].isReusable == false || flagIndex >= _usageLeft) {
                    flags[flagIndex].Refresh();
                }
                // 表示
                else {
                    isAnyFlagAnimated = true;
                    flags[flagIndex].AnimateForward();
                    flagPointer++;
                    divCoList.Add(flags[flagIndex].WaitForAnimation());
                }
            }
            // Waits for every coroutine in this group before starting the next group, so groups
            // appear one after another.
            yield return this.WaitForCoroutineGroup(divCoList);
        }

        // The AfterFinishAnimation wait runs only if at least one flag was animated.
        if(isAnyFlagAnimated) {
            yield return StartCoroutine(AfterFinishAnimation());
        }

        // 出現処理が終わった
        isShowing = false;
    }

    public Coroutine WaitForShowing() {
        return this.WaitUntilFixedUpdate(() => !isShowing);
    }

    #endregion // 出現系

    #region 非表示系

    public UnityEngine.Coroutine HideOneFlag() {
        return StartCoroutine(HideOneFlag_Inner());
    }

    protected virtual IEnumerator HideOneFlag_Inner() {
        // Nothing is hidden when no flag is counted as shown or the pointer is out of range.
        if(flagPointer < 0 || flagPointer >= flags.Count) {
            yield break;
        }
        int flagIndex = flagPointer;
        // When hideOrder is set, flagPointer is a position in hideOrder rather than a flag index.
        // For example, pointer 2 hides flags[hideOrder[2]].
        if(hideOrder != null && hideOrder.Count > 0) {
            flagIndex = hideOrder[flagPointer];
        }

        isHiding = true;
        flags[flagIndex].AnimateReverse();
        // The pointer is stepped back before the wait, so a second call made during this animation
        // targets the next flag.
        flagPointer--;
        yield return flags[flagIndex].WaitForAnimation();
        isHiding = false;
    }

    public Coroutine WaitForHidingOneFlag() {
        return this.WaitUntilFixedUpdate(() => !isHiding);
    }

    #endregion // 非表示系

    #region ColorObject.alpha系

    public void SetDisplay(bool _isShown) {
        SetAlpha(_isShown? 1.0f : 0.0f);
    }

    public void SetAlpha(float _alpha) {
        for(int i = 0; i < flags.Count; ++i) {
            flags[i].SetAlpha(_alpha);
        }
    }

    #endregion // ColorObject.alpha系

    /// <summary>ターンリセット系で使う</summary>
    public void RefreshPool() {
        // Calls Refresh on every flag, whatever its current state.
        flags.ForEach(delegate(AbilityMultiFlag _amf) {
            _amf.Refresh();
        });
    }
}
