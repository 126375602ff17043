using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Text;
using System.Threading;
using ClassDef;
using DraroRio.CommsUnitObjects;
using DraroRio.SensorCode.SensorModes;
using DraroRio.UnitSettings;
using DraroRio.UnitStructures;
using weldaRix;
using weldaRix.ConnectionHandling;
using weldaRix.ResponseHandling;
using CallDetails = weldaRix.RequestListHandling.CallDetails;

namespace DraroRio
{
    /// <summary>
    /// The core of CommsInterface: the connection to one unit through weldaRix's CommsAsyncClass,
    /// the unit's frame (object 3) and sensor (object 1), the read and write requests the other
    /// parts of the class are built on, and the poll ("SD") that keeps the readings current. Each
    /// request sends a text (or binary) command; its reply goes to the inner handler, which reads
    /// it with CollectData and reports to the caller with CallbackApp.
    /// </summary>
    public partial class CommsInterface
    {
        #region Types

        /// <summary>
        /// Where the unit is: its address (settings are kept per address) and its row in the
        /// database's frame list.
        /// </summary>
        public class UnitConnection
        {
            public string Address = string.Empty;
            public int DB_ID;
        }

        /// <summary>
        /// Names read one by one from the unit (recipes, calibrations). Attempts counts the replies
        /// of a refresh, good or failed; Clear starts a new refresh.
        /// </summary>
        public class SortableList : BindingList<string>
        {
            public bool Updating;
            public int Attempts;

            protected override void ClearItems()
            {
                Attempts = 0;
                base.ClearItems();
            }
        }

        /// <summary>
        /// A recipe channel's range, alarm, alert or target value, kept with its request.
        /// </summary>
        private struct RangePacket
        {
            public int ProductIndex;
            public byte Channel;
            public float Value;
            public byte HiLo;

            public RangePacket(int ProductIndex, byte Channel, float Value, byte HiLo)
            {
                this.ProductIndex = ProductIndex;
                this.Channel = Channel;
                this.Value = Value;
                this.HiLo = HiLo;
            }
        }

        /// <summary>
        /// Which constant (Cn unit constant or Kn calibration constant) of which constituent a read
        /// is for. A struct, so each request keeps its own copy.
        /// </summary>
        private struct ConstantsRef
        {
            public int Type;
            public sbyte Index;
            public sbyte Constituent;
        }

        /// <summary>
        /// Progress of a settings download or upload, shown on the status line.
        /// </summary>
        private class ProgressReport
        {
            private readonly CommsInterface ci;
            private string Title = string.Empty;

            public ProgressReport(CommsInterface ci)
            {
                this.ci = ci;
            }

            public void Open(int Min, int Max, string Title)
            {
                this.Title = Title;
                ci.ComAsync.DisplayStatusMessage(ci.InterfaceID, Title, (byte)ComsMsgType.COMMS_OK, false, false);
            }

            public void Update(string Text, int Percent)
            {
                ci.ComAsync.DisplayStatusMessage(ci.InterfaceID, Title + " " + Text + Percent + "%", (byte)ComsMsgType.COMMS_OK, false, false);
            }

            public void Close()
            {
                ci.ComAsync.DisplayStatusMessage(ci.InterfaceID, Title + " 100%", (byte)ComsMsgType.COMMS_OK, false, false);
            }
        }

        private static class SensorControlSettingsGlobal
        {
            public const string QueryFormat = "?";
        }

        private static class SPComPro
        {
            public enum SP_Codes { MAN = 3 }
        }

        private static class Enums
        {
            public enum Connector { Computer = 1 }
        }

        private static class SensorDataOutput
        {
            public enum Features { RfTestLink = 5 }
        }

        /// <summary>
        /// Sizes and indexes of the sensor's readings, constants and filters.
        /// </summary>
        private static class Decode
        {
            public enum SensorDecode { BasicPollRf1 = 0, FluorescenceBasic4 = 4, TrendDataPoints = 500 }
            public enum Constants { CalibrationNameMax = 7, ConstUnitCalsPerConsituent = 2 }
            public enum ConstantType { ConstUnit = 0, ConstCal = 1 }
            public enum FilterConstants { Max = 12 }
        }

        private enum Errors { tctNoError = 0 }
        private enum ErrorCodes : byte { NoError = 0, FormatError = 2 }
        private enum ComsMsgType : byte { COMMS_OK = 0, COMMS_ERROR = 1 }
        private enum TrioResponses { Vcc, Vp, Vn }
        private enum ReadCommand { RangeUpper, RangeLower, SensorBoard, SensorBoardRevStr, SensorBoardRev, SensorBoardRevDefaults, SensorBoardCompileTime, Photocells }
        /// <summary>
        /// Precision slots: constituents 0-2 ("DIGS?0".."DIGS?2") and the total (input 3).
        /// </summary>
        private enum TotLimits { Constituent = 0, Specific = 1, Tspecific = 2, Total = 3 }
        private enum SensorModes { Online = 0, Sampler = 1, Bench = 2, RTA = 4 }
        private enum UnitDevices { Sensor = 1 }
        private enum ConnectObj { Fluorescence = 1 }
        private enum ConstituentType { Temperature = 3 }
        private enum TrueFalse : byte { False = 0, True = 1 }
        /// <summary>
        /// Bits of the frame's status word.
        /// </summary>
        private enum FrameStatus : ushort { WEB_BREAK = 0x0080, CONFIGURING = 0x0400, FRAME_FAULT = 0x2000 }
        /// <summary>
        /// Fault bits of the sensor's status word (motor, detector, signal, supplies, temperature,
        /// window).
        /// </summary>
        private enum StatusBits : ushort { SENSORFAULT = 0x3EEB }

        #endregion Types

        #region Fields

        public CommsAsyncClass ComAsync;
        public readonly ConnectorType ConnectionType;
        public int InterfaceID;
        public UnitConnection Connection = new UnitConnection();
        public CultureInfo curCulture = CultureInfo.CurrentCulture;

        public FrameClass Frame;
        public SensorClass Sensor;
        public absProductCalSource CalSrc;
        public ObjectInfo[] UnitDetails = new ObjectInfo[8];
        public ConstituentEnabledObject EnabledConstituents = new ConstituentEnabledObject();
        /// <summary>
        /// The unit's name (UNAME), read on connecting.
        /// </summary>
        public string UniqueName = string.Empty;

        public SortableList SortableRecipeList = new SortableList();
        public SortableList SortableCalibrationList = new SortableList();
        public int RecipeCount;
        public int RecipeNameMax;
        public int CalibrationLink;

