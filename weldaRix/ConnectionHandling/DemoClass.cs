using System;
using System.Text;
using System.Threading;
using weldaRix.Demo;
using weldaRix.ResponseHandling;

namespace weldaRix.ConnectionHandling
{
    /// <summary>
    /// Connection to the program's simulated unit: each message sent is parsed by the ParseEngine
    /// of CommsInitialiserArgs.Engine on a pool thread, and its reply is raised like a reply from
    /// a real unit. A first byte below 16 marks a binary message, as on the port server.
    /// </summary>
    public class DemoClass : ConnectionHandlerTemplate
    {
        private ParseEngine Engine;

        public DemoClass(ConnectionFactoryArgs conArgs)
            : base(conArgs)
        {
            _ConnectionDescription = "Demo";
        }

        public override bool Connected
        {
            get { return Engine != null; }
        }

        public override ConnectionAttemptInfo Connect(CommsInitialiserArgs commInit)
        {
            if (commInit.Engine == null)
            {
                return new ConnectionAttemptInfo(false, ConnectionDescription, CommFun.Translate("Opening  Demo") + ": " + CommFun.Translate("Demo Status Offline"), CommDEF.ConnectionErrors.Timeout);
            }
            Engine = commInit.Engine;
            if (!Engine.Enabled) Engine.StartEngine();
            return new ConnectionAttemptInfo(true, ConnectionDescription, CommFun.Translate("Opening  Demo"));
        }

        public override ConnectionAttemptInfo Send(byte[] message, int intOff, int intLength, int instanceID)
        {
            InstanceID = instanceID;
            ParseEngine engine = Engine;
            if (engine == null || intLength <= 0)
            {
                return new ConnectionAttemptInfo(false, ConnectionDescription, CommFun.Translate("Demo Status Offline"));
            }
            byte[] bytMessage = new byte[intLength];
            Buffer.BlockCopy(message, intOff, bytMessage, 0, intLength);
            ThreadPool.QueueUserWorkItem(state => Reply(engine, bytMessage, instanceID));
            return new ConnectionAttemptInfo(true, ConnectionDescription, "");
        }

        private void Reply(ParseEngine engine, byte[] bytMessage, int instanceID)
        {
            DataReceivedArgs dra = new DataReceivedArgs(instanceID, "Demo");
            try
            {
                byte[] reply = bytMessage[0] < 16
                    ? engine.ParseBinaryMessage(bytMessage)
                    : engine.ParseAsciiMessage(Encoding.UTF8.GetString(bytMessage));
                dra.CopyData(reply, (uint)reply.Length);
            }
            catch (Exception ex)
            {
                dra.ErrorMessage = CommFun.Translate("Receive data") + ": " + ex.Message;
            }
            FireReceivedEvent(dra);
        }

        /// <summary>
        /// Waits for more from the unit: a message the engine sends on its own (NextMessage) is
        /// raised like any reply.
        /// </summary>
        public override bool BeginReceive(int InstanceID)
        {
            ParseEngine engine = Engine;
            byte[] later = engine != null ? engine.NextMessage() : null;
            if (later != null)
            {
                ThreadPool.QueueUserWorkItem(state =>
                {
                    DataReceivedArgs dra = new DataReceivedArgs(InstanceID, "Demo");
                    dra.CopyData(later, (uint)later.Length);
                    FireReceivedEvent(dra);
                });
            }
            return engine != null;
        }

        public override string GetConnectionDescription()
        {
            return "Demo";
        }

        public override bool SetConnectionDescription(string strDescription)
        {
            return true;
        }

        protected override void CloseConnection()
        {
            Engine = null;
        }

        protected override bool PortAcitive()
        {
            return Engine != null;
        }
    }
}
