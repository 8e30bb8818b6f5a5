
/// <summary>
/// 擬音のアセットID. SPLASH_1 is the id 1 that SpSetting.debugOnomatopoeiaId gives by default.
/// </summary>
public enum ONOMATOPOEIA_ID
{
    SPLASH_1 = 1,
}