        // Limits the unit reported ("?*" queries)
        public HiLoLimits ScanAlarmLimits = new HiLoLimits();
        public HiLoLimits ScanAlertLimits = new HiLoLimits();
        public HiLoLimits ScanRangeLimits = new HiLoLimits();
        public HiLoLimits SensorAlarm = new HiLoLimits();
        public HiLoLimits SensorAlert = new HiLoLimits();
        public HiLoLimits SensorRange = new HiLoLimits();
        public HiLoLimits AnalogLimit = new HiLoLimits();
        public MinMax MpDelayLimits = new MinMax();
        public MinMax ZoneLimits = new MinMax();
        public MinMax AutoIdlerLimits = new MinMax();
        public MinMax AutoMotorLimits = new MinMax();
        public MinMax SampleMultiplierLimits = new MinMax();
        public MinMax DampBandLimit = new MinMax();
        public MinMax DampLimits = new MinMax();
        public MinMax TDampLimits = new MinMax();
        public MinMax AbIoMapLimits = new MinMax();
        public MinMax VCClimits = new MinMax();
        public MinMax VPlimits = new MinMax();
        public MinMax VNlimits = new MinMax();
        public MinMax VCC_Max_Limits = new MinMax();
        public MinMax VP_Max_Limits = new MinMax();
        public MinMax VN_Max_Limits = new MinMax();
        public MinMax PSU_Limits = new MinMax();
        public MinMax PSU = new MinMax();
        public int ConstituentMax;
        public int ConstituentUnitMax;
        public int TemperatureUnitMax;

        // Frame values
        public float AutoIdlerLimit;
        public float AutoMotorLimit;
        public bool AutoResume;
        public byte SampleMultiplier;
        public bool AnalogOutputsEnabled;

        // Sensor values
        public byte OutputMode;
        public byte SelectedAnalogOutput;
        public byte SampleModeStatus;
        public float VCC;
        public float VP;
        public float VN;
        public float MaxSignal;
        public float FakeBoardTemp;
        public float CoolerTemp;
        public float CoolerDrive;
        public float FilterGain;
        public float DampBand;
        public float[] FilterArray = new float[(int)Decode.FilterConstants.Max];
        public double[] FilterTrace = new double[85];
        public object[] xAxisTimeArray = new object[(int)Decode.SensorDecode.TrendDataPoints];

        // Anybus (fieldbus) module, object 4
        public ushort AbNetworkType;
        public string AbNodeAddress = string.Empty;
        public byte AbStatus;
        public string AbIpAddress = string.Empty;
        public string AbSubnet = string.Empty;
        public byte AbDHCP;
        public byte AbIoMap;
        public byte AbEndian;

        // Poll ("SD") state
        /// <summary>
        /// Milliseconds between polls.
        /// </summary>
        public int CurrentSDinterval = 500;
        private int bytUI_Interval = 1000;
        private int bytUI_msCount;
        private byte ScanFlag;
        public bool ScanReady;
        public byte LEDvalues;
        public string SensorConnectionStatus = string.Empty;
        public string Scan_MODE = string.Empty;
        public string Scan_STATUS = string.Empty;
        private ushort Scan_SD_Checksum;
        private int CurrentParamCheckSum = -1;
        private bool SettingsChangedEventEnabled = true;
        private int intSpliceResponseCounter;
        private ushort ScanSensorStatus;
        private ushort LocalSavedScanSensorStatus;
        private ushort LocalSavedSensorStatus;
        private byte SavedSampleModeStatus;
        private byte _StatusTrigger = 4;
        private byte bytStatusCounter;
        private int RTA_MODE_Count = 2;
        private bool blDisplayIntervalSet;
        private int TrendInterval_ms;
        private int TrendCounter_ms;
        private DateTime StartTime = DateTime.Now;
        private Timer PollTimer;
        private readonly object PollLock = new object();
        private int PollPending;
        /// <summary>
        /// Gets each poll reply as received, with the place of its scan flag (the port server's
        /// poll image for its clients, TCP_Server.Pollinterface).
        /// </summary>
        public PollReadDelegate PollRead;

        // Third channel (a constituent profiled by the program, not the frame)
        private int Channel2ConstituentIndex = 1;
        private int Channel3ConstituentIndex = 2;
        public object[] FirstChannelStaticArr = new object[1];
        public object[] SecondChannelStaticArr = new object[1];
        private float[] ChannelAverage = new float[3];
        private ZoneBufferClass ZoneBuffer = new ZoneBufferClass();
        private float[][] FirstProfileHalf = new float[2][];

        private DataTable _ScanLogParameterTable;

        // Settings download and upload (SettingsFile)
        private const int INDEX_OFFSET = 1;
        private const byte TextFilePrecision = 2;
        private const int MaxNoOfConstits = 3;
        private const int MaxNoOfConstants = 7;
        private const int MaxNoOfFilters = 6;
        private const int MaxNoOfSensorAnalogs = 2;
        private const int MaxNoOfSensorComs = 2;
        private const int MaxNoOfScannerComs = 2;
        private int MaxNoOfScannerAnalogs = 3;
        private int MaxNoOfChannels = 3;
        private static readonly string[] strCustSensorArrayCals = { "SPAN", "ZERO", "RNGHI", "RNGLO", "ALRHI", "ALRLO", "ALEHI", "ALELO" };
        private static readonly string[] strCustScannerArrayCals = { "RNGHI", "RNGLO", "ALRHI", "ALRLO", "ALEHI", "ALELO", "TARG", "VZCNT" };
        private readonly object StreamLock = new object();
        private ProgressReport Prog;
        private bool Download;
        private int intNoOfSettings;
        private int intSettingsCounter;
        private int UploadErrorCount;
        private int MaxNoOfCals;
        private int ReceivedRecs;
        private int[] ScanPicture = new int[0];
        private byte[] bytConstIndexes = new byte[4];
        private List<string> lstFailures = new List<string>();

        private int intPercent
        {
            get { return intNoOfSettings > 0 ? Math.Min(100, intSettingsCounter * 100 / intNoOfSettings) : 0; }
        }

        #endregion Fields

        #region Events

        private EventHandler PollResponseHandler;
        private EventHandler<DataRecordEventArgs> ScanCompletedHandler;
        private SpliceInputEventHandler SpliceInputHandler;
        private SpliceInputEventHandler WebBreakHandler;

        /// <summary>
        /// A poll reply has been read (new readings and status).
        /// </summary>
        public event EventHandler PollResponse { add { PollResponseHandler += value; } remove { PollResponseHandler -= value; } }
        /// <summary>
        /// A scan has ended (its direction in the arguments).
        /// </summary>
        public event EventHandler<DataRecordEventArgs> ScanCompleted { add { ScanCompletedHandler += value; } remove { ScanCompletedHandler -= value; } }
        public event SpliceInputEventHandler SpliceInput { add { SpliceInputHandler += value; } remove { SpliceInputHandler -= value; } }
        public event SpliceInputEventHandler WebBreak { add { WebBreakHandler += value; } remove { WebBreakHandler -= value; } }
        /// <summary>
        /// The unit's parameter checksum has changed: its settings were changed.
        /// </summary>
        public event SettingsChangedEventHandler StoredSettingsChanged;
        public event EventHandler<StatusChangedArgs> SensorStatusChanged;
        public event EventHandler<StatusChangedArgs> SensorModeStatusChanged;
        public event EventHandler<StatusChangedArgs> ScanSensorStatusChanged;
        public event EventHandler<StatusChangedArgs> RTA_CountChangedEvent;

        private void FireSettingsChangeEvent()
        {
            SettingsChangedEventHandler handler = StoredSettingsChanged;
            if (handler != null) handler();
        }

        private void DisableSettingsChangedEvent()
        {
            SettingsChangedEventEnabled = false;
        }

        private void EnableSettingsChangedEventNoFire()
        {
            SettingsChangedEventEnabled = true;
        }

