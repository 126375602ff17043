using weldaRix.Demo;

namespace weldaRix.ConnectionHandling
{
	public class CommsInitialiserArgs
	{
		// What COM type - TCP server is incoming connection, TCP client is outgoing
		public ConnectorType CommsType;
		// Connection id (for multiple COM types of the same ConnectorType)
		public int InterfaceID;
		// TCP only
		public int PortNumber;
		public string IpAddress;
		// application or user friendly description (e.g. DAU1 for channel 1 router)
		public string Description;
		// Interface specific
		public bool Poll;	// GPIB controllers can poll for incoming data
		// If the port we want to connect to doesn't exist (GPIB, USB-Serial), do we report/die or just ignore?
		public bool IgnoreUnavailable;
		/// <summary>
		/// When false, a failed server connection is not expected to throw.
		/// </summary>
		public bool RequireServer;	// If we cannot connect to a server, may not want to throw exceptions (usually for tcp servers)
		// Serial Port
		public string PortName;
		public int BaudRate;
		// For loading data directly to LCD and line ends
		public ParseEngine Engine;
		/// <summary>
		/// Every field starts at its default (null, 0, false) and must be set by the caller.
		/// </summary>
		public CommsInitialiserArgs()
		{
		}
	}
}
