/// <summary>
/// Lets a caller tear an object down through a single Destroy call.
/// </summary>
public interface IDestroyable
{
    void Destroy();
}
