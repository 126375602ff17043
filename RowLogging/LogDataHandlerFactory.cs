/*
 * Declares the callback type that log handlers use to report status messages.
 */
namespace RowLogging
{
    /// <summary>
    /// Each message arrives with its details bundled in a single DisplayEventArgs argument.
    /// </summary>
    public delegate void DisplayLogMessageDelegate(DisplayEventArgs e);
}
