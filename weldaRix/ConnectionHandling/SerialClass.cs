/*
 * Connects to a device over a serial port and raises received data to the connection framework.
 * Connect creates, configures and opens the SerialPort. Send records the caller's instance id and
 * writes bytes with short timeouts. The port's DataReceived handler reads whatever bytes are
 * pending and raises them through FireReceivedEvent, tagged with the instance id stored last.
 * Connected returns false regardless of port state, while PortAcitive reports only whether a port
 * object exists.
 */
using System;
using System.IO.Ports;

using weldaRix.ResponseHandling;

namespace weldaRix.ConnectionHandling
{
    /// <summary>
    /// A serial port connection. Replies are tagged with the InstanceID of the most recent Send or BeginReceive.
    /// </summary>
    public class SerialClass : ConnectionHandlerTemplate
    {
        /// <summary>
        /// Created in Connect and null until then, so Send and CloseConnection require Connect to
        /// have run first.
        /// </summary>
        private SerialPort ComPort;

        // null serial port is always closed
        public override bool Connected
        {
            get { return false; }
        }

        #region Constructors

        public SerialClass(ConnectionFactoryArgs conArgs)
            : base(conArgs)
        {
            _ConnectionDescription = "Serial";
            // Received data is tagged -1 until Send or BeginReceive supplies an id.
            InstanceID = -1;
        }

        #endregion

        public override ConnectionAttemptInfo Connect(CommsInitialiserArgs commInit)
        {
            _ConnectionDescription = "Serial " + commInit.PortName;

            try
            {
                ComPort = new SerialPort();
                // The handler is attached before Open, so data arriving straight after opening has
                // a listener.
                ComPort.DataReceived += ComPort_DataReceived;
                ComPort.NewLine = "\r";
                ComPort.BaudRate = commInit.BaudRate;
                ComPort.PortName = commInit.PortName;

                if (!ComPort.IsOpen)
                {
                    ComPort.Open();
                }

                return new ConnectionAttemptInfo(true, ConnectionDescription, "", CommDEF.ConnectionErrors.None);
            }
            catch (Exception ex)
            {
                // Any exception during setup is reported as a Timeout error. The text combines a
                // translated label, the exception type name and its message.
                return new ConnectionAttemptInfo(false,
                    ConnectionDescription, 
                    CommFun.Translate("Opening USB Port") + ":" + ex.GetType().Name + " " + ex.Message,
                    CommDEF.ConnectionErrors.Timeout);
            }
        }

        /// <summary>
        /// Stores the id before writing, so replies raised later carry it. A zero length skips the
        /// write but still reports success. Write exceptions are not caught here and reach the
        /// caller.
        /// </summary>
        public override ConnectionAttemptInfo Send(byte[] message, int intOff, int intLength, int instanceID)
        {
            InstanceID = instanceID;
            bool connSuccess = true;
            string strError = string.Empty;
            if (intLength > 0)
            {
                // Timeouts of 150 ms apply to this write and to any reads that follow.
                this.ComPort.WriteTimeout = 150;
                this.ComPort.ReadTimeout = 150;
                // Drops unsent bytes left from earlier writes before writing this message.
                ComPort.DiscardOutBuffer();
                ComPort.Write(message, intOff, intLength);
            }

            return new ConnectionAttemptInfo(connSuccess, ConnectionDescription, strError, CommDEF.ConnectionErrors.None);
        }

        protected override void CloseConnection()
        {
            ComPort.Close();
        }

        public override string GetConnectionDescription()
        {
            return "Serial";
        }

        public override bool SetConnectionDescription(string strDescription)
        {
            return true;
        }

        /// <summary>
        /// Reception is event-driven, so this only records which instance later replies belong to.
        /// </summary>
        public override bool BeginReceive(int InstanceID)
        {
            this.InstanceID = InstanceID;
            return true;
        }

        protected override bool PortAcitive()
        {
            return ComPort != null;
        }

        /// <summary>
        /// Runs on the port's event thread. It reads the byte count pending at that moment into a
        /// BufferSize buffer and copies only the number actually read.
        /// </summary>
        private void ComPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            DataReceivedArgs drArgs = new DataReceivedArgs(InstanceID, "Serial");
            try
            {
                int intCount1 = ComPort.BytesToRead;
                // When nothing is pending, no event is raised.
                if (intCount1 > 0)
                {
                    byte[] byteBuff = new byte[BufferSize];
                    int intCount2 = ComPort.Read(byteBuff, 0, intCount1);
                    if (intCount2 > 0)
                    {
                        drArgs.CopyData(byteBuff, (uint)intCount2);
                    }
                    else
                    {
                        // A read returning zero bytes is still raised, carrying an error message
                        // instead of data.
                        drArgs.ErrorMessage = CommFun.Translate("Failed to read data") + " (" + CommFun.Translate("error") + ")";
                    }
                    FireReceivedEvent(drArgs);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported to listeners through the same event rather than thrown
                // on the port's thread.
                drArgs.ErrorMessage = CommFun.Translate("ComPort_DataReceived:") + ": " + ex.GetType().Name + " " + ex.Message;
                FireReceivedEvent(drArgs);
            }
        }
    }
}