        private void FireSensorStatusChanged()
        {
            LocalSavedSensorStatus = Sensor.Status;
            EventHandler<StatusChangedArgs> handler = SensorStatusChanged;
            if (handler != null) handler(this, new StatusChangedArgs(Sensor.Status));
        }

        private void FireSampleModeStatusChanged()
        {
            SavedSampleModeStatus = SampleModeStatus;
            EventHandler<StatusChangedArgs> handler = SensorModeStatusChanged;
            if (handler != null) handler(this, new StatusChangedArgs(SampleModeStatus));
        }

        private void FireScanSensorStatusChanged()
        {
            LocalSavedScanSensorStatus = ScanSensorStatus;
            EventHandler<StatusChangedArgs> handler = ScanSensorStatusChanged;
            if (handler != null) handler(this, new StatusChangedArgs(ScanSensorStatus));
        }

        /// <summary>
        /// Reply to "RTA?": the count of the sensor's real time average.
        /// </summary>
        private void FireRTA_ModeCount(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            int intRta = 0;
            if (CollectData(ref intRta) >= 0)
            {
                EventHandler<StatusChangedArgs> handler = RTA_CountChangedEvent;
                if (handler != null) handler(this, new StatusChangedArgs((ushort)intRta));
            }
        }

        #endregion Events

        #region Constructor and connection

        public CommsInterface(ConnectorType ConnectionType)
        {
            this.ConnectionType = ConnectionType;
            ComAsync = new CommsAsyncClass(new KeyValuePair<int, string>(0, System.Windows.Forms.Application.ProductVersion), ConnectionType, CommsCommonSettings.CommsFilePath);
            // The unit is a frame (object 3); commands for its other objects (sensor 1,
            // fieldbus 4) are addressed to them.
            ComAsync.ConnectionObject = 3;
            RS485_ID = -1;
            for (int i = 0; i < UnitDetails.Length; i++)
                UnitDetails[i] = new ObjectInfo();
            Sensor = new SensorClass();
            Frame = new FrameClass(this);
            CalSrc = new ProductCalDirect(this, Sensor);
            Prog = new ProgressReport(this);
        }

        /// <summary>
        /// The object of the unit connected to.
        /// </summary>
        public byte ConnectionObject
        {
            get { return ComAsync.ConnectionObject; }
            set { ComAsync.ConnectionObject = value; }
        }

        public bool Connected
        {
            get { return ComAsync.Connected(InterfaceID); }
        }

        /// <summary>
        /// Milliseconds to wait for a reply.
        /// </summary>
        public int ReceiveTimeoutInterval
        {
            get { return ComAsync.ReceiveTimeoutInterval; }
            set { ComAsync.ReceiveTimeoutInterval = value; }
        }

        public void ResetTimeout()
        {
            ComAsync.ResetTimeout();
        }

        /// <summary>
        /// Opens the connection commInit describes (a demo unit: CommsType Demo with the unit's
        /// ParseEngine in Engine). On success the unit joins ConnectedUnits, its versions, name and
        /// the active calibration's constituents are read and the poll starts.
        /// </summary>
        public bool Connect(CommsInitialiserArgs commInit)
        {
            InterfaceID = commInit.InterfaceID;
            Connection.Address = !string.IsNullOrEmpty(commInit.IpAddress) ? commInit.IpAddress
                               : !string.IsNullOrEmpty(commInit.PortName) ? commInit.PortName
                               : (commInit.Description ?? string.Empty);
            if (!ComAsync.Connect(commInit)) return false;

            ConnectedUnits.Items.Add(this);
            GetVersion(ConnectionObject);
            GetVersion(CommsCommonSettings.SENSOR);
            ReadStr(ConnectionObject, null, "UNAME?", ReturnUniqueName, 0, CallBacks());
            CalSrc.GetCalIndex(null, ReturnActiveCalibration);
            GetConstituentNames();
            EnableSD();
            return true;
        }

        /// <summary>
        /// Stops the poll, closes the connection and takes the unit out of ConnectedUnits.
        /// </summary>
        public void Disconnect()
        {
            DisableSD();
            ComAsync.Disconnect(InterfaceID);
            ConnectedUnits.Items.Remove(this);
        }

        /// <summary>
        /// After connecting: the constituents the active calibration has enabled (the screens
        /// start from EnabledConstituents).
        /// </summary>
        private void ReturnActiveCalibration(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            if (ErrCode == 0) GetCalConstituentConfig(Sensor.CalIndex);
        }

        /// <summary>
        /// Connects over a serial port (the boot loader's connection).
        /// </summary>
        public bool Connect(string PortName, int BaudRate, bool IgnoreUnavailable = false, bool Poll = false, bool RequireServer = false)
        {
            CommsInitialiserArgs commInit = new CommsInitialiserArgs();
            commInit.CommsType = ConnectionType;
            commInit.InterfaceID = InterfaceID;
            commInit.PortName = PortName;
            commInit.BaudRate = BaudRate;
            commInit.Description = PortName;
            commInit.IgnoreUnavailable = IgnoreUnavailable;
            commInit.Poll = Poll;
            commInit.RequireServer = RequireServer;
            return Connect(commInit);
        }

        private void ReturnUniqueName(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strName = string.Empty;
            CallDetails cd = new CallDetails();
            if (CollectData(ref strName, cd) >= 0) UniqueName = strName;
            CallbackApp(cd);
        }

        #endregion Constructor and connection

        #region Poll

        /// <summary>
        /// Starts (or restarts) the poll: "SD?" to the frame every CurrentSDinterval ms, or the
        /// binary reading poll when the unit is a sensor.
        /// </summary>
        public void EnableSD()
        {
            lock (PollLock)
            {
                if (PollTimer == null) PollTimer = new Timer(Poll, null, 0, CurrentSDinterval);
                else PollTimer.Change(0, CurrentSDinterval);
            }
        }

