using System;
using System.Collections.Generic;
using System.Globalization;
using DraroRio.UnitStructures;
using weldaRix;
using weldaRix.ConnectionHandling;
using CallDetails = weldaRix.RequestListHandling.CallDetails;

namespace DraroRio
{
    /// <summary>
    /// The core of CommsInterface: the connection to one unit through weldaRix's CommsAsyncClass,
    /// the unit's frame (object 3) and sensor (object 1), and the read and write requests the
    /// other parts of the class are built on. Each request sends a text command; its reply goes
    /// to the inner handler, which reads it with CollectData and reports to the caller with
    /// CallbackApp.
    /// </summary>
    public partial class CommsInterface
    {
        /// <summary>
        /// Where the unit is: its address (settings are kept per address) and its row in the
        /// database's frame list.
        /// </summary>
        public class UnitConnection
        {
            public string Address = string.Empty;
            public int DB_ID;
        }

        public CommsAsyncClass ComAsync;
        public readonly ConnectorType ConnectionType;
        public int InterfaceID;
        public UnitConnection Connection = new UnitConnection();
        public CultureInfo curCulture = CultureInfo.CurrentCulture;

        public FrameClass Frame;
        public SensorClass Sensor;

        public CommsInterface(ConnectorType ConnectionType)
        {
            this.ConnectionType = ConnectionType;
            ComAsync = new CommsAsyncClass(new KeyValuePair<int, string>(0, System.Windows.Forms.Application.ProductVersion), ConnectionType, CommsCommonSettings.CommsFilePath);
            Sensor = new SensorClass();
            Frame = new FrameClass(this);
        }

        #region Requests

        public CallDetails CallBacks(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false, object DataStructure = null, RecProcess StatusUpdate = null, CallDetails Parent = null)
        {
            CallDetails cd = ComAsync.CallBacks(obj, outCall, intCount, confirmCommand, DataStructure, StatusUpdate);
            cd.Parent = Parent;
            return cd;
        }

        public void CallbackApp(CallDetails cdLoc)
        {
            ComAsync.CallbackApp(cdLoc);
        }

        public int CollectData<T>(ref T tData, CallDetails cd = null)
        {
            return ComAsync.CollectData(ref tData, cd);
        }

        public bool ReadStr(byte DestObj, object Sender, string Cmd, RecProcess innerHand, int innerCount, CallDetails cd = null, byte bytEncoding = 1)
        {
            return ComAsync.ReadStr(InterfaceID, DestObj, Sender, Cmd, innerHand, innerCount, cd, -1, bytEncoding);
        }

        public bool ReadInt(byte DestObj, object Sender, string Cmd, RecProcess innerHand, int innerCount, CallDetails cd = null)
        {
            return ReadStr(DestObj, Sender, Cmd, innerHand, innerCount, cd);
        }

        public bool ReadFloat(byte DestObj, object Sender, string Cmd, RecProcess innerHand, int innerCount, CallDetails cd = null)
        {
            return ReadStr(DestObj, Sender, Cmd, innerHand, innerCount, cd);
        }

        public bool ReadByte(byte DestObj, object Sender, string Cmd, RecProcess innerHand, int innerCount, CallDetails cd = null)
        {
            return ReadStr(DestObj, Sender, Cmd, innerHand, innerCount, cd);
        }

        public bool ReadWord(byte DestObj, object Sender, string Cmd, RecProcess innerHand, int innerCount, CallDetails cd = null)
        {
            return ReadStr(DestObj, Sender, Cmd, innerHand, innerCount, cd);
        }

        /// <summary>
        /// Sends a command as it is; the unit's reply goes to innerHand.
        /// </summary>
        public bool WriteCmd(byte DestObj, object Sender, string Cmd, RecProcess innerHand, int innerCount, CallDetails cd = null, byte bytEncoding = 1)
        {
            return ReadStr(DestObj, Sender, Cmd, innerHand, innerCount, cd, bytEncoding);
        }

        /// <summary>
        /// Sends the command followed by the value (invariant culture, as the unit reads it).
        /// </summary>
        public bool WriteInt(byte DestObj, object Sender, string Cmd, int Value, RecProcess innerHand, int innerCount, CallDetails cd = null)
        {
            return WriteCmd(DestObj, Sender, Cmd + Value.ToString(CultureInfo.InvariantCulture), innerHand, innerCount, cd);
        }

        public bool WriteFloat(byte DestObj, object Sender, string Cmd, float Value, RecProcess innerHand, int innerCount, CallDetails cd = null)
        {
            return WriteCmd(DestObj, Sender, Cmd + Value.ToString(CultureInfo.InvariantCulture), innerHand, innerCount, cd);
        }

        public bool WriteByte(byte DestObj, object Sender, string Cmd, byte Value, RecProcess innerHand, int innerCount, CallDetails cd = null)
        {
            return WriteCmd(DestObj, Sender, Cmd + Value.ToString(CultureInfo.InvariantCulture), innerHand, innerCount, cd);
        }

        #endregion Requests
    }

    /// <summary>
    /// Result codes of CollectData.
    /// </summary>
    public static class COM
    {
        public enum ERRORS
        {
            SUCCESS = 0
        }
    }
}
