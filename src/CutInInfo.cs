
/// <summary>
/// カットイン演出の情報
/// </summary>
public class CutInInfo
{
    /// <summary>
    /// The cut-in effect kinds that a special move's cutinEffect names: 1 is the normal one that
    /// SpSetting.debugCutinEffect gives by default, 2 the medium one.
    /// </summary>
    public enum EffectDataKind
    {
        SPNormal = 1,
        SPMid = 2,
    }
}