        /// <summary>
        /// Stops the poll while other requests need the unit.
        /// </summary>
        public void DisableSD()
        {
            lock (PollLock)
            {
                if (PollTimer != null) PollTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        private void Poll(object state)
        {
            // One poll at a time: the next goes out once the last is answered.
            if (!Connected || Interlocked.CompareExchange(ref PollPending, 1, 0) != 0) return;
            if (ConnectionObject == CommsCommonSettings.SENSOR)
                BinRead(ConnectionObject, null, 10, 1, ReturnType.BinFourFloatsTwoWords, "SENSOR_POLL", PollReply, 0, CallBacks(), null);
            else
                ReadStr(ConnectionObject, null, "SD?", PollReply, 0, CallBacks());
        }

        private void PollReply(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            Interlocked.Exchange(ref PollPending, 0);
            // The scan flag is the 8th field of the 4.03 reply, the 6th of the older one.
            byte bytFlagIndex = 5;
            if (ConnectionObject == CommsCommonSettings.SENSOR)
                SensorPollResponse(intCount, ErrCode, Response);
            else
            {
                if (Frame.FrameType == enFrameType.SFC || CommsCommonSettings.A_Minus_B(UnitDetails[ConnectionObject].Version, "4.03") >= 0)
                {
                    ScanPollResponse403(intCount, ErrCode, Response);
                    bytFlagIndex = 7;
                }
                else
                    ScanPollResponseOrg(intCount, ErrCode, Response);
                // The frame's poll carries no sample mode: its sensor's status is read at the rate
                // SensorPollResponse reads it (GetStatusEveryPoll, GetStatusByInterval).
                if (bytStatusCounter++ >= _StatusTrigger)
                {
                    bytStatusCounter = 0;
                    GetSensorStatus(null, FrameSensorStatusRead);
                }
            }
            PollReadDelegate handler = PollRead;
            byte[] bytPoll = null;
            if (handler != null && ErrCode == 0 && ComAsync.CollectData(ref bytPoll) > 0) handler(bytPoll, bytPoll.Length, bytFlagIndex);
        }

        /// <summary>
        /// The frame's sensor status is read: the sensor modes' events, as SensorPollResponse fires them.
        /// </summary>
        private void FrameSensorStatusRead(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            if (ErrCode != 0) return;
            if (Sensor.OutputMode == 0)
            {
                SavedSampleModeStatus = 0;
                if (LocalSavedSensorStatus != Sensor.Status) FireSensorStatusChanged();
            }
            else if (Sensor.OutputMode != 4 && SampleModeStatus != SavedSampleModeStatus)
                FireSampleModeStatusChanged();
        }

        /// <summary>
        /// Poll reply fields in hex ("X2"/"X4"), as the unit sends its flags and status words.
        /// </summary>
        private bool GetByte(string strValue, ref byte bytValue)
        {
            return byte.TryParse(strValue, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out bytValue);
        }

        private bool GetWord(string strValue, ref ushort wrdValue)
        {
            return ushort.TryParse(strValue, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out wrdValue);
        }

        /// <summary>
        /// The scan mode (from the control state) and status (from the scan state and the status
        /// words) as display text.
        /// </summary>
        private void GetScanState(ref string strMode, ref string strStatus)
        {
            switch (Frame.ControlState)
            {
                case ScanControlState.LIMITS: strMode = ScanStateStrings.ScanningLimits; break;
                case ScanControlState.IDLE: strMode = ScanStateStrings.ScannerIdle; break;
                case ScanControlState.FIXED: strMode = ScanStateStrings.FixedScan; break;
                case ScanControlState.AUTO: strMode = ScanStateStrings.AutoScan; break;
                case ScanControlState.MANUAL: strMode = ScanStateStrings.Manual; break;
                case ScanControlState.PAUSE: strMode = ScanStateStrings.Pause; break;
                case ScanControlState.PARKING: strMode = ScanStateStrings.ScanParking; break;
                case ScanControlState.HOME: strMode = ScanStateStrings.ScanHome; break;
                case ScanControlState.MANDP: strMode = ScanStateStrings.MoveAndPark; break;
                default: strMode = ScanStateStrings.Unknown; break;
            }

            if ((Sensor.Status & (ushort)StatusBits.SENSORFAULT) != 0) strStatus = ScanStateStrings.SensorError;
            else if ((Frame.Status & (ushort)FrameStatus.WEB_BREAK) != 0) strStatus = ScanStateStrings.WebError;
            else if (Frame.ControlState == ScanControlState.AUTO)
            {
                switch ((AutoScanState)Frame.ScanState)
                {
                    case AutoScanState.HOME: strStatus = ScanStateStrings.Home; break;
                    case AutoScanState.FIND_MOTOR_EDGE_DELAY:
                    case AutoScanState.FIND_MOTOR_EDGE: strStatus = ScanStateStrings.FindMotorEdge; break;
                    case AutoScanState.SCAN_OUT_EDGE_DELAY: strStatus = ScanStateStrings.EndOfScanIn; break;
                    case AutoScanState.SCAN_OUT_PROFILE: strStatus = ScanStateStrings.ScanOut; break;
                    case AutoScanState.SCAN_IN_EDGE_DELAY: strStatus = ScanStateStrings.EndOfScanOut; break;
                    case AutoScanState.SCAN_IN_PROFILE: strStatus = ScanStateStrings.ScanIn; break;
                    default: strStatus = ScanStateStrings.OK; break;
                }
            }
            else if (Frame.ControlState == ScanControlState.FIXED)
            {
                switch ((FixedScanState)Frame.ScanState)
                {
                    case FixedScanState.HOME: strStatus = ScanStateStrings.Home; break;
                    case FixedScanState.FIND_MOTOR_POS: strStatus = ScanStateStrings.FindMotorEdge; break;
                    case FixedScanState.SCAN_MOTOR_POS:
                    case FixedScanState.SCAN_IDLER_POS: strStatus = ScanStateStrings.Move; break;
                    case FixedScanState.SCAN_MOTOR_POS_DELAY:
                    case FixedScanState.SCAN_IDLER_POS_DELAY: strStatus = ScanStateStrings.Delay; break;
                    default: strStatus = ScanStateStrings.OK; break;
                }
            }
            else strStatus = ScanStateStrings.OK;
        }

        /// <summary>
        /// Traces a line to the debug window (when one listens).
        /// </summary>
        private void DisplayDebugString(string strType, string strDisplay, byte bytTextColour)
        {
            if (CommsCommonSettings.DebugEventSet)
                CommsCommonSettings.CollectCommsTrace("\r\r" + DateTime.Now.ToString("hh:mm:ss.fff") + "(" + InterfaceID + "):" + strType + ":" + strDisplay + "\r", bytTextColour);
        }

        #endregion Poll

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

        /// <summary>
        /// Inside a reply handler: the reply as text, a number, or a binary block (WordAndByte and
        /// FourFloatsTwoWords give the count of values they parsed, a ushort[] its big-endian words,
        /// a CalStruct a whole calibration). Returns -1 when the request failed.
        /// </summary>
        public int CollectData<T>(ref T tData, CallDetails cd = null)
        {
            Type t = typeof(T);
            if (t != typeof(WordAndByte) && t != typeof(FourFloatsTwoWords) && t != typeof(ushort[]) && t != typeof(float[]) && t != typeof(CalStruct))
                return ComAsync.CollectData(ref tData, cd);

            byte[] bytReply = null;
            if (ComAsync.CollectData(ref bytReply, cd) < 0) return -1;
            RawBinaryResponse rx = new RawBinaryResponse(bytReply.Length);
            rx.Data = bytReply;
            int intLength = rx.MessageLength;
            if (intLength < 5 || intLength > bytReply.Length) return -1;
            // The values sit between the 4-byte header and the checksum.
            byte[] bytValues = new byte[intLength - 5];
            Buffer.BlockCopy(bytReply, 4, bytValues, 0, bytValues.Length);

            if (t == typeof(WordAndByte))
            {
                WordAndByte wab = new WordAndByte();
                int n = wab.ParseStream(rx);
                tData = (T)(object)wab;
                return n;
            }
            if (t == typeof(FourFloatsTwoWords))
            {
                FourFloatsTwoWords fftw = new FourFloatsTwoWords();
                int n = fftw.ParseStream(rx);
                tData = (T)(object)fftw;
                return n;
            }
            if (t == typeof(ushort[]))
            {
                ushort[] wrdValues = new ushort[bytValues.Length / 2];
                for (int i = 0; i < wrdValues.Length; i++)
                    wrdValues[i] = (ushort)((bytValues[2 * i] << 8) | bytValues[2 * i + 1]);
                tData = (T)(object)wrdValues;
                return wrdValues.Length;
            }
            if (t == typeof(float[]))
            {
                // Big-endian floats, as the unit sends them.
                float[] fltValues = new float[bytValues.Length / 4];
                for (int i = 0; i < fltValues.Length; i++)
                    fltValues[i] = BitConverter.ToSingle(new byte[] { bytValues[4 * i + 3], bytValues[4 * i + 2], bytValues[4 * i + 1], bytValues[4 * i] }, 0);
                tData = (T)(object)fltValues;
                return fltValues.Length;
            }
            CalStruct cs = new CalStruct();
            int intValues = cs.ParseStream(bytValues);
            tData = (T)(object)cs;
            return intValues;
        }

        public bool ReadStr(byte DestObj, object Sender, string Cmd, RecProcess innerHand, int maxVal, CallDetails customObj = null, byte bytEncoding = 1)
        {
            return ComAsync.ReadStr(InterfaceID, DestObj, Sender, Cmd, innerHand, maxVal, customObj, RS485_ID, bytEncoding);
        }

        public bool ReadInt(byte DestObj, object Sender, string Cmd, RecProcess innerHand, int maxVal, CallDetails customObj = null)
        {
            return ReadStr(DestObj, Sender, Cmd, innerHand, maxVal, customObj);
        }

        public bool ReadFloat(byte DestObj, object Sender, string Cmd, RecProcess innerHand, int maxVal, CallDetails customObj = null)
        {
            return ReadStr(DestObj, Sender, Cmd, innerHand, maxVal, customObj);
        }

        public bool ReadByte(byte DestObj, object Sender, string Cmd, RecProcess innerHand, int maxVal, CallDetails customObj = null)
        {
            return ReadStr(DestObj, Sender, Cmd, innerHand, maxVal, customObj);
        }

        public bool ReadWord(byte DestObj, object Sender, string Cmd, RecProcess innerHand, int maxVal, CallDetails customObj = null)
        {
            return ReadStr(DestObj, Sender, Cmd, innerHand, maxVal, customObj);
        }

        /// <summary>
        /// Sends a port server client's message as it came (text, or binary when DataType says so)
        /// and hands the unit's reply, as received, to Reply.
        /// </summary>
        public bool PassThrough(byte[] Message, CommDEF.DataType DataType, Action<byte[]> Reply)
        {
            bool blBinary = DataType == CommDEF.DataType.Binary;
            return ComAsync.ReadBin(InterfaceID, ConnectionObject, null, Message, blBinary ? ReturnType.BinByteArr : ReturnType.AscString,
                                    blBinary ? "CLIENT_BINARY" : Encoding.ASCII.GetString(Message).TrimEnd('\r'), (c, e, r) =>
            {
                byte[] bytReply = null;
                if (ComAsync.CollectData(ref bytReply) > 0) Reply(bytReply);
            }, 0);
        }

        /// <summary>
        /// Sends a command as it is; the unit's reply goes to innerHand.
        /// </summary>
        public bool WriteCmd(byte DestObj, object Sender, string Cmd, RecProcess innerHand, int maxVal, CallDetails customObj = null, byte bytEncoding = 1)
        {
            return ReadStr(DestObj, Sender, Cmd, innerHand, maxVal, customObj, bytEncoding);
        }

        /// <summary>
        /// Sends the command followed by the value (invariant culture, as the unit reads it).
        /// </summary>
        public bool WriteInt(byte DestObj, object Sender, string Cmd, int Value, RecProcess innerHand, int maxVal, CallDetails customObj = null)
        {
            return WriteCmd(DestObj, Sender, Cmd + Value.ToString(CultureInfo.InvariantCulture), innerHand, maxVal, customObj);
        }

        public bool WriteFloat(byte DestObj, object Sender, string Cmd, float Value, RecProcess innerHand, int maxVal, CallDetails customObj = null)
        {
            return WriteCmd(DestObj, Sender, Cmd + Value.ToString(CultureInfo.InvariantCulture), innerHand, maxVal, customObj);
        }

        public bool WriteByte(byte DestObj, object Sender, string Cmd, byte Value, RecProcess innerHand, int maxVal, CallDetails customObj = null)
        {
            return WriteCmd(DestObj, Sender, Cmd + Value.ToString(CultureInfo.InvariantCulture), innerHand, maxVal, customObj);
        }

        /// <summary>
        /// Reads a binary object (Obj, Attr) of DestObj: the message is 01, the object number when
        /// it is not the unit's own, Obj, Attr, 01 (read), the arguments and a checksum (the byte
        /// sum).
        /// </summary>
        private bool BinRead(byte DestObj, object Sender, byte Obj, byte Attr, ReturnType RetType, string ObjName, RecProcess innerHand, int maxVal, CallDetails customObj, byte[] Args)
        {
            List<byte> lstMessage = new List<byte> { 0x01 };
            if (DestObj != ConnectionObject) lstMessage.Add(DestObj);
            lstMessage.Add(Obj);
            lstMessage.Add(Attr);
            lstMessage.Add(0x01);
            if (Args != null) lstMessage.AddRange(Args);
            byte bytCheckSum = 0;
            foreach (byte b in lstMessage) bytCheckSum += b;
            lstMessage.Add(bytCheckSum);
            return ComAsync.ReadBin(InterfaceID, DestObj, Sender, lstMessage.ToArray(), RetType, ObjName, innerHand, maxVal, customObj);
        }

        public bool BinReadWordandByte(byte DestObj, object Sender, byte Obj, byte Attr, string ObjName, RecProcess innerHand, int maxVal, CallDetails customObj = null)
        {
            return BinRead(DestObj, Sender, Obj, Attr, ReturnType.BinWordAndByte, ObjName, innerHand, maxVal, customObj, null);
        }

        public bool BinReadWordArray(byte DestObj, object Sender, byte Obj, byte Attr, string ObjName, RecProcess innerHand, int maxVal, CallDetails customObj = null)
        {
            return BinRead(DestObj, Sender, Obj, Attr, ReturnType.BinUInt16Arr, ObjName, innerHand, maxVal, customObj, null);
        }

        public bool BinReadCalStruct(byte DestObj, object Sender, byte Obj, byte Attr, string ObjName, RecProcess innerHand, int maxVal, CallDetails customObj = null, byte[] Args = null)
        {
            return BinRead(DestObj, Sender, Obj, Attr, ReturnType.BinCalStruct, ObjName, innerHand, maxVal, customObj, Args);
        }

        /// <summary>
        /// The reply of a command that sets a value: an unusable reply is error 2.
        /// </summary>
        private void DefaultReply(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            CallDetails cd = new CallDetails();
            string strReply = string.Empty;
            if (CollectData(ref strReply, cd) < (int)Errors.tctNoError)
                cd.ErrorCode = 2;
            cd.Response = cd.DataStructure;
            CallbackApp(cd);
        }

        /// <summary>
        /// Limits as the unit gives them ("min max", invariant culture). A reply without two
        /// numbers gives limits marked Default.
        /// </summary>
        public MinMax GetFloatLimits(string strReply)
        {
            float fltMin, fltMax;
            string[] strValues = (strReply ?? string.Empty).Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (strValues.Length >= 2
                && float.TryParse(strValues[0], NumberStyles.Float, CultureInfo.InvariantCulture, out fltMin)
                && float.TryParse(strValues[1], NumberStyles.Float, CultureInfo.InvariantCulture, out fltMax))
                return new MinMax(fltMin, fltMax);
            return new MinMax();
        }

        /// <summary>
        /// How a name goes to the unit: Item1 goes before the command, Item2 is the name as sent
        /// and Item3 the encoding (1 ASCII; 2 UTF-8 for a name with other characters).
        /// </summary>
        public Tuple<string, string, byte> NeedsHexPrefix(string strName)
        {
            foreach (char c in strName)
                if (c > 127) return new Tuple<string, string, byte>(string.Empty, strName, 2);
            return new Tuple<string, string, byte>(string.Empty, strName, 1);
        }

        #endregion Requests

        #region Frame

        /// <summary>
        /// Reply to SetZoneValues: the recipe channel gets the zone count written.
        /// </summary>
        private void ReturnZoneValues(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            CallDetails cd = new CallDetails();
            int intReply = 0;
            if (CollectData(ref intReply, cd) >= 0)
            {
                ZoneTxf zt = (ZoneTxf)cd.DataStructure;
                Frame.Recipe[zt.RecipeIndex].Channel[zt.Channel].Zones = (byte)zt.ZoneCount;
            }
            CallbackApp(cd);
        }

        /// <summary>
        /// The frame's profile of its last scan for channel 0 or 1 into Frame.ZoneDataArray[Channel]
        /// (one value per zone) and the scan's average ("MAVG?" channel 0, "TAVG?" channel 1) into
        /// Frame.ChannelAvgArr[Channel][0]; the caller is called back after the average. The zones
        /// come as floats in two binary reads of object 16: zones 0-49 and 50-99, attributes 0xC
        /// and 0xD for channel 0, 0xE and 0xF for channel 1; a shorter profile ends early.
        /// </summary>
        public void GetScanProfile(byte Channel, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            byte bytAttr = (byte)(0xC + 2 * Channel);
            BinRead(ConnectionObject, null, 16, bytAttr, ReturnType.BinSingleArr, "SCAN_PROFILE", ReturnScanProfile, 2 * Channel, CallBacks(), null);
            BinRead(ConnectionObject, null, 16, (byte)(bytAttr + 1), ReturnType.BinSingleArr, "SCAN_PROFILE", ReturnScanProfile, 2 * Channel + 1, CallBacks(), null);
            ReadFloat(ConnectionObject, null, Channel == 0 ? "MAVG?" : "TAVG?", ReturnScanAverage, Channel, CallBacks(obj, outCall, intCount, ConfirmCommand));
        }

        /// <summary>
        /// Reply to a profile read: intCount is twice the channel, plus 1 for the second half.
        /// </summary>
        private void ReturnScanProfile(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float[] fltZones = null;
            if (CollectData(ref fltZones) < 0) fltZones = new float[0];
            int intChannel = intCount / 2;
            if (intCount % 2 == 0)
            {
                FirstProfileHalf[intChannel] = fltZones;
                return;
            }
            float[] fltFirst = FirstProfileHalf[intChannel] ?? new float[0];
            object[] Zones = new object[fltFirst.Length + fltZones.Length];
            for (int i = 0; i < fltFirst.Length; i++) Zones[i] = fltFirst[i];
            for (int i = 0; i < fltZones.Length; i++) Zones[fltFirst.Length + i] = fltZones[i];
            Frame.ZoneDataArray[intChannel] = Zones;
        }

        private void ReturnScanAverage(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltReply = 0;
            CallDetails cd = new CallDetails();
            if (CollectData(ref fltReply, cd) >= 0) Frame.ChannelAvgArr[intCount][0] = fltReply;
            CallbackApp(cd);
        }

        #endregion Frame

        #region Sensor

        public void GetAnalogHiLimits(byte DestObj, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadStr(DestObj, null, "ANHI?*", GetAnalogHiLimits_, 0, cd, 1);
        }

        private void GetAnalogHiLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strReply = string.Empty;
            CallDetails cd = new CallDetails();
            if (CollectData(ref strReply, cd) >= 0)
            {
                AnalogLimit.Hi = GetFloatLimits(strReply);
                if (AnalogLimit.Hi.Default) cd.ErrorCode = (byte)ErrorCodes.FormatError;
            }
            CallbackApp(cd);
        }

        public void GetAnalogLoLimits(byte DestObj, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadStr(DestObj, null, "ANLO?*", GetAnalogLoLimits_, 0, cd, 1);
        }

        /// <summary>
        /// The high end of an analog output's range ("ANHI"), channel first.
        /// </summary>
        public void GetAnalogHi(byte DestObj, byte bytChannel, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadFloat(DestObj, null, "ANHI?" + bytChannel, ReturnAnalogHi, bytChannel, cd);
        }

        public void SetAnalogHi(byte DestObj, byte bytChannel, float fltValue, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, ConfirmCommand, fltValue);
            WriteFloat(DestObj, null, "ANHI=" + bytChannel + " ", fltValue, ReturnAnalogHi, bytChannel, cd);
        }

