/*
 * Base for tag-special settings, each registered under both a mainType and a subType. subType
 * defaults to the next enum value after mainType. TagSpNone, with both types None, is the
 * fallback, and tag settings report 225 instead of the base 203 for debugValueOnRank4.
 */
using Niku.Models.Data;


public abstract class TagSpSetting : SpSetting
{
    public abstract TagSpecialData.Type mainType { get; }
    /// <summary>
    /// The next enum value is found by integer cast. For example, a mainType of int value 20 yields
    /// subType 21, whether or not 21 is a named member.
    /// </summary>
    public virtual TagSpecialData.Type subType { get { return (TagSpecialData.Type)((int)mainType + 1); } }
    
    private static TagSpSetting _None = new TagSpNone();
    
    public static TagSpSetting None
    {
        get { return _None; }
    }
    
    public override int debugValueOnRank4
    {
        get { return 225; }
    }
}

public class TagSpNone : TagSpSetting
{
    public override TagSpecialData.Type mainType { get { return TagSpecialData.Type.None; } }
    public override TagSpecialData.Type subType { get { return TagSpecialData.Type.None; } }
}
