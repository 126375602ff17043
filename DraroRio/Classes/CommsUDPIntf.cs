/*
 * Discovers the units reachable over the configured connection type and fills UnitNames with
 * key/description pairs, then hands control back to the application through CallbackApp.
 * GetUnitNames builds a new CommsAsyncClass, runs the matching UnitDiscovery method into Units,
 * and picks a naming path. For Ethernet and USB, ConnectAndGetName and the GetUnitNames_ reply
 * handler take turns, connecting to one unit at a time. For multidrop, UNAME? is sent to every
 * RS485 ID on one serial port, and DiscoverMultiDrop_ collects the replies. UnitNames.Count
 * doubles as the index of the next entry in Units, so the two lists must stay aligned. ComAsync is
 * assigned only in GetUnitNames, so the members that delegate to it throw until that method has
 * run.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using RowLogging;

using weldaRix;
using weldaRix.Discovery;
using weldaRix.RequestListHandling;

using System.Net.NetworkInformation;
using System.ComponentModel;

namespace DraroRio.Classes
{
     class CommUnitDiscover
     {
          /// <summary>
          /// Never reassigned here, so every ComAsync call made by this class uses interface 0.
          /// </summary>
          private int InterfaceID = 0;
          LogFileHandler CommsTrace;
          /// <summary>
          /// Taken from the discovery settings; it names the log subfolder and is printed in every
          /// debug line prefix.
          /// </summary>
          private int InstanceID;
          /// <summary>
          /// Replaced on every GetUnitNames call, so connection state from a previous discovery is
          /// not reused.
          /// </summary>
          CommsAsyncClass ComAsync;
          /// <summary>
          /// Discovered ports keyed by the discovery layer's key; entry i must correspond to
          /// UnitNames entry i in the Ethernet, USB and PSRV paths.
          /// </summary>
          private List<KeyValuePair<string, CommDEF.PortDetails>> Units;
          public bool PollEnabled { get; set; }
        /// <summary>
        ///  Only used in 485 comms.
        /// </summary>
        public sbyte RS485_ID { get; set; }
        public byte ConnectionObject
        {
            get { return ComAsync.ConnectionObject; }
            set { ComAsync.ConnectionObject = value; }
        }
        /// <summary>
        /// Set true while discovery waits for replies, and set back to false when a discovery path
        /// completes, except in the no-connection exit of ConnectAndGetName.
        /// </summary>
        private bool IngnoreTimeout
        {
            get { return ComAsync.IngnoreTimeout; }
            set { ComAsync.IngnoreTimeout = value; }
        }
        public int ReceiveTimeoutInterval
        {
            get { return ComAsync.ReceiveTimeoutInterval; }
            set { ComAsync.ReceiveTimeoutInterval = value; }
        }
        /// <summary>
        /// Returns ComAsync's connection state for interface 0 straight after the connect request.
        /// </summary>
        public bool Connect(string PortName = "COM3", int BaudRate = 115200, bool Ping = true, bool IgnoreUnavailable = false, bool RequireServer = false)
        {
            PollEnabled = Ping;
            ComAsync.ConnectSerial(InterfaceID, PortName, BaudRate, IgnoreUnavailable, false, RequireServer);
            return ComAsync.Connected(InterfaceID);
        }
        /// <summary>
        /// ConnectAndGetName passes the discovered port's Handle as IpAddr and sets
        /// IgnoreUnavailable to true.
        /// </summary>
        public bool Connect(int PortNo, string IpAddr, string Description, bool Ping = true, bool IgnoreUnavailable = false, bool RequireServer = false)
        {
            PollEnabled = Ping;
            ComAsync.ConnectEthernet(InterfaceID, PortNo, IpAddr, Description, IgnoreUnavailable, RequireServer);
            return ComAsync.Connected(InterfaceID);
        }
        public void Disconnect(bool blFireDisconnectEvent = true, string Caller = "")
        {
            ComAsync.Disconnect(InterfaceID, blFireDisconnectEvent, Caller);
        }

        public void CallbackApp(CallDetails cdLoc)
        {
            ComAsync.CallbackApp(cdLoc);
        }

        /// <summary>
        /// Wraps the caller's completion callback and arguments into the CallDetails that is
        /// eventually passed to CallbackApp.
        /// </summary>
        public weldaRix.RequestListHandling.CallDetails CallBacks(object obj = null, DataTypes.RecProcess outCall = null, int intCount = 0, bool confirmCommand = false, object DataStructure = null, DataTypes.RecProcess StatusUpdate = null)
        {
            return ComAsync.CallBacks(obj, outCall, intCount, confirmCommand, DataStructure, StatusUpdate);
        }


        /// <summary>
        /// Callers treat a result of 0 or more as a successful read into tData.
        /// </summary>
        public int CollectData<T>(ref T tData, CallDetails cd = null)
        {
            return ComAsync.CollectData(ref tData, cd);
        }

        /// <summary>
        /// Appends the current RS485_ID to the request, so multidrop reads go to the ID set at call
        /// time. Other modes use -1.
        /// </summary>
        public bool ReadStr(byte DestinationObject, object Sender, string Cmd, DataTypes.RecProcess innerHand, int innerCount, CallDetails cd = null, byte bytEncoding = 1)
        {
            return ComAsync.ReadStr(InterfaceID, DestinationObject, Sender, Cmd, innerHand, innerCount, cd, RS485_ID,bytEncoding);
        }

        /// <summary>
        /// Each key is the Units key, the RS485 ID as text, or the demo index. Entries are added in
        /// discovery order, and bound controls see each addition.
        /// </summary>
        public BindingList<KeyValuePair<string, string>> UnitNames = new BindingList<KeyValuePair<string, string>>();
        /// <summary>
        /// Serialises DisplayStatusMessage calls that arrive on different threads.
        /// </summary>
        private readonly object DisplayLock = new object();

        private readonly string AppVersion;
        
        private readonly CommUnitDiscoverArgs DiscoverySettings;

        /// <summary>
        /// Sets up logging under a path named by the instance ID and subscribes to the log
        /// handler's display events. It does not create ComAsync.
        /// </summary>
        public CommUnitDiscover(string appVersion, CommUnitDiscoverArgs args)
        {
            AppVersion = appVersion;
            DiscoverySettings = args;
            InstanceID = DiscoverySettings.ApplicationInstanceID;
            string path = InstanceID.ToString();

            RS485_ID = -1;
            LogFileHandlerArgs lfhArgs = new LogFileHandlerArgs(AppVersion, CommsCommonSettings.CommsFilePath, "UDP_DISCOVER_LOG", path);
            CommsTrace = new LogFileHandler(lfhArgs);
            CommsTrace.DisplayMessageEvent += DisplayStatusMessageEvent;
        }

        /// <summary>
        /// Returns a list of discovered units based on current comms settings.
        /// If in Ethernet mode, network adaptor should (optionally) be set, (or empty)
        /// </summary>
        /// <param name="strNetworkAdaptor"></param>
        /// <param name="obj"></param>
        /// <param name="outCall"></param>
        /// <param name="intCount"></param>
        public void GetUnitNames(string strNetworkAdaptor = "", object obj = null, DataTypes.RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)  // Discover connected PSUs
        {
            // The poll timeout and wake delay from the constructor arguments are passed on to the
            // shared UnitDiscovery instance.
            UnitDiscoveryArgs ddArgs = new UnitDiscoveryArgs(DisplayDebugString, DisplayStatusMessage, DiscoverySettings.PollTimeoutMicroSeconds, DiscoverySettings.WakeDelayMillSeconds);
            UnitDiscovery ud = UnitDiscovery.GetInstance(ddArgs);

            DisplayDebugString(InstanceID, "GetUnitNames", "Clear List", 6);
            CallDetails cd = null;
            // Must be cleared before naming starts, because its Count selects which unit in Units
            // is handled next.
            UnitNames.Clear();
            // The CallDetails captured here carries the application's callback through whichever
            // asynchronous path runs.
            ComAsync = new CommsAsyncClass(AppVersion, CommsCommonSettings.UnitConnection);
            cd = ComAsync.CallBacks(obj, outCall, intCount, ConfirmCommand);
            switch (CommsCommonSettings.UnitConnection)
            {
                // An unlisted connector type returns without filling UnitNames or calling
                // CallbackApp.
                default:
                    break;

                case ConnectorType.ETHERNET:
                    RS485_ID = -1;
                    DisplayDebugString(InstanceID, "GetUnitNames", "Discover Ethernet Ports", 6);
                    Units = ud.DiscoverEthernetUnits(strNetworkAdaptor);
                    DisplayDebugString(InstanceID, "GetUnitNames", "Get Ethernet Names", 6);
                    ConnectAndGetName(cd);
                    break;
                case ConnectorType.USBSERIAL:
                    RS485_ID = -1;
                    DisplayDebugString(InstanceID, "GetUnitNames", "Discover USB Ports", 6);
                    Units = ud.DiscoverUsbUnits();
                    DisplayDebugString(InstanceID, "GetUnitNames", "Get USB Names", 6);
                    ConnectAndGetName(cd);
                    break;
                case ConnectorType.MULTIDROP:
                    DisplayDebugString(InstanceID, "GetUnitNames", "Discover 485 Units", 6);
                    var com = ComAsync;
                    sbyte sbytHashID = 1;
                    DiscoverMultiDrop(cd, com, sbytHashID);
                    break;
                case ConnectorType.PSRV:
                    DisplayDebugString(InstanceID, "GetUnitNames", "Discover PSRV Ports", 6);
                    Units = ud.DiscoverServerUnits(strNetworkAdaptor);
                    DisplayDebugString(InstanceID, "GetUnitNames", "Get PSRV Names", 6);
                    GetServerNames(cd);
                    break;
                case ConnectorType.DEMO:
                    DemoDEFS.InitUnitList();
                    // Demo entries are keyed by array index and described as name plus serial
                    // number. The callback fires at once, with no connection made.
                    for (int i = 0; i < DemoDEFS.DemoUnit.Length; i++) UnitNames.Add(new KeyValuePair<string, string>(i.ToString(), DemoDEFS.DemoUnit[i].UnitName + " - " + DemoDEFS.DemoUnit[i].SerialNumber));
                    CallbackApp(cd);
                    break;
            }
        }
        /// <summary>
        /// Connects to each discovered unit in turn to read its name,
        /// then calls back to the calling function once complete
        /// </summary>
        /// <param name="cd"></param>
        private void ConnectAndGetName(CallDetails cd)
        {
            // Next stays true while connects fail. The first successful connect issues an
            // asynchronous UNAME? read and leaves the loop, and the reply handler GetUnitNames_
            // re-enters this method for the next unit. For example, with 3 units where the first
            // fails: a placeholder is added (Count 1), unit 2 connects and the loop exits, the
            // reply raises Count to 2, and the method runs again for unit 3.
            bool Next = true;
            int Available = Units != null ? Units.Count : 0;
            DisplayDebugString(InstanceID, "ConnectAndGetName", "Units Discovered: " + Available.ToString(), 6);

            while (Next && UnitNames.Count < Available)
            {
                DisplayDebugString(InstanceID, "ConnectAndGetName", "Connect to unit " + (UnitNames.Count + 1) + " of " + Available, 6);
                bool result = false;
                if (CommsCommonSettings.UnitConnection == ConnectorType.ETHERNET)
                {
                    // Ping is false and IgnoreUnavailable is true, and the Handle field is used as
                    // the IP address.
                    result = Connect(Units[UnitNames.Count].Value.Port, Units[UnitNames.Count].Value.Handle, Units[UnitNames.Count].Value.Description, false, true);
                }
                else
                {
                    // For USB serial, the Handle field is the port name, opened at a fixed 115200
                    // baud.
                    result = Connect(Units[UnitNames.Count].Value.Handle, 115200, false);
                }

                if (result)
                {
                    DisplayDebugString(InstanceID, "ConnectAndGetName", "Connected: Now Read UNAME", 6);
                    Next = false;
                    ReadStr(ConnectionObject, null, "UNAME?", GetUnitNames_, 0, cd);
                }
                else
                    AddToUnitNames();
            }
            // Reached with Next true only when no connect succeeded in this pass, including when
            // Units is null or empty. The callback is made here because no reply handler will run.
            if (Next)
            {
                DisplayDebugString(InstanceID, "ConnectAndGetName", "No connections made", 6);
                IngnoreTimeout = true;
                CallbackApp(cd);
            }
        }
        /// <summary>
        /// Used to callback from the same subnet, to collate the set of names
        /// </summary>
        /// <param name="cd"></param>
        private void GetServerNames(CallDetails cd)
        {
            // Server units already carry their names from discovery, so no connection is made.
            // Entries are added without the auto-disconnect.
            int Available = Units != null ? Units.Count : 0;
            DisplayDebugString(InstanceID, "GetServerNames", "Units Discovered: " + Available.ToString(), 6);
            while (UnitNames.Count < Available)
            {
                DisplayDebugString(InstanceID, "Discovered", "Connect to unit " + (UnitNames.Count + 1) + " of " + Available, 6);
                string UnitName = Units[UnitNames.Count].Value.UnitName;
                AddToUnitNames(UnitName, -1, false);
            }
            IngnoreTimeout = false;
            CallbackApp(cd);
        }
        /// <summary>
        /// Internal callback for getting the PsU Unit Name, for ethernet connection. Once list of units is collected call back to the original request
        /// </summary>
        /// <param name="intCount"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void GetUnitNames_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string buf = string.Empty;
            CallDetails cdLoc = new CallDetails();
            // Each later step receives this new cdLoc, not the cd passed in from GetUnitNames.
            if (CollectData(ref buf, cdLoc) >= 0)
            {
                DisplayDebugString(InstanceID, "GetUnitNames_", "Replied: " + buf, 6);
                AddToUnitNames(buf);
            }
            else
            {
                DisplayDebugString(InstanceID, "GetUnitNames_", "No reply: [Unknown]", 2);
                // A failed read still adds an entry, so the count advances and the chain of reads
                // ends.
                AddToUnitNames("[Unknown]");
            }
            if (UnitNames.Count < Units.Count)
            {
                DisplayDebugString(InstanceID, "GetUnitNames_", "Get Next " + (UnitNames.Count + 1) + " of " + Units.Count, 6);
                ConnectAndGetName(cdLoc);
            }
            else
            {
                IngnoreTimeout = false;
                CallbackApp(cdLoc);
            }
        }
        /// <summary>
        /// Adds a unit name to the list of discovered units
        /// </summary>
        /// <param name="strUnitName" default=""></param>
        /// <param name="sbyt485ID" default=-1></param>
        /// <param name="AutoDisconnect" default=true></param>
        private void AddToUnitNames(string strUnitName = "", sbyte sbyt485ID = -1,bool AutoDisconnect = true)
        {
            // Ethernet and USB units are disconnected after each name. The server and multidrop
            // paths pass false, and multidrop shares a single open port across all IDs.
            if (AutoDisconnect)
            {
                DisplayDebugString(InstanceID, "AddToUnitNames", "Auto Disconnect", 6);
                ComAsync.DisconnectRequest(-1);
            }
            else
                DisplayDebugString(InstanceID, "AddToUnitNames", "Connected", 6);

            // An empty name is shown as "[unavailable]".
            if (strUnitName.Length == 0)
                strUnitName = "[unavailable]";
            // Multidrop entries are keyed by ID. For example, name "PSU1" at ID 3 on port COM5
            // gives key "3" and description "PSU1 - (3::COM5)".
            if (sbyt485ID >= 0)
            {
                string descr = strUnitName + " - (" + sbyt485ID.ToString() + "::" + GeneralSettings.CommPortName + ")";
                UnitNames.Add(new KeyValuePair<string, string>(sbyt485ID.ToString(), descr));
            }
            else
            {
                // The current Count is the index of the unit being named. With 2 names already
                // listed, the entry takes its key from Units[2], so Units must hold that index.
                int offset = UnitNames.Count;
                string descr = strUnitName + ConnectionDescription(offset);
                UnitNames.Add(new KeyValuePair<string, string>(Units[offset].Key, descr));
            }
        }
        /// <summary>
        /// Generates a string based on the current unit connection
        /// </summary>
        /// <returns></returns>
        public string ConnectionDescription(int index)
        {
            // Returns an empty string when index is past the end of Units; otherwise, for example,
            // " - (COM4::USB)".
            return Units.Count > index ? " - (" + Units[index].Value.Handle + "::" + Units[index].Value.Description + ")" : string.Empty;
        }
        /// <summary>
        /// Implments a discovery control in the multidrop layer
        /// </summary>
        /// <param name="HashID">ID to be discovered</param>
        /// <param name="cd"></param>
        private void DiscoverMultiDrop(CallDetails cd,CommsAsyncClass com,sbyte HashID = 1)
        {
            IngnoreTimeout = true; // 'Don't forget to set this back once polled
            // A short 200 ms receive timeout applies to each ID polled on the bus.
            ReceiveTimeoutInterval = 200;
            bool blReturn;
            blReturn = Connect(GeneralSettings.CommPortName, GeneralSettings.BaudRate, false);

            if (blReturn)
            {
                // Requests for IDs 1 to 15 are queued back to back without waiting for replies.
                // Each passes its ID as innerCount, so the reply handler knows which ID answered.
                // RS485_ID is left at 16 afterwards.
                RS485_ID = 1;
                while (RS485_ID < 16)
                {
                    ReadStr(ConnectionObject, null, "UNAME?", DiscoverMultiDrop_, RS485_ID, cd);
                    RS485_ID++;
                }
            }
            else
            {
                // If the serial port could not be opened, the application is called back with an
                // empty list.
                ResetTimeout();
                IngnoreTimeout = false;
                CallbackApp(cd);
            }
        }

        public void ResetTimeout()
        {
            ComAsync.ResetTimeout();
        }

        private void DiscoverMultiDrop_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string buf = string.Empty;
            CallDetails cdLoc = new CallDetails();
            // innerCount from the request comes back here as the RS485 ID of the polled unit.
            sbyte sbytUnitHash = (sbyte)intCount;
            IngnoreTimeout = true;
            // IDs that give no data add no entry, so the list holds only the units that answered.
            if (CollectData(ref buf, cdLoc) >= 0)
            {
                AddToUnitNames(buf, sbytUnitHash, false);
            }
            // Discovery finishes only in the reply handler whose ID is 15 or more. Replies for
            // lower IDs return here.
            if (sbytUnitHash < 15)
            {
                return;
            }
            // Closes the shared port, restores the timeout settings and calls back with the
            // collected list.
            ComAsync.DisconnectRequest(-1, false);
            ResetTimeout();
            IngnoreTimeout = false;
            CallbackApp(cdLoc);
        }

        /// <summary>
        /// Linear search of Units by key. Returns null when Units is null or no entry matches.
        /// </summary>
        public CommDEF.PortDetails GetUnitConnectionDetails(string key)
        {
            if (Units != null)
            {
                for (int i = 0; i < Units.Count; i++)
                {
                    if (Units[i].Key == key)
                    {
                        return Units[i].Value;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Forwards messages raised by the comms log handler into the debug output.
        /// </summary>
        public void DisplayStatusMessageEvent(DisplayEventArgs e)
        {
            DisplayStatusMessage(e.InterfaceInstance, e.Message, e.Type, e.DisplayTrace, e.LogToFile);
        }

        /// <summary>
        /// Has to be held locked for DLL use
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="uid"></param>
        /// <param name="DispDebug"></param>
        /// <param name="writeToFile"></param>
        public void DisplayStatusMessage(int InterfaceInstance, string msg, byte id , bool DispDebug = true, bool writeToFile = true)
        {
            lock (DisplayLock)
            {
                // Writes only when the debug window is shown or UDP logging is on, under the fixed
                // label "TCP Data Handler" with colour 6.
                if (CommsCommonSettings.DebugWindowShown || CommsCommonSettings.LogUDPComms) DisplayDebugString(InterfaceInstance, "TCP Data Handler", msg,6, true, writeToFile);
            }
        }
        private void DisplayDebugString(int InterfaceInstance, string strType, string strDisplay, byte bytTextColour = 2, bool blAppendLine = true, bool WriteToFile = true)
        {
            // The prefix uses the InstanceID field, not the InterfaceInstance argument, with a
            // 12-hour clock. An example prefix is "\r\r03:15:42.123(2):GetUnitNames:". Text goes
            // to the trace collector when DebugEventSet is true, and to the log file when
            // LogUDPComms is true.
            string NL = "\r";

            string appInstance = "(" + InstanceID + ")";
            string strTempData = NL + NL + DateTime.Now.ToString("hh:mm:ss.fff") + appInstance + ":" + strType + ":" ;        // This /also/ gets added to the log file
            string strThreadID = string.Empty;

            if (CommsCommonSettings.DebugEventSet) CommsCommonSettings.CollectCommsTrace((strTempData + strDisplay + NL), bytTextColour);
            if (CommsCommonSettings.LogUDPComms) CommsTrace.Record((strTempData + ":" + strThreadID + NL + ":" + strDisplay), blAppendLine);
        }
    }
    /// <summary>
    /// Advanced settings for low level Comms Discovery
    /// </summary>
    public class CommUnitDiscoverArgs
    {
        /// <summary>
        /// Ethernet/UDP Discovery Advanced Settings (PollTimeoutMicroSeconds)
        /// 
        /// Timeout used in all LAN segments, Wi-Fi can be adapted as the Radius of the areas increase rapidly. 
        /// It can be adapted to IP ranges as required, 12.x.x.x, to change as appropriate, timings in microSeconds [1 microsecond == 1 millionth of a Second]
        /// 
        /// Ethernet units should be addressable in well under 2 Seconds, longer times may be needed for the servers, as they use blocking reads.
        /// USB Timings must be greater than Ethernet timings due to operating system drive powerup times.
        /// 
        /// 
        /// </summary>
        public int PollTimeoutMicroSeconds { get; set; }
        /// <summary>
        /// WakeUp Timeout [For Powering units up from standby] (WakeDelayMillSeconds)
        /// </summary>
        public int WakeDelayMillSeconds { get; set; }
        /// <summary>
        /// Identifies the instance of the application if its clustered/multi threaded. Used for debugging comms.
        /// </summary>
        public int ApplicationInstanceID { get; set; }
 
        // Disable Paramaterless constructor to enforce argument values at compile-time
        private CommUnitDiscoverArgs()
        {
        }
 
        /// <summary>
        /// The defaults give a 2,000,000 µs (2 s) poll timeout and a 500 ms wake delay.
        /// </summary>
        public CommUnitDiscoverArgs(int applicationInstanceID,
        int pollTimeoutMicroSeconds = 2000000, int wakeDelayMillSeconds = 500)
        {
            ApplicationInstanceID = applicationInstanceID;
            PollTimeoutMicroSeconds = pollTimeoutMicroSeconds;
            WakeDelayMillSeconds = wakeDelayMillSeconds;
        }
    }
}
