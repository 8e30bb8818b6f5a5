/// <summary>
/// Holds an effective attribute and a weak attribute, each with its own rate.
/// </summary>
public struct AttributeParam
{
    public HeroAttribute effective;
    public HeroAttribute weak;
    public float effctive_rate;
    public float weak_rate;

    public AttributeParam(HeroAttribute _effective, HeroAttribute _weak, float _effctive_rate, float _weak_rate)
    {
        effective = _effective;
        weak = _weak;
        effctive_rate = _effctive_rate;
        weak_rate = _weak_rate;
    }
}