        private void ReturnAnalogHi(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltReply = 0;
            CallDetails cd = new CallDetails();
            if (CollectData(ref fltReply, cd) >= 0)
            {
                if (cd.DataStructure != null) fltReply = (float)cd.DataStructure;
                Sensor.Analogs[intCount].Hi = fltReply;
            }
            CallbackApp(cd);
        }

        public void GetAnalogLo(byte DestObj, byte bytChannel, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadFloat(DestObj, null, "ANLO?" + bytChannel, ReturnAnalogLo, bytChannel, cd);
        }

        public void SetAnalogLo(byte DestObj, byte bytChannel, float fltValue, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, ConfirmCommand, fltValue);
            WriteFloat(DestObj, null, "ANLO=" + bytChannel + " ", fltValue, ReturnAnalogLo, bytChannel, cd);
        }

        private void ReturnAnalogLo(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltReply = 0;
            CallDetails cd = new CallDetails();
            if (CollectData(ref fltReply, cd) >= 0)
            {
                if (cd.DataStructure != null) fltReply = (float)cd.DataStructure;
                Sensor.Analogs[intCount].Lo = fltReply;
            }
            CallbackApp(cd);
        }

        /// <summary>
        /// What an analog output puts out: a key of Sensor.AnalogSourceList ("ANALOC").
        /// </summary>
        public void GetSourceConstituent(byte DestObj, byte bytChannel, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadInt(DestObj, null, "ANALOC?" + bytChannel, ReturnSourceConstituent, bytChannel, cd);
        }

