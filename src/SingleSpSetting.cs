/*
 * Base for special-move settings keyed by one SpecialData.Type. A shared SingleSpNone with type
 * None serves as the fallback.
 */
using Niku.Models.Data;


public abstract class SingleSpSetting : SpSetting
{
    public abstract SpecialData.Type type { get; }
    
    private static SingleSpSetting _None = new SingleSpNone();
    
    public static SingleSpSetting None
    {
        get { return _None; }
    }
}

public class SingleSpNone : SingleSpSetting
{
    public override SpecialData.Type type { get { return SpecialData.Type.None; } }
}
