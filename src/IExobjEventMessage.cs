using UnityEngine.EventSystems;

/// <summary>
/// Animation commands sent through the Unity EventSystem, so callers can reach targets without
/// holding a direct reference.
/// </summary>
public interface IExobjEventMessage : IEventSystemHandler
{
    /// <summary>
    /// アニメを１回再生する。
    /// </summary>
    void AnimationPlayON();
    /// <summary>
    /// アニメを逆再生する(アニメ名IN)
    /// </summary>
    void AnimationPlayIN(float _frame);
    /// <summary>
    /// アニメを再生する(アニメ名OUT)
    /// </summary>
    void AnimationPlayOUT(float _frame);
    /// <summary>
    /// アニメを直接次のコマに進める
    /// </summary>
    void AnimationPlayHIT();
}

/// <summary>
/// Lets event senders switch a ring player's extra object between display states.
/// </summary>
public interface IPlayerExObjEventMessage : IEventSystemHandler
{
    /// <summary>
    /// Toggle display state
    /// </summary>
    /// <param name="_state"></param>
    void ChangeDisplayState(RingPlayerExObj.ExObjectDisplayState _state);
}
