/// <summary>
/// Floor info shared in battle
/// </summary>
public class GyudonFloorInfo
{
    public static GyudonFloorInfo instance
    {
        get { return SingletonContainer.GetInstance<GyudonFloorInfo>(); }
    }

    /// <summary>
    /// Static, so the value is shared by every instance and persists across battles until it is
    /// reset.
    /// </summary>
    public static bool isItemPopInThisTurn { get; set; }
}
