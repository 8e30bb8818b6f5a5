namespace Beltelio.Logic.Backend
{
    /// <summary>
    /// Options of one API call.
    /// </summary>
    public enum BackendOption
    {
        /// <summary>The reply body comes LZ4-compressed (the request sends is_compressed=1).</summary>
        Compressed,
        /// <summary>The call does not fire ApplicationLogic.onStartRequest.</summary>
        DontCallOnRequest,
    }
}
