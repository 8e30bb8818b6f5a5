/// <summary>
/// Saves and restores an object's state through ByteStream: SaveState writes and LoadState reads.
/// </summary>
public interface ISerializableState
{
    void LoadState(ByteStream readOnlyData);
    void SaveState(ByteStream writeOnlyData);
}
