/*
 * Bundles a connection type, a buffer size and two callbacks (data received, connection changed)
 * into one object, so they can be passed as a single argument.
 */
namespace weldaRix.ConnectionHandling
{
    public class ConnectionFactoryArgs
    {
        public ConnectorType ConnectionType;
        public int BufferSize;
        public DataReceivedEventDelegate DataReceivedMethod;
        public ConnectionChangeEvenDelegate ConnectionChangedMethod;

        /// <summary>
        /// Copies each argument into its public field unchecked, so null delegates or a zero size
        /// pass through unchanged.
        /// </summary>
        public ConnectionFactoryArgs(ConnectorType connectionType, int bufferSize, DataReceivedEventDelegate dataReceivedMethod, ConnectionChangeEvenDelegate connectionChangedMethod)
        {
            ConnectionType = connectionType;
            BufferSize = bufferSize;
            DataReceivedMethod = dataReceivedMethod;
            ConnectionChangedMethod = connectionChangedMethod;
        }

    }
}
