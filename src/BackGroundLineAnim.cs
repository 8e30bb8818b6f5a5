/*
 * Drives a repeating background line effect: objects start hidden and placed at the start
 * position, and a coroutine launches a short upward sweep every 0.2 seconds until the flag is
 * cleared. Each sweep shows one line object, moves its transform linearly from AnimStartPos to
 * AnimEndPos over 0.35 seconds, then hides it again. When the loop stops, every line object is
 * hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BackGroundLineAnim : MonoBehaviour
{
    /// <summary> フラグ </summary>
    public bool AnimationFlg
    {
        // The getter is private, so outside code can only set the flag; setting it to false is how
        // callers stop the loop in LineAnimationStart.
        private get;
        set;
    }

    /// <summary> 演出用WorldPositionList </summary>
    [SerializeField]
    private List<GameObject> LineEffectObjList;
    /// <summary>
    /// Indexed in parallel with LineEffectObjList, so entry i here must be the transform of object
    /// i.
    /// </summary>
    [SerializeField]
    private List<Transform> LineEffectTransList;

    /// <summary> 移動スタート位置 </summary>
    private readonly Vector3 AnimStartPos = Vector3.up * -1000;
    /// <summary> 移動終了位置 </summary>
    private readonly Vector3 AnimEndPos = Vector3.up * 1000;
    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    /// <summary> Awake </summary>
    private void Awake()
    {
        // Awake runs before any coroutine is started on this component, so every line is hidden
        // and parked at AnimStartPos before the first sweep.
        Initialize();
    }
    private void Initialize()
    {
        foreach (var _obj in LineEffectObjList)
        {
            _obj.SetActive(false);
        }
        foreach (var _trans in LineEffectTransList)
        {
            _trans.localPosition = AnimStartPos;
        }
        AnimationFlg = false;
    }
    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    /// <summary> 演出開始 </summary>
    /// <returns>The animation start.</returns>
    public IEnumerator LineAnimationStart()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Set only after the fixed-update wait, so a false written during that first frame is
        // overwritten and the loop still starts.
        AnimationFlg = true;
        while (AnimationFlg)
        {
            StartCoroutine(LineAnimation(0));
            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
        }
        // Runs once the flag goes false, so no line is left visible when the loop exits.
        foreach (var _obj in LineEffectObjList)
        {
            _obj.SetActive(false);
        }
    }
    /// <summary> 演出 </summary>
    /// <returns>The animation.</returns>
    /// <param name="_lineNum">Line index.</param>
    private IEnumerator LineAnimation(int _lineNum)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The index is checked only against the object list, so the transform list must hold at
        // least as many entries.
        if (!LineEffectObjList.IsValidIndex(_lineNum))
        {
            yield break;
        }
        LineEffectTransList[_lineNum].localPosition = AnimStartPos;
        LineEffectObjList[_lineNum].SetActive(true);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            LineEffectTransList[_lineNum].localPosition = NikuEase.Lerp(AnimStartPos, AnimEndPos, _t, NikuEase.EASING.Linear);
        }, 0.35f));
        // Snaps to the exact end position after the fade so the line does not stop short of
        // AnimEndPos.
        LineEffectTransList[_lineNum].localPosition = AnimEndPos;
        LineEffectObjList[_lineNum].SetActive(false);
    }
}
