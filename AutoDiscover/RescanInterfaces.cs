/*
 * Declares the contracts for discovering units and talking to them. ICommUnitDiscover covers
 * connecting over a network or serial link, sending read commands, collecting replies through
 * RecProcess callbacks and CallDetails, and reporting status messages. IRescanClass covers
 * scanning, either once or on a timer, and exposes the units it found and events for before a scan
 * and when discovery completes.
 */
using System;
using System.Collections.Generic;
using weldaRix;
using weldaRix.Discovery;
using weldaRix.RequestListHandling;
using RowLogging;

namespace AutoDiscover
{
    /// <summary>
    /// Takes no arguments and returns a two-dimensional string table.
    /// </summary>
    public delegate string[,] DemoListDelegate();

    public interface ICommUnitDiscover
    {
        List<DiscoveryData> UnitNames { get; }
        void CallbackApp(CallDetails cdLoc);
        CallDetails CallBacks(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false, object DataStructure = null, RecProcess StatusUpdate = null);
        int CollectData<T>(ref T tData, CallDetails cd = null);
        /// <summary>
        /// This network overload takes a port number, an IP address and a description. The serial
        /// overload below defaults to COM3 at 115200 baud.
        /// </summary>
        bool Connect(int PortNo, string IpAddr, string Description, bool Ping = true, bool IgnoreUnavailable = false, bool RequireServer = false);
        bool Connect(string PortName = "COM3", int BaudRate = 115200, bool Ping = true, bool IgnoreUnavailable = false, bool RequireServer = false);
        byte ConnectionObject { get; set; }
        void Disconnect(bool blFireDisconnectEvent = true, string Caller = "");
        void DisplayStatusMessage(int InterfaceInstance, string msg, byte id, bool DispDebug = true, bool writeToFile = true);
        void DisplayStatusMessageEvent(DisplayEventArgs e);
        void GetUnitNames(string strNetworkAdaptor = "", object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false);
        bool PollEnabled { get; set; }
        /// <summary>
        /// The reply is handed to innerHand with innerCount. bytEncoding defaults to 1 when the
        /// caller gives none.
        /// </summary>
        bool ReadStr(byte DestinationObject, object Sender, string Cmd, RecProcess innerHand, int innerCount, CallDetails cd = null, byte bytEncoding = 1);
        int ReceiveTimeoutInterval { get; set; }
        void ResetTimeout();
        sbyte RS485_ID { get; set; }
    }

    public interface IRescanClass
    {
        ConnectorType ConnectionType { get; set; }
        String SerialPortName { get; set; }
        int BaudRate { get; set; }
        void Discover(string strIP);
        int DiscoveredCount { get; }
        List<DiscoveryData> DiscoveredUnits { get; }
        /// <summary>
        /// Both event delegate types are nested inside RescanClass.
        /// </summary>
        event RescanClass.DiscoveryCompleteDelegate DiscoveryComplete;
        event RescanClass.PreScanDelegate PreScanEvent;
        void Scan();
        /// <summary>
        /// This is read-only here, so it can only be changed through SetScanInterval, which takes a
        /// byte setting rather than an int.
        /// </summary>
        int ScanInterval { get; }
        void SetScanInterval(byte bytIntervalSetting);
        void StartTimer();
        void StopTimer();


    }
}
