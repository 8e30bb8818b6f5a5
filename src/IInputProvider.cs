/*
 * An input source that callers poll for smash state and pointer position; GetArrowPoint fills the
 * caller's start and end vectors through ref and returns a bool.
 */
using UnityEngine;

public interface IInputProvider
{
    void Init();
    void Update();
    void ReqSmash();
    void WaitSmash();
    bool GetSmashSts();
    bool ChkSmashWait();
    bool GetArrowPoint(ref Vector2 vectorStart, ref Vector2 vectorEnd);
    Vector2 GetMouseNow();

    #region for KKD
    Vector2 GetMouseNowKKD();	// KKD
    #endregion
}
