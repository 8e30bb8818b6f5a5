/// <summary>
/// A class that JsonExporter may write to and read from a data file.
/// </summary>
public interface IExportable
{
}
