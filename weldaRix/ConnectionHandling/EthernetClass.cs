using System;
using System.Net.Sockets;
using weldaRix.ResponseHandling;
using System.Net;

namespace weldaRix.ConnectionHandling
{
    /// <summary>
    /// TCP link to a unit: connects with a bounded wait, sends asynchronously, then moves to
    /// receive mode and raises each reply or error as an event.
    /// </summary>
    public class EthernetClass : ConnectionHandlerTemplate
    {

        #region Constructor & Destructor
        public EthernetClass(ConnectionFactoryArgs conArgs)
            : base(conArgs)
        {
            // One shared buffer serves every receive, so a reply must be copied out before the
            // next receive clears it.
            dataBuffer = new byte[BufferSize];
        }
        #endregion Constructor & Destructor
        #region Properties
        private byte[] dataBuffer;
        private System.Net.Sockets.Socket ComPort; // Sockets class for comms link
        /// <summary>
        /// Always reports false whatever the socket state; PortAcitive and the socket's own
        /// Connected flag are what the send and receive paths check.
        /// </summary>
        public override bool Connected { get { return false; } }

        #endregion Properties
        #region Methods
        /// <summary>
        /// Establish Ethernet connection. 
        /// </summary>
        /// <returns></returns>
        public override ConnectionAttemptInfo Connect(CommsInitialiserArgs commInit)
        {
            // Uses IP address and port number.
            try
            {

                // Parse throws on a malformed address; the general catch below turns that into a
                // failed attempt.
                IPAddress ipAdd = IPAddress.Parse(commInit.IpAddress); // Extract IP Address.
                // Make a new socket. Protocol tcp
                ComPort = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                // Connect to the server using the IP address and port number.
                // Callback can be set up here but left till later.
                IAsyncResult result = ComPort.BeginConnect(ipAdd, commInit.PortNumber, null, null);
                // Wait 1200ms at the most. This was created to prevent a 30 sec wait because of a severed connection.
                // Normal for fixed connection is ~30ms;
                // If necessary should be possible to use a serial port byte character timeout and set the port number to be Null
                bool success = result.AsyncWaitHandle.WaitOne(1200, true);
                // The wait handle is closed whether or not the connect finished, so the result
                // cannot be waited on again.
                result.AsyncWaitHandle.Close();
                // On timeout the socket is closed and cleared, so PortAcitive reports false after a
                // failed attempt.
                if (!success)
                {
                    ComPort.Close();
                    ComPort = null;
                    return new ConnectionAttemptInfo(false, ConnectionDescription, CommFun.Translate("Ethernet Failed to connect server") + ".");
                }

                // A finished wait does not mean success: a refused connection also completes, so
                // Connected decides the outcome.
                if (ComPort != null)
                {
                    if (ComPort.Connected)
                    {
                        return new ConnectionAttemptInfo(true, ConnectionDescription, "Socket connected " + commInit.IpAddress + " port " + commInit.PortNumber);
                    }
                }
                return new ConnectionAttemptInfo(false, ConnectionDescription, "Socket disconnected " + commInit.IpAddress + " port " + commInit.PortNumber);
            }
            catch (System.ObjectDisposedException)
            {
                return new ConnectionAttemptInfo( false, ConnectionDescription, "Object disposed " + commInit.IpAddress + " port " + commInit.PortNumber);
            }
            catch (Exception ex)
            {
                return new ConnectionAttemptInfo(false, ConnectionDescription, CommFun.Translate("Opening Ethernet Port") + ":" + ex.GetType().Name + " " + ex.Message);
            }
        }
        #region Overrides
        #region Connection Handling
        /// <summary>
        /// Close comports
        /// </summary>
        protected override void CloseConnection()
        {
            // Shutdown is only valid on a connected socket; Close alone is enough otherwise.
            if (ComPort.Connected)
            {
                ComPort.Shutdown(SocketShutdown.Both);
            }
            ComPort.Close();
            // Cleared so PortAcitive reports false after closing.
            ComPort = null;
        }

        public override string GetConnectionDescription()
        {
            return "Ethernet";
        }

        public override bool SetConnectionDescription(string strDescription)
        {
            return true;
        }
        #endregion connection Handling
        // Socket connection is port sensitive not really sensitive to connection status
        // until used.
        protected override bool PortAcitive()
        {

            // True once a socket exists, even if it never connected or has since dropped.
            return (ComPort != null);

        }
        /// <summary>
        /// Comms Layer. Path taken when data is written.
        /// After onSendComplete should move into data receive.
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        // Data send to current socket
        public override ConnectionAttemptInfo Send(byte[] message, int intOff, int intLength, int instanceID)
        {
            // The instance ID is stored on the object and read by the callbacks, so overlapping
            // sends with different IDs report under the latest one.
            InstanceID = instanceID;
            try
            {
                // newsocket is used because the socket could change while the
                // BeginSend takes place.
                System.Net.Sockets.Socket newSocket = ComPort;
                // Applies only to synchronous sends; BeginSend is not bound by it.
                newSocket.SendTimeout = 1000;
                if (newSocket.Connected)
                {
                    newSocket.BeginSend(message, 
                        intOff, 
                        intLength, 
                        SocketFlags.None, 
                        new AsyncCallback(OnSendComplete), 
                        newSocket);
                    // Success here only means the send was queued; send and receive failures
                    // arrive later through the received event.
                    return new ConnectionAttemptInfo(true, ConnectionDescription,"");
                }
                else
                {
                    return new ConnectionAttemptInfo(false, ConnectionDescription, "Failed to send Ethernet packet");
                }
            }
            catch (Exception ex)
            {
                return new ConnectionAttemptInfo(false, ConnectionDescription, "Ethernet Send: " + ex.Message);
            }
        }

