/// <summary>
/// Concrete BaseShield with no additions; ShieldManager and spotlight sides use it.
/// </summary>
public class ShieldPanel : BaseShield 
{
}
