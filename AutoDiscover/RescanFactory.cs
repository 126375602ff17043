using System.Collections.Generic;

namespace AutoDiscover
{
    /// <summary>
    /// Factory that hides the concrete rescan class behind IRescanClass for one instance and serial
    /// port.
    /// </summary>
    public static class RescanFactory
    {
        public static IRescanClass GetInstance(KeyValuePair<int, string> ApplicationVersion, int InstanceNo, string serialPort, int baudRate, DemoListDelegate DemoListDel, string LogPath)
        {
            return new RescanClass(ApplicationVersion, InstanceNo, serialPort, baudRate, DemoListDel, LogPath);
        }
    }
}
