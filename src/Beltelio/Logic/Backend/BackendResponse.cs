namespace Beltelio.Logic.Backend
{
    /// <summary>
    /// Base of the parsed API replies (JsonNetBackendResponse).
    /// </summary>
    public abstract class BackendResponse
    {
    }
}
