/// <summary>
/// プール対象のオブジェクト
/// </summary>
public interface IReusableObject
{
    /// <summary>
    /// Pool members report through isReusable whether they may be handed out again.
    /// </summary>
    bool isReusable { get; }
}
