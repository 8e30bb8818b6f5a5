/// <summary>
/// A migration step identified by an integer versionCode and run by Execute.
/// </summary>
public interface IMigrator
{
    int versionCode { get; }
    void Execute();
}
