/*
 * Carries the interface id, closed flag and optional message of a connection change; the
 * constructor leaves CommsType unset.
 */
namespace weldaRix.ConnectionHandling
{
	public class ConnectionChangedArgs
	{
		public ConnectorType CommsType;
		public int InterfaceID;
		public string Message;
		public bool IsClosed;
		public ConnectionChangedArgs(int interfaceID, bool isClosed, string message = "")
		{
			InterfaceID = interfaceID;
			Message = message;
			IsClosed = isClosed;
		}
	}
}
