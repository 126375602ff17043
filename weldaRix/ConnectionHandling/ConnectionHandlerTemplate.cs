using System;
using weldaRix.ResponseHandling;

namespace weldaRix.ConnectionHandling
{
    /// <summary>
    /// Base of the connections to a unit (Ethernet, serial, demo). A connection sends the bytes it
    /// is given and raises what comes back, and its closing, through the two delegates of its
    /// ConnectionFactoryArgs.
    /// </summary>
    public abstract class ConnectionHandlerTemplate
    {
        protected ConnectorType ConnectionType;
        protected int BufferSize;
        /// <summary>
        /// The id of the latest send or receive request; replies are raised under it.
        /// </summary>
        protected int InstanceID;
        protected string _ConnectionDescription;
        private DataReceivedEventDelegate DataReceivedMethod;
        private ConnectionChangeEvenDelegate ConnectionChangedMethod;
        private readonly object PortLock = new object();

        protected ConnectionHandlerTemplate(ConnectionFactoryArgs conArgs)
        {
            ConnectionType = conArgs.ConnectionType;
            BufferSize = conArgs.BufferSize;
            DataReceivedMethod = conArgs.DataReceivedMethod;
            ConnectionChangedMethod = conArgs.ConnectionChangedMethod;
            _ConnectionDescription = conArgs.ConnectionType.ToString();
        }

        public string ConnectionDescription
        {
            get { return _ConnectionDescription; }
        }

        public abstract bool Connected { get; }
        public abstract ConnectionAttemptInfo Connect(CommsInitialiserArgs commInit);
        public abstract ConnectionAttemptInfo Send(byte[] message, int intOff, int intLength, int instanceID);
        /// <summary>
        /// Asks for the rest of a reply that came in parts.
        /// </summary>
        public abstract bool BeginReceive(int InstanceID);
        public abstract string GetConnectionDescription();
        public abstract bool SetConnectionDescription(string strDescription);
        protected abstract void CloseConnection();
        protected abstract bool PortAcitive();

        /// <summary>
        /// Closes the port if it is open and, when asked, reports the closing.
        /// </summary>
        public void Disconnect(bool blFireEvent, string strMessage)
        {
            lock (PortLock)
            {
                try
                {
                    if (PortAcitive()) CloseConnection();
                }
                catch (Exception ex)
                {
                    strMessage += " " + ex.Message;
                }
            }
            if (blFireEvent)
            {
                ConnectionChangedArgs args = new ConnectionChangedArgs(InstanceID, true, strMessage);
                args.CommsType = ConnectionType;
                ConnectionChangeEvenDelegate handler = ConnectionChangedMethod;
                if (handler != null) handler(args);
            }
        }

        protected void FireReceivedEvent(DataReceivedArgs dra)
        {
            DataReceivedEventDelegate handler = DataReceivedMethod;
            if (handler != null) handler(dra);
        }
    }
}