        public void SetSourceConstituent(byte DestObj, byte bytChannel, sbyte sbytSource, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, ConfirmCommand, (int)sbytSource);
            WriteInt(DestObj, null, "ANALOC=" + bytChannel + " ", sbytSource, ReturnSourceConstituent, bytChannel, cd);
        }

        private void ReturnSourceConstituent(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            int intReply = 0;
            CallDetails cd = new CallDetails();
            if (CollectData(ref intReply, cd) >= 0)
            {
                if (cd.DataStructure != null) intReply = (int)cd.DataStructure;
                Sensor.Analogs[intCount].Source = (sbyte)intReply;
            }
            CallbackApp(cd);
        }

        /// <summary>
        /// The current (mA) an analog output drives ("I").
        /// </summary>
        public void GetOutputCurrent(byte DestObj, byte bytChannel, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadFloat(DestObj, null, "I?" + bytChannel, ReturnOutputCurrent, bytChannel, cd);
        }

        /// <summary>
        /// Holds an analog output at a fixed current (e.g. 2 or 18 mA for calibrating it) until
        /// ReleaseAnalogOutput.
        /// </summary>
        public void SetOutputCurrent(byte DestObj, float fltCurrent, byte bytChannel, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, ConfirmCommand, fltCurrent);
            WriteFloat(DestObj, null, "I=" + bytChannel + " ", fltCurrent, ReturnOutputCurrent, bytChannel, cd);
        }

        private void ReturnOutputCurrent(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltReply = 0;
            CallDetails cd = new CallDetails();
            if (CollectData(ref fltReply, cd) >= 0)
            {
                if (cd.DataStructure != null) fltReply = (float)cd.DataStructure;
                Sensor.Analogs[intCount].OutputCurrent = fltReply;
            }
            CallbackApp(cd);
        }

        public void GetAnalogInputType(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadByte(CommsCommonSettings.SENSOR, null, "INTYPE?", ReturnAnalogInputType, 0, cd);
        }

        public void SetAnalogInputType(byte bytType, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, ConfirmCommand, bytType);
            WriteByte(CommsCommonSettings.SENSOR, null, "INTYPE=", bytType, ReturnAnalogInputType, 0, cd);
        }

        private void ReturnAnalogInputType(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            byte bytReply = 0;
            CallDetails cd = new CallDetails();
            if (CollectData(ref bytReply, cd) >= 0)
            {
                if (cd.DataStructure != null) bytReply = (byte)cd.DataStructure;
                Sensor.AnalogInputType = bytReply;
            }
            CallbackApp(cd);
        }

        /// <summary>
        /// The analog input's value (V or mA, by its type).
        /// </summary>
        public void GetAnalogInput(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadFloat(CommsCommonSettings.SENSOR, null, "ANIN?", ReturnAnalogInput, 0, cd);
        }

        private void ReturnAnalogInput(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltReply = 0;
            CallDetails cd = new CallDetails();
            if (CollectData(ref fltReply, cd) >= 0) Sensor.AnalogIn = fltReply;
            CallbackApp(cd);
        }

        /// <summary>
        /// The analog input's value scaled by its zero and span.
        /// </summary>
        public void GetAnalogScaledOut(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadFloat(CommsCommonSettings.SENSOR, null, "ANOUT?", ReturnAnalogScaledOut, 0, cd);
        }

        private void ReturnAnalogScaledOut(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltReply = 0;
            CallDetails cd = new CallDetails();
            if (CollectData(ref fltReply, cd) >= 0) Sensor.AnalogScaledOut = fltReply;
            CallbackApp(cd);
        }

        /// <summary>
        /// A constituent's units ("UNITS?n"; input 3 is the analog input, "TUNITS?").
        /// </summary>
        public void GetConstituentUnits(sbyte bytIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, ConfirmCommand);
            string strCmd = (bytIndex == 3) ? "TUNITS?" : "UNITS?" + bytIndex;
            ReadStr(CommsCommonSettings.SENSOR, null, strCmd, ReturnConstituentUnits, bytIndex, cd, 1);
        }

        private void ReturnConstituentUnits(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strReply = string.Empty;
            CallDetails cd = new CallDetails();
            if (CollectData(ref strReply, cd) >= 0) Sensor.Constituent[intCount].Units = strReply;
            CallbackApp(cd);
        }

        /// <summary>
        /// The constituents' names ("NAME?n"; input 3, the total: "TNAME?"), which the screens
        /// show (calibration constituents, analog output sources).
        /// </summary>
        public void GetConstituentNames()
        {
            for (sbyte i = 0; i < 4; i++)
                ReadStr(CommsCommonSettings.SENSOR, null, (i == 3) ? "TNAME?" : "NAME?" + i, ReturnConstituentName, i, CallBacks(), 1);
        }

        private void ReturnConstituentName(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strReply = string.Empty;
            CallDetails cd = new CallDetails();
            if (CollectData(ref strReply, cd) >= 0) Sensor.Constituent[intCount].Name = strReply;
            CallbackApp(cd);
        }

        /// <summary>
        /// Limits of a constituent's damping (input 3: TDampLimits).
        /// </summary>
        public void GetDampLimits(sbyte bytIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadStr(CommsCommonSettings.SENSOR, null, (bytIndex == 3) ? "TDAMP?*" : "DAMP?*", ReturnDampLimits, bytIndex, cd, 1);
        }

        private void ReturnDampLimits(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strReply = string.Empty;
            CallDetails cd = new CallDetails();
            if (CollectData(ref strReply, cd) >= 0)
            {
                MinMax limits = GetFloatLimits(strReply);
                if (intCount == 3) TDampLimits = limits;
                else DampLimits = limits;
                if (limits.Default) cd.ErrorCode = (byte)ErrorCodes.FormatError;
            }
            CallbackApp(cd);
        }

        /// <summary>
        /// Drive of the sensor's cooler.
        /// </summary>
        public void GetCoolerDrive(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadFloat(CommsCommonSettings.SENSOR, null, "COOL?", ReturnCoolerDrive, 0, cd);
        }

        private void ReturnCoolerDrive(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltReply = 0;
            CallDetails cd = new CallDetails();
            if (CollectData(ref fltReply, cd) >= 0)
            {
                cd.Response = fltReply;
                CoolerDrive = fltReply;
            }
            CallbackApp(cd);
        }

        /// <summary>
        /// Ends GetPSU: the sensor's maximum signal, then the caller is called back.
        /// </summary>
        public void GetMaxSignal(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadFloat(CommsCommonSettings.SENSOR, null, "MAXSIG?", ReturnMaxSignal, 0, cd);
        }

        private void ReturnMaxSignal(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltReply = 0;
            CallDetails cd = new CallDetails();
            if (CollectData(ref fltReply, cd) >= 0) MaxSignal = fltReply;
            CallbackApp(cd);
        }

        /// <summary>
        /// The supplies' limits and values in one go.
        /// </summary>
        public void BlockLoadPSU(object obj = null, RecProcess outCall = null, int intCount = 0, RecProcess ProgressMethod = null, bool ConfirmCommand = false)
        {
            GetPSU_Limits();
            GetPSU(obj, outCall, intCount, ConfirmCommand);
        }

        /// <summary>
        /// Which constituents a calibration has enabled (its CEF mask): fills EnabledConstituents
        /// and each constituent's Enabled, then calls the caller back.
        /// </summary>
        public void GetCalConstituentConfig(int intCalIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, ConfirmCommand, intCalIndex);
            CalSrc.GetCEF(intCalIndex, null, ReturnCalConstituentConfig, 0, false, cd);
        }

        private void ReturnCalConstituentConfig(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            CallDetails cd = Response as CallDetails;
            if (cd == null) return;
            if (ErrCode == 0) SetEnabledConstituents(Sensor.CAL[(int)cd.DataStructure].ConstituentMask);
            cd.ErrorCode = ErrCode;
            CallbackApp(cd);
        }

        /// <summary>
        /// One bit per constituent (bit 0 = constituent 0): the enabled ones, in order, fill
        /// EnabledConstituents.Index; unused slots hold -1.
        /// </summary>
        private void SetEnabledConstituents(byte bytMask)
        {
            ConstituentEnabledObject ce = new ConstituentEnabledObject();
            for (sbyte i = 0; i < ce.Index.Length; i++)
            {
                bool blEnabled = (bytMask & (1 << i)) != 0;
                Sensor.Constituent[i].Enabled = blEnabled;
                if (blEnabled) ce.Index[ce.Count++] = i;
            }
            EnabledConstituents = ce;
        }

        /// <summary>
        /// Takes a grab sample (online mode).
        /// </summary>
        public void StartGrabSample(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, ConfirmCommand);
            WriteCmd(CommsCommonSettings.SENSOR, null, "GRAB", DefaultReply, 0, cd);
        }

        /// <summary>
        /// Takes a bench sample (bench mode).
        /// </summary>
        public void StartBenchSample(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, ConfirmCommand);
            WriteCmd(CommsCommonSettings.SENSOR, null, "BENCH", DefaultReply, 0, cd);
        }

        /// <summary>
        /// The averages of the last sample ("AVG?n") into each constituent's Average; the caller is
        /// called back after the last.
        /// </summary>
        public void GetSampleResults(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, ConfirmCommand);
            for (int i = 0; i < CommsCommonSettings.MAX_CONSTITUENTS; i++)
                ReadFloat(CommsCommonSettings.SENSOR, null, "AVG?" + i, ReturnSampleResult, i, cd);
        }

        /// <summary>
        /// GetSampleResults with each constituent's standard deviation ("SD?n").
        /// </summary>
        public void GetSampleResultsWithSD(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            for (int i = 0; i < CommsCommonSettings.MAX_CONSTITUENTS; i++)
                GetSensorSD(i);
            GetSampleResults(obj, outCall, intCount, ConfirmCommand);
        }

        private void ReturnSampleResult(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltReply = 0;
            CallDetails cd = new CallDetails();
            if (CollectData(ref fltReply, cd) >= 0) Sensor.Constituent[intCount].Average = fltReply;
            if (intCount == CommsCommonSettings.MAX_CONSTITUENTS - 1) CallbackApp(cd);
        }

        /// <summary>
        /// Reply to "DRY": the state (true for 1) goes to the caller as the response.
        /// </summary>
        private void ReturnFunctPriromex(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            int intReply = 0;
            CallDetails cd = new CallDetails();
            if (CollectData(ref intReply, cd) >= 0)
            {
                if (cd.DataStructure != null) intReply = (int)cd.DataStructure;
                cd.Response = intReply == 1;
            }
            CallbackApp(cd);
        }

        #endregion Sensor

        #region Boot loader

        /// <summary>
        /// Asks the unit to restart into its boot loader ("BOOT"; it answers "Resetting").
        /// </summary>
        public void StartBoot(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            WriteCmd(ConnectionObject, null, "BOOT", BootReply, 0, CallBacks(obj, outCall, intCount, ConfirmCommand));
        }

        /// <summary>
        /// The boot loader's version ("bl..." when the boot loader runs).
        /// </summary>
        public void ReadBootLoaderVersion(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            ReadStr(ConnectionObject, null, "VER?", BootReply, 0, CallBacks(obj, outCall, intCount, ConfirmCommand));
        }

        /// <summary>
        /// Erases the program memory; the unit answers in several messages up to "Complete".
        /// </summary>
        public void BootErase(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            WriteCmd(ConnectionObject, null, "ERASE", BootReply, 0, CallBacks(obj, outCall, intCount, ConfirmCommand));
        }

        /// <summary>
        /// Sends one S-record of the program file ("OK" when it is taken).
        /// </summary>
        public void BootSendS_Record(string strRecord, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            WriteCmd(ConnectionObject, null, strRecord.TrimEnd('\r', '\n'), BootReply, 0, CallBacks(obj, outCall, intCount, ConfirmCommand));
        }

        /// <summary>
        /// Waits for the unit's next message without sending anything.
        /// </summary>
        public void LookForAdditionalResponse(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            ComAsync.Listen(InterfaceID, null, BootReply, 0, CallBacks(obj, outCall, intCount, ConfirmCommand));
        }

        /// <summary>
        /// The boot loader's reply text goes to the caller as the response.
        /// </summary>
        private void BootReply(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strReply = string.Empty;
            CallDetails cd = new CallDetails();
            if (CollectData(ref strReply, cd) >= 0) cd.Response = strReply;
            CallbackApp(cd);
        }

        #endregion Boot loader

        #region Settings download

        /// <summary>
        /// Reads all of the sensor's settings into the settings file stream (SettingsFile); the
        /// caller is called back with the stream when the last reply is in.
        /// </summary>
        public void DownloadSensorStream(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails CD = CallBacks(obj, outCall, intCount, ConfirmCommand);
            SettingsFile.CreateFileStream();
            SetFirmwareSpecifics();
            Download = true;
            MaxNoOfCals = 0;
            intNoOfSettings = 0;
            intSettingsCounter = 0;
            Prog.Open(0, 100, Language.Translate("Downloading from Sensor"));
            ReadInt(CommsCommonSettings.SENSOR, null, "CALCNT?", DownloadSensorStream_, 0, CD);
        }

        /// <summary>
        /// The frame's counts that size the settings tree.
        /// </summary>
        private void SetFirmwareSpecifics()
        {
            MaxNoOfScannerAnalogs = Frame.Analogs.Length;
            MaxNoOfChannels = Frame.ZoneDataArray.Length;
        }

        /// <summary>
        /// Ends a download: the caller gets the settings stream as the response.
        /// </summary>
        private void ExitTree(CallDetails CD)
        {
            Prog.Close();
            Download = false;
            CD.Response = (SettingsFile.SaveFileStream == null) ? string.Empty : SettingsFile.SaveFileStream.ToString();
            CallbackApp(CD);
        }

        #endregion Settings download
    }

    /// <summary>
    /// What is known of one object (frame, sensor, ...) of the unit.
    /// </summary>
    public class UnitInfo
    {
        public string Version = string.Empty;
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

    /// <summary>
    /// The units the program is connected to; the screens work on the one at
    /// CommsCommonSettings.ActiveIndex.
    /// </summary>
    public static class ConnectedUnits
    {
        public class UnitList
        {
            private readonly List<CommsInterface> Units = new List<CommsInterface>();

            public int Count
            {
                get { lock (Units) return Units.Count; }
            }

            /// <summary>
            /// The unit at index, or null when there is none.
            /// </summary>
            public CommsInterface Index(int index)
            {
                lock (Units) return (index >= 0 && index < Units.Count) ? Units[index] : null;
            }

            /// <summary>
            /// Adds the unit (once) and gives its index.
            /// </summary>
            public int Add(CommsInterface Unit)
            {
                lock (Units)
                {
                    int index = Units.IndexOf(Unit);
                    if (index >= 0) return index;
                    Units.Add(Unit);
                    return Units.Count - 1;
                }
            }

            public void Remove(CommsInterface Unit)
            {
                lock (Units) Units.Remove(Unit);
            }
        }

        public static readonly UnitList Items = new UnitList();
    }
}