        /// <summary>
        ///  Comms Layer - Response path
        ///  This delegate gets called when data is sent.
        ///  We switch the class into receive mode from here.
        /// </summary>
        /// <param name="result"></param>
        private void OnSendComplete(IAsyncResult result)
        {
            DataReceivedArgs dra = new DataReceivedArgs(InstanceID, "Ethernet");
            try
            {
                // The socket comes from the async state, not ComPort, so a replaced or cleared
                // ComPort does not affect this callback.
                System.Net.Sockets.Socket portId = (Socket)result.AsyncState;  // Need to pass the socket used in callback
                int sentLength = portId.EndSend(result);
                // A positive count starts the reply read; zero bytes is reported as an error event
                // and no receive is started.
                if(sentLength>0)
                    StartReceiving(portId);
                else
                {
                    dra.ErrorMessage= "Zero bytes sent";
                    FireReceivedEvent(dra);
                }
            }
            catch (Exception ex)
            {
                dra.ErrorMessage = CommFun.Translate("On send complete") + " " + ex.Message;
                FireReceivedEvent(dra);
            }
        }
        /// <summary>
        /// Receive data from the current open socket.
        /// </summary>
        /// <returns></returns>
        public override bool BeginReceive(int InstanceID)
        {
            // Copied locally so ComPort changing between the check and the call cannot pass a null
            // socket.
            System.Net.Sockets.Socket skt=ComPort;
            if (skt != null && skt.Connected)
            {
                this.InstanceID = InstanceID;
                StartReceiving(skt);
                return true;
            }
            return false;

        }

        // Start receive by setting up async.
        private void StartReceiving(System.Net.Sockets.Socket skt)
        {
            // The buffer is cleared before each receive, so a receive started while an earlier
            // reply is still being read wipes that data.
            Array.Clear(dataBuffer, 0, BufferSize);  // Clear buffer
            skt.BeginReceive(dataBuffer, 0, BufferSize, SocketFlags.None, new AsyncCallback(Ethernet_DataReceived), skt);
        }

        /// <summary>
        /// Comms Layer - Data received
        /// This delegate is called when data is received. It copies data from
        /// dataBuffer into a dedicated array.
        /// </summary>
        /// <param name="result"></param>
        private void Ethernet_DataReceived(IAsyncResult result)
        {
            DataReceivedArgs dra = new DataReceivedArgs(InstanceID, "Ethernet");
            try
            {
                // Stays zero when EndReceive fails or the socket is gone, which routes to the
                // zero-length disconnect below.
                int bytesRead = 0;
                Socket skt = (Socket)result.AsyncState;
                if (skt != null)
                {
                    if (skt.Connected)
                    {
                        try
                        {

                            bytesRead = skt.EndReceive(result);

                        }
                        catch (SocketException ex)
                        {
                            // Disconnect is already called here, and then again below for the zero
                            // count, so failures can disconnect twice.
                            Disconnect(true,  InstanceID + " Ethernet_DataReceived " +  ex.Message);
                        }
                    }
                    else
                    {
                        Disconnect(true, InstanceID + " Socket disconnected after receive.");
                    }
                }
                else
                {
                    Disconnect(true,  InstanceID + "Socket disposed after receive.");
                }
                // Zero bytes read means the peer closed the link; only a positive count is passed
                // on as data.
                if (bytesRead > 0)
                {
                    // Only the bytes actually read are copied, so later receives into the shared
                    // buffer do not change this event's data.
                    dra.CopyData(dataBuffer, (uint)bytesRead);
                    dra.ConnectionObject = skt;
                    FireReceivedEvent(dra);
                }
                else
                {
                    Disconnect(true,  "Ethernet_DataReceived: Zero length data");
                }
            }
            catch (SocketException ex)
            {
                string SktTxt = InstanceID + CommFun.Translate("Data receive event: Socket connection aborted")
                    + " " + ex.Message;
                Disconnect(true,  SktTxt);
            }
            catch (System.ObjectDisposedException ex)
            {
                string Txt = InstanceID + "Object Disposed) " + ex.Message;
                Disconnect(true, Txt);
            }
            catch (Exception ex)
            {
                string txt = InstanceID + CommFun.Translate("Data receive event") + ": " + ex.Message;
                Disconnect(true,  txt);
                
            }
        }
        #endregion Overrides
        #endregion Methods
    }
}
