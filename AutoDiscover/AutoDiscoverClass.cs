using RowLogging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using weldaRix;
using weldaRix.Discovery;
using weldaRix.RequestListHandling;

namespace AutoDiscover
{
    /// <summary>
    /// Finds units over the configured connector and fills the list with each unit's name,
    /// reporting through a single callback at the end.
    /// </summary>
    public class AutoDiscoverClass :
        ICommUnitDiscover
    {

        private int InterfaceID = 0;

        /// <summary>
        /// Interface for logging Network and return message traces to a log file
        /// </summary>
        private ILogFileHandler CommsTrace;

        /// <summary>
        /// The ID of the instance of this device on the computer
        /// </summary>
        private Int32 InstanceID;

        /// <summary>
        /// Instance of the Class that provides the Network communications support (NetLib library)
        /// </summary>
        private CommsAsyncClass ComAsync;

        /// <summary>
        /// Array of units discovered on the local network
        /// </summary>
        private List<DiscoveryData> DisoveredUnits1;

        private CommUnitDiscoverArgs DiscoverySettings;
        private KeyValuePair<int, string> AppVersion;

        private readonly object DisplayLock = new object();

        /// <summary>
        /// Enable/disable pollling
        /// </summary>
        public bool PollEnabled { get; set; }

        /// <summary>
        /// RS485 ID
        /// </summary>
        public sbyte RS485_ID { get; set; }

        /// <summary>
        /// The list of discovered units
        /// </summary>
        public List<DiscoveryData> UnitNames {
            get {
                return DisoveredUnits1;
            }
        }

        /// <summary>
        /// Get/Set the Comms Connection Object
        /// </summary>
        public byte ConnectionObject
        {
            get
            {
                // ComAsync is created only in GetUnitNames, so this and the other ComAsync
                // wrappers throw NullReferenceException before that call.
                return ComAsync.ConnectionObject;
            }
            set
            {
               ComAsync.ConnectionObject = value;
            }
        }


        /// <summary>
        /// Get /Set the Timeout delay.  Set true to elongate the timeout delay dues to (typically) slow responses 
        /// </summary>
        bool IngnoreTimeout
        {
            get { return ComAsync.IngnoreTimeout; }
            set { ComAsync.IngnoreTimeout = value; }
        }
        /// <summary>
        /// Override the reply delay
        /// </summary>
        public int ReceiveTimeoutInterval
        {
            get { return ComAsync.ReceiveTimeoutInterval; }
            set { ComAsync.ReceiveTimeoutInterval = value; }
        }
        /// <summary>
        /// Connect to the Serial (USB AND RS485) device
        /// Auto Discover can't use the blocking connection as it can cause problems at Ports being enabled and disabled.
        /// </summary>
        /// <param name="PortName">PortName</param>
        /// <param name="BaudRate">Baud Rate</param>
        /// <param name="Ping"></param>
        /// <param name="IgnoreUnavailable">Proceed if comms not available</param>
        public bool Connect(string PortName = "COM3", int BaudRate = 115200, bool Ping = true, bool IgnoreUnavailable = false, bool RequireServer = false)
        {
            PollEnabled = Ping;
            ComAsync.ConnectSerial(InterfaceID, PortName, BaudRate, IgnoreUnavailable, false, RequireServer);

            return ComAsync.Connected(InterfaceID);
        }

        /// <summary>
        /// Connects this instance of the Class to a Server Ethernet device
        /// Auto Discover can't use the blocking connection as it can cause problems at Ports being enabled and disabled.
        /// </summary>
        /// <param name="PortNo">The Ethertnet Port No</param>
        /// <param name="IpAddr">The IP Address</param>
        /// <param name="Description">The unique unit name</param>
        /// <param name="Ping"></param>
        /// <param name="IgnoreUnavailable">Proceed if comms not available</param>
        public bool Connect(int PortNo, string IpAddr, string Description, bool Ping = true, bool IgnoreUnavailable = false, bool RequireServer = false)
        {
            PollEnabled = Ping;
            ComAsync.ConnectEthernet(InterfaceID, PortNo, IpAddr, Description, IgnoreUnavailable, RequireServer);
            return ComAsync.Connected(InterfaceID);
        }


        /// <summary>
        /// Disconnect from Interface
        /// </summary>
        /// <param name="blFireDisconnectEvent">If not fire the disconnect event.  This is used to stop messaging causing the disconnect event and also to perform auto recconection</param>
        public void Disconnect(bool blFireDisconnectEvent = true, string Caller = "")
        {
            ComAsync.Disconnect(InterfaceID, blFireDisconnectEvent, Caller);

        }

        /// <summary>
        /// Execute the Callback call
        /// </summary>
        /// <param name="cdLoc"></param>
        public void CallbackApp(CallDetails cdLoc)
        {
            ComAsync.CallbackApp(cdLoc);
        }
        /// <summary>
        /// Define a non blocking request for data
        /// </summary>
        /// <param name="obj">The calling object</param>
        /// <param name="outCall">Call Back definition</param>
        public CallDetails CallBacks(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false, object DataStructure = null, RecProcess StatusUpdate = null)
        {
            return ComAsync.CallBacks(obj, outCall, intCount, confirmCommand, DataStructure, StatusUpdate);
        }



        /// <summary>
        /// Collect the data for the CallBack event
        /// </summary>
        /// <param name="tData"></param>
        /// <returns></returns>
        public int CollectData<T>(ref T tData, CallDetails cd = null)
        {
            return ComAsync.CollectData<T>(ref tData, cd);
        }

        /// <summary>
        /// Send a Command and putting the reply into the event buffer
        /// </summary>
        /// <param name="Sender">The form making the request</param>
        /// <param name="DestinationObject">The object being manipulated</param>
        /// <param name="Cmd">The command request</param>
        /// <returns>True if the message broadcast was successful</returns>
        public bool ReadStr(byte DestinationObject, object Sender, string Cmd, RecProcess innerHand, int innerCount, CallDetails cd = null, byte bytEncoding = 1)
        {
            return ComAsync.ReadStr(InterfaceID, DestinationObject, Sender, Cmd, innerHand, innerCount, cd, RS485_ID, bytEncoding);
        }





        public AutoDiscoverClass(KeyValuePair<int, string> appVersion, CommUnitDiscoverArgs args)
        {
            AppVersion = appVersion;
            DiscoverySettings = args;
            InstanceID = DiscoverySettings.ApplicationInstanceID;
            string ID = InstanceID.ToString();
            // -1 marks a non-RS485 connection; multi-drop discovery sets it from 1 to 15.
            RS485_ID = -1;

            LogFileHandlerArgs myLogArgs = new LogFileHandlerArgs(AppVersion, args.LogPath,
                                                        "UDP_DISCOVER_LOG"
                                                     , ID
                                                     ,"");


            CommsTrace = RowLogging.LogFileFactory.GetInstance(myLogArgs);
            CommsTrace.DisplayMessageEvent += DisplayStatusMessageEvent;
        }


        public void GetUnitNames(String strNetworkAdaptor = "", 
                            object obj = null, 
                            RecProcess outCall = null, 
                            int intCount = 0, 
                            bool ConfirmCommand = false)
        {

            UnitDiscoveryArgs dcargs = new UnitDiscoveryArgs(DisplayDebugString, DisplayStatusMessage, DiscoverySettings.PollTimeoutMicroSeconds, DiscoverySettings.WakeDelayMillSeconds);
            UnitDiscovery Discover = UnitDiscovery.GetInstance(dcargs);


            

            DisplayDebugString(InstanceID, "GetUnitNames", "Clear List", 7);
            CallDetails cd = null;

            // A new CommsAsyncClass is created on every discovery, replacing any earlier one.
            ComAsync = new CommsAsyncClass(AppVersion, CommsCommonSettings.UnitConnection, DiscoverySettings.LogPath);

            cd = ComAsync.CallBacks(obj, outCall, intCount, ConfirmCommand);



            if (ComAsync.ConnectionValid)
            {
                switch (CommsCommonSettings.UnitConnection)
                {
                    case ConnectorType.Ethernet:
                        {
                            RS485_ID = -1;

                            DisplayDebugString(InstanceID, "GetUnitNames", "Discover Ethernet Ports", 7);



                            DisoveredUnits1 = Discover.DiscoverEthernetUnits(strNetworkAdaptor);

                            // A null result from discovery is counted as zero units, which goes
                            // straight to the callback.
                            int MaxUnits = DisoveredUnits1 != null ? DisoveredUnits1.Count : 0;

                            // Units are named from the end of the list backwards, and each reply
                            // starts the next lookup.
                            int Attempt = MaxUnits;

                            DisplayDebugString(InstanceID, "GetUnitNames", "Get Ethernet Names", 7);

                            ConnectAndGetName1(cd, Attempt, MaxUnits);
                            break;
                        }
                    case ConnectorType.USB:
                        {
                            RS485_ID = -1;

                            DisplayDebugString(InstanceID, "GetUnitNames", "Discover USB Ports", 7);

                            DisoveredUnits1 = Discover.DiscoverUsbUnits();

                            int MaxUnits = DisoveredUnits1 != null ? DisoveredUnits1.Count : 0;

                            int Attempt = MaxUnits;

                            DisplayDebugString(InstanceID, "GetUnitNames", "Get USB Names", 7);

                            ConnectAndGetName1(cd, Attempt, MaxUnits);
                            break;
                        }
                    case ConnectorType.Serial:
                        {
                            DisplayDebugString(InstanceID, "GetUnitNames", "Discover 485 Units", 7);
                            DiscoverMultiDrop(cd, ComAsync);
                            break;
                        }
                    case ConnectorType.PSRV:
                        {
                            DisplayDebugString(InstanceID, "GetUnitNames", "Discover PSRV Ports", 7);
                            DisoveredUnits1 = Discover.DiscoverServerUnits(strNetworkAdaptor);

                            DisplayDebugString(InstanceID, "GetUnitNames", "Get PSRV Names", 7);
                            // Server units get no name lookup; the callback fires right after
                            // discovery.
                            CallbackApp(cd);
                            break;
                        }
                    case ConnectorType.Demo:
                        {
                            if (DiscoverySettings.DemoListDel != null)
                            {
                                DisoveredUnits1 = new List<DiscoveryData>();
                                var strList = DiscoverySettings.DemoListDel();

                                // The demo delegate returns a two-dimensional array whose rows
                                // hold the values for the two fields of each entry.
                                int ArrayCount = strList.GetLength(0);
                                for (Int32 inx = 0; inx < ArrayCount; inx++)
                                {
                                    DisoveredUnits1.Add(new DiscoveryData(inx.ToString(), "Demo", 0, "", strList[inx,0], strList[inx,1], ""));
                                     
                                }

                            }

                            CallbackApp(cd);

                            break;
                        }


                }
            }
            else
            {
                CallbackApp(cd);
            }
        }

        private void ConnectAndGetName1(CallDetails cd, int Attempt, int MaxUnits)
        {
            DisplayDebugString(InstanceID, "ConnectAndGetName", "Units Discovered: " + MaxUnits.ToString(), 7);

            // With zero attempts the callback fires at once with the extended timeout switched
            // off.
            if (Attempt == 0)
            {
                IngnoreTimeout = false;
                CallbackApp(cd);

            }
            else
            {
                IngnoreTimeout = true;
                DisplayDebugString(InstanceID, "ConnectAndGetName", "Connect to unit " + Attempt.ToString() + " of " + MaxUnits.ToString(), 7);

                bool serState = false;

                int CallBackMax = Attempt - 1;

                // The unit count rides in DataStructure so that AddToUnitNames can pass it on to
                // the next step.
                cd.DataStructure = MaxUnits;

                if (CommsCommonSettings.UnitConnection == ConnectorType.Ethernet)
                {
                    int intPort = DisoveredUnits1[CallBackMax].Port;
                    string strIpAddr = DisoveredUnits1[CallBackMax].Handle;
                    string strDescription = DisoveredUnits1[CallBackMax].DeviceType;
                    bool blPing = false;
                    bool blIgnoreUnavailable = true;
                    serState = Connect(intPort, strIpAddr, strDescription, blPing,blIgnoreUnavailable, false);
                }
                else
                {
                    string strPortName = DisoveredUnits1[CallBackMax].Handle;
                    bool blPing = false;
                    // The third argument is Ping, so this connect runs with polling off.
                    serState = Connect(strPortName, 115200, blPing);

                }

                if (serState)
                {
                    DisplayDebugString(InstanceID, "ConnectAndGetName", "Connected: Now Read UNAME", 7);
                    ReadStr(ConnectionObject, null, "UNAME?", GetUnitNames_, CallBackMax, cd);
                }
                else
                {
                    // A failed connect records the unit without disconnecting and moves on to the
                    // next index.
                    AddToUnitNames(cd, CallBackMax, "[unavailable]", false);
                }

            }
        }


        private void GetUnitNames_(int intCount = -1, 
                                   int ErrCode = 0, 
                                   object Response = null)
        {

            string LocName = string.Empty;

            // This is a fresh CallDetails, not the one started in GetUnitNames; CollectData is
            // expected to fill it, including DataStructure.
            CallDetails cd = new CallDetails();

            if (CollectData(ref LocName, cd) >= 0)
            {
                DisplayDebugString(InstanceID, "GetUnitNames_", "Replied: " + LocName, 7);
                AddToUnitNames(cd, intCount, LocName);
            }
            else
            {
                DisplayDebugString(InstanceID, "GetUnitNames_", "No reply: [Unknown]", 2);
                AddToUnitNames(cd, intCount, "[Unknown]");
            }

        }

        private void AddToUnitNames(CallDetails cd, int intUnitIndex, string strUnitName = "", bool AutoDisconnect = true)
        {
            if (AutoDisconnect)
            {
                DisplayDebugString(InstanceID, "AddToUnitNames", "Auto Disconnect", 7);
                ComAsync.DisconnectRequest(-1, false);
            }
            else
            {
                DisplayDebugString(InstanceID, "AddToUnitNames", "Connected", 7);
            }


            if (strUnitName.Length == 0)
            {
                strUnitName = "[unavailable]";
            }

            // intUnitIndex counts down to 0, and index 0 ends the chain.
            DisoveredUnits1[intUnitIndex].Name = strUnitName;

            // This cast throws if DataStructure was not set to an int.
            int MaxCount = (int)cd.DataStructure;


            if (intUnitIndex > 0)
            {
                ConnectAndGetName1(cd, intUnitIndex, MaxCount);
            }
            else
            {
                 

                IngnoreTimeout = false;
                CallbackApp(cd);
            }


        }

        private void DiscoverMultiDrop(CallDetails cd, CommsAsyncClass com, sbyte HashID = 1)
        {
            // A short 200 ms timeout is set because each of the 15 bus addresses is polled in
            // turn.
            ReceiveTimeoutInterval = 200;

            bool blOpen;
            blOpen = Connect(DiscoverySettings.SerialCommPort, DiscoverySettings.BaudRate, false);

            DisoveredUnits1 = new List<DiscoveryData>();

            if (blOpen)
            {

                // RS485_ID is read by ReadStr at each send, so every request goes to a different
                // address from 1 to 15.
                for (RS485_ID = 1; RS485_ID < 16; RS485_ID++)
                {
                    IngnoreTimeout = true;
                    ReadStr(ConnectionObject, null, "UNAME?", DiscoverMultiDropName, RS485_ID, cd);
                }
            }
            else
            {
                ResetTimeout();
                IngnoreTimeout = false;
                CallbackApp(cd);
            }

        }

        public void  ResetTimeout()
        {
            ComAsync.ResetTimeout();
        }

        private void DiscoverMultiDropName(int intCount = -1,
                                           int ErrCode = 0,
                                           object Response = null)
        {

            string LocName = string.Empty;
           
            CallDetails cd = new CallDetails();

            sbyte ID = (sbyte)intCount;

            if (CollectData(ref LocName, cd) >= 0)
            {

                DiscoveryData di = new DiscoveryData(ID.ToString(), "RS485", 0, "", LocName);
                DisoveredUnits1.Add(di);

            }

            // Finishing depends on a callback arriving for ID 15. Replies that fail are not added
            // to the list but still count toward the end.
            if (ID >= 15)
            {
                CloseAndCallBack(cd);

                return;
            }

            return;

        }

        private void CloseAndCallBack(CallDetails cd)
        {

            ComAsync.DisconnectRequest(-1, false);

            ResetTimeout();

            IngnoreTimeout = false;
            CallbackApp(cd);

        }
       

        /// <summary>
        /// Event Driven Status message display routine.
        /// Displays status messages received to the Debug window (if open) and
        /// Log the Comms Trace (if logging is enabled)
        /// </summary>
        /// <param name="e">The status mesage</param>

        public void DisplayStatusMessageEvent(DisplayEventArgs e)
        {
            DisplayStatusMessage(e.InterfaceInstance, e.Message, e.Type, e.DisplayTrace, e.LogToFile);
        }
        public void DisplayStatusMessage(int InterfaceInstance, string msg, byte id, bool DispDebug = true, bool writeToFile = true)
        {

            bool TakenLock = false;

            try
            {
                // The lock makes status messages from different threads take turns writing the
                // trace.
                Monitor.Enter(DisplayLock, ref TakenLock);


                if ((CommsCommonSettings.DebugWindowShown || CommsCommonSettings.LogUDPComms))
                {
                    DisplayDebugString(InterfaceInstance, "TCP Data Handler", msg, 7,
                                        writeToFile);

                }
            }
            finally
            {
                if (TakenLock)
                    Monitor.Exit(DisplayLock);
            }
        }


        /// <summary>
        /// Displays TX and RX Port messages in the COMMS TRACE of the main debug screen
        /// </summary>
        /// <param name="strType">The broad class of message</param>
        /// <param name="strDisplay">the detail message</param>
        /// <param name="WriteToFile">Force a write to the Comms Log, even if the global switch for writing to file is set to Off </param>
        /// <param name="bytTextColour">The status message type. Tx = blue = 2, Rx= red = 0, Rx Set = black = 1, Tx Set = fuchsia = 4</param>
        private void DisplayDebugString(int InterfaceInstance, string strType, string strDisplay, byte bytTextColour = 2, bool WriteToFile = true)
        {
            string NewLine = "\r";
            string InstanceString = "(" + InstanceID + ")";

            // The "hh" format gives a 12-hour clock with no AM/PM marker.
            string Prefix = "\r\r" + System.DateTime.Now.ToString("hh:mm:ss.fff") + InstanceString + ":" + strType + ":";
            string Postfix = string.Empty;





            // Post a message to the UI Debug form
            if (CommsCommonSettings.DebugEventSet)
            {
                CommsCommonSettings.CollectCommsTrace(Prefix + strDisplay + NewLine, bytTextColour);
            }

            // Log to the file
            if (CommsCommonSettings.LogUDPComms)
            {
                // The file record always shows this class's InstanceID, not the InterfaceInstance
                // that was passed in.
                CommsTrace.Record(Prefix + ":" + Postfix + "\r:" + strDisplay);
            }
        }

    }

} // Namespace
