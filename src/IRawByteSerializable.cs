/// <summary>
/// Exposes an object's contents as a settable raw byte array.
/// </summary>
public interface IRawByteSerializable
{
    byte[] rawBytes { get; set; }
}
