using System.IO.Ports;
using System.Windows;

namespace weldaRix.Delegates
{
    /// <summary>
    /// Two states for a log event: logging or disconnecting.
    /// </summary>
    public enum enLogEventStatus { Logging, Disconnecting }
}
