/*
 * Simulates a scanning measurement frame for a demo unit and answers the unit's text and binary
 * commands from an in-memory frame model. StartEngine must run before any parsing, because it
 * creates the sensor engine, the frame with its recipes, and a 200 ms poll timer. That timer reads
 * the sensor, scales the readings by a curve picked from the current head position, and stores
 * them as a lock-guarded image. ParseAsciiMessage forwards object 1 to the sensor engine, routes
 * boot-loader traffic, and otherwise maps the command name to a switch case that reads or writes
 * frame settings. START, STOP, PARK and the web-break command drive a second timer whose ticks
 * move a virtual head through homing, auto, fixed or parking state machines, turning samples into
 * zone profiles at each edge; binary attributes 0xC to 0xF return those profiles.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Text;
using System.Timers;
using DraroRio.UnitStructures;
using weldaRix;
using weldaRix.ResponseHandling;
using weldaRix.Demo;


namespace DraroRio.Demo
{
    /// <summary>
    /// Operand parsers such as GetInt, IntInt and IntIntFloat come from the base class and return a
    /// result with a Valid flag. Nearly every Set case in ParseAsciiMessage writes only when Valid
    /// is true. Otherwise the reply stays at its initial ?1 or carries the parser's Error text.
    /// </summary>
    public class ScanEngine : weldaRix.Demo.ParseEngine
    {
        /// <summary>
        /// One snapshot of the sensor: the four readings, the sensor status word, the photocell
        /// word and a checksum word. Each constructor copies Moisture into a fresh array, so a
        /// snapshot never shares the buffer that the poll keeps scaling or that another reader
        /// holds.
        /// </summary>
        private class SensorData
        {
            public float[] Moisture;
            public UInt16 Status;
            public UInt16 Photocells;
            public UInt16 CheckSum;

            /// <summary>
            /// Built from a parsed poll reply plus the last converted status reply. The status word
            /// comes from the status reply. Photocells and checksum are the two words that follow
            /// the floats in the poll reply. The array length follows Floatx4, whatever its size.
            /// </summary>
            public SensorData(weldaRix.FourFloatsTwoWords Fftw, WordAndByte Wab)
            {
                int cnt = Fftw.Floatx4.Length;
                this.Moisture = new float[cnt];
                Array.Copy(Fftw.Floatx4, this.Moisture, cnt);

                this.Status = Wab.Wordx1;
                this.Photocells = Fftw.Word1;
                this.CheckSum = Fftw.Word2;
            }

            /// <summary>
            /// Built from explicit values; StartEngine uses this form for the first image, with
            /// four zero readings and photocells 0xFF. The byte checksum widens to UInt16.
            /// </summary>
            public SensorData(float[] Moisture, UInt16 Status, UInt16 Photocells, byte CheckSum)
            {
                int cnt = Moisture.Length;
                this.Moisture = new float[cnt];
                Array.Copy(Moisture, this.Moisture, cnt);

                this.Status = Status;
                this.Photocells = Photocells;
                this.CheckSum = CheckSum;
            }

            /// <summary>
            /// Copy constructor. CopySensorImage calls it while holding SensorDataLock, so callers
            /// get a private copy they can read without locking again.
            /// </summary>
            public SensorData(SensorData Image)
            {
                int cnt = Image.Moisture.Length;
                this.Moisture = new float[cnt];
                Array.Copy(Image.Moisture, this.Moisture, cnt);

                this.Status = Image.Status;
                this.Photocells = Image.Photocells;
                this.CheckSum = Image.CheckSum;
            }
        }

        #region Local Constants
        // Simulator "web position" is re-mapped on a fixed resolution of 40  
        // Array size for "Float" type Moisture curve multipliers is 3 X 40
        private const int FRAME_LENGTH = 1700;
        /// <summary>
        /// Default motor and idler edges, applied to the frame's display data by SetDemoWebEdges
        /// when the frame is created. Scan legs run between these two edges until IPOS or MPOS
        /// replace them through SetDemoFixedLimits.
        /// </summary>
        private const int MOTOR_EDGE = 550;
        private const int IDLER_EDGE = 1000;

        // scaling factor multipliers for scanner sim
        public const string DefaultConstituentProfile =
            "0.5;0.6;0.7;0.8;0.9;1;0.85;0.75;0.65;0.55";

        /// <summary>
        /// Ten semicolon-separated multipliers used as the default for the third profile,
        /// DemoProfile3. The first two profiles default to DefaultConstituentProfile.
        /// LoadDemoProfiles parses both with the invariant culture, so the dot is always the
        /// decimal separator.
        /// </summary>
        public const string DefaultTempProfile =
            "1;1;1.01;1;1;1;1.01;1.02;1.01;1";
        #endregion Local Constants

        #region Private Internal Variables

        // class containing all objects of virtual/inbuilt scanner
        private NirSensorEngine Sensor;
        /// <summary>
        /// Frame model built in InitDemoFrame: recipes, analog outputs, encoder, display geometry,
        /// and the ControlState and ScanState pair. Both the parse thread and the scanning timer
        /// ticks read and write it.
        /// </summary>
        private FrameClass Frame;
        // flag to link with main scan path when analogue output is needed
        private byte __ScanFlag = 0;
        private float _AILIM;
        private byte _ALIM;
        private float _AMLIM;
        private byte _ARES;
        /// <summary>
        /// Three rows of 40 multipliers from GetCurveMultiplier, one column per fortieth of the
        /// scan width. CurveShaper picks a column from the head position. ResetFrame reloads it, so
        /// edited profiles take effect at the next start.
        /// </summary>
        private float[,] _CurveMultiplier;
        private float _DemoESPD;
        private byte _DemoID;
        private int _DemoRecipeCount;
        private byte _DemoScanAnMode;
        /// <summary>
        /// Milliseconds added per tick while in AUTO, FIXED or PARKING. TestEndOfDemoScanState
        /// turns it into seconds in _DemoScanTimeStored and clears it; STIM reports the stored
        /// value.
        /// </summary>
        private double _DemoScanTimeLive;
        private double _DemoScanTimeStored;
        /// <summary>
        /// Either +1 or -1. After each tick's state switch it multiplies _PositionIncrement, so it
        /// sets whether an active frame moves the head up or down.
        /// </summary>
        private int _Direction;
        private float _LEN_INC;
        private string _MPDELAYLIM;
        private byte _MPEN;
        /// <summary>
        /// Head position, in the same raw units as the display data's motor, idler and frame-length
        /// values, which the state machines compare it against.
        /// </summary>
        private float _Position;
        /// <summary>
        /// _PositionIncrement, _NoScanOfSamples and _TimeToTraverse are derived together in
        /// SetDemoFrameSpeed from the current recipe's speed. _PositionResolution also serves as
        /// the timer interval in milliseconds.
        /// </summary>
        private float _PositionIncrement;
        private int _NoScanOfSamples;
        private int _PositionResolution;
        /// <summary>
        /// Park target for the PARKING state, which moves the head down until the position is at or
        /// below this value. Set through PPOS.
        /// </summary>
        private int _PPOS;
        private byte _SAC2E;
        private byte _SM;
        private int _TimeToTraverse;
        /// <summary>
        /// The limit strings _ZONESLIM, _MPDELAYLIM and _ANLIM are returned verbatim as the Limits
        /// reply of VZCNT, MPDLY, ANHI and ANLO.
        /// </summary>
        private string _ZONESLIM;

        #region Threads
        /// <summary>
        /// Created in InitDemoFrame but not started there. StartFrame and ParkFrame attach
        /// ScanningFrame_Elapsed and start it, and StopFrame detaches the handler. Its ticks run on
        /// thread-pool threads.
        /// </summary>
        private Timer ScanningFrame;
        /// <summary>
        /// 200 ms poll timer from StartSensorPoll.
        /// </summary>
        private Timer SensorPollTimer;
        /// <summary>
        /// Accumulated poll time. GetSensorData sends the status command only when it reaches 1000
        /// ms and then clears it, so the status is refreshed on every fifth 200 ms tick.
        /// </summary>
        private double SensorPollElapsed_ms = 0;
        #endregion Threads

        #region Sensor Image Variables
        /// <summary>
        /// Raw status reply from the sensor engine.
        /// </summary>
        private RawBinaryResponse SensorStatusDataRaw;
        /// <summary>
        /// Parsed status reply. Both fields live between polls, so every SensorImage built in
        /// between reuses the last status word.
        /// </summary>
        private WordAndByte ConvertedSensorStatusData;
        private SensorData SensorImage;
        /// <summary>
        /// Simulated frame status bits reported by SD. StartEngine sets 0x400; DEMOWEBBREAK toggles
        /// 0x80 and DEMOSPLICE toggles 0x2000.
        /// </summary>
        private ushort _ScannerStatusWord;
        private string _ANLIM;
        #endregion Sensor Image Variables

        #region Frame Variables
        /// <summary>
        /// Four zone buffers made in InitDemoFrame. UpdateSampleArray feeds the first three, one
        /// per profile channel, and SampleBufferReset resets all four.
        /// </summary>
        private ZoneBufferClass[] SampleBuffer;
        /// <summary>
        /// Movement gate: a tick changes _Position only when this is true after its state switch.
        /// TestEndOfDemoScanState clears it, so the tick that reaches an edge leaves the head
        /// clamped there.
        /// </summary>
        private bool _FrameActive;
        /// <summary>
        /// StopFrame saves the ControlState and ScanState pair here, and StartFrame(true) restores
        /// it to continue the same leg.
        /// </summary>
        private ScanControlState ResumeControlState;
        private byte ResumeScanState;
        #endregion Frame Variables
        #endregion Private Internal Variables

        #region Public Internal Properties
        /// <summary>
        /// Counter reported in SD. Starts at 1, StartEngine sets it to 22, and each accepted
        /// setting bumps it through ValidScanResponse. A byte increment wraps from 255 to 0.
        /// </summary>
        private byte __ScanCheckSum = 1;
        private byte _ScanCheckSum
        {
            get
            {
                return __ScanCheckSum;
            }
            set
            {
                if (value > 255)
                    value = 0;
                __ScanCheckSum = value;
            }
        }

        /// <summary>
        /// Index into the sensor readings used for the second profile channel; it starts at 1. Each
        /// SCAN_OUT_PROFILE tick refreshes it from GeneralSettings.ConstituentSource, passing the
        /// current value along.
        /// </summary>
        byte _Channel2index = 1;
        /// <summary>
        /// Returned as the Limits reply of SER.
        /// </summary>
        byte _SerNumLimit = 14;
        /// <summary>
        /// Read-and-clear flag: each get returns the value and sets it to 0. The scan sets 1 at the
        /// idler edge and 2 at the motor edge, so SD reports each edge once.
        /// </summary>
        private byte _ScanFlag
        {
            get
            {
                byte tmp = __ScanFlag;
                __ScanFlag = 0;
                return tmp;
            }
            set
            {
                __ScanFlag = value;
            }
        }
        #endregion Public Internal Properties

        /// <summary>
        /// Fixed binary request frames passed to the sensor engine's ParseBinaryMessage. The poll
        /// frame goes on every read; the status frame only once 1000 ms have accumulated.
        /// </summary>
        private readonly byte[] SensorPollCommand = { 0x01, 0x0a, 0x01, 0x01, 0x0d };
        private readonly byte[] SensorStatusCommand = { 0x01, 0x0b, 0x03, 0x01, 0x1f };
        /// <summary>
        /// Guards SensorImage. The poll thread replaces it, while SD and the scan ticks copy it
        /// through CopySensorImage under the same lock.
        /// </summary>
        readonly object SensorDataLock = new object();

        // string to enumeration
        // the dictionary is an efficient way to use the enum
        readonly Dictionary<string, int> CommandList = new Dictionary<string, int>() 
            {
                { "AILIM",   (int)Command.AILIM },
                { "ALEHI",   (int)Command.ALEHI },
                { "ALELO",   (int)Command.ALELO },
                { "ALIM",    (int)Command.ALIM },
                { "ALRHI",   (int)Command.ALRHI },
                { "ALRLO",   (int)Command.ALRLO },
                { "AMLIM",   (int)Command.AMLIM },
                { "ANALOC",  (int)Command.ANALOC },
                { "ANDET",   (int)Command.ANDET },
                { "ANHI",    (int)Command.ANHI },
                { "ANLO",    (int)Command.ANLO },
                { "ANMODE",  (int)Command.ANMODE },
                { "ANREL",   (int)Command.ANREL },
                { "ARES",    (int)Command.ARES },
                { "BTYPE",   (int)Command.BTYPE },
                { "CAL",     (int)Command.CAL },
                { "CALCNT",  (int)Command.CALCNT },
                { "CALDEL",  (int)Command.CALDEL },
                { "CALINX",  (int)Command.CALINX },
                { "CELOV",   (int)Command.CELOV },
                { "CIR",     (int)Command.CIR },
                { "COMPILETIME", (int)Command.COMPILETIME},
                { "DELMP",   (int)Command.DELMP },
                { "ELIM",    (int)Command.ELIM },
                { "ESPD",    (int)Command.ESPD },
                { "FMASK",   (int)Command.FMASK },
                { "I",       (int)Command.I },
                { "ID",      (int)Command.ID },
                { "IEDGE",   (int)Command.IEDGE },
                { "INSMP",   (int)Command.INSMP },
                { "INTYPE",  (int)Command.INTYPE },
                { "INV",     (int)Command.INV },
                { "IPOS",    (int)Command.IPOS },
                { "LEFT",    (int)Command.LEFT },
                { "LEN",     (int)Command.LEN },
                { "LENRST",  (int)Command.LENRST },
                { "MAVG",    (int)Command.MAVG },
                { "MEDGE",   (int)Command.MEDGE },
                { "MP",      (int)Command.MP },
                { "MPCNT",   (int)Command.MPCNT },
                { "MPDLY",   (int)Command.MPDLY },
                { "MPEN",    (int)Command.MPEN },
                { "MPOS",    (int)Command.MPOS },
                { "MPVAL",   (int)Command.MPVAL },
                { "MXCAL",   (int)Command.MXCAL },
                { "NAME",    (int)Command.NAME },
                { "NEWCAL",  (int)Command.NEWCAL },
                { "NEWMP",   (int)Command.NEWMP },
                { "OBJ",     (int)Command.OBJ },
                { "PARK",    (int)Command.PARK },
                { "PLCNT",   (int)Command.PLCNT },
                { "PLTHR",   (int)Command.PLTHR },
                { "PPOS",    (int)Command.PPOS },
                { "PPR",     (int)Command.PPR },
                { "PROD",    (int)Command.PROD },
                { "RIGHT",   (int)Command.RIGHT },
                { "RNGHI",   (int)Command.RNGHI },
                { "RNGLO",   (int)Command.RNGLO },
                { "SAC2E",   (int)Command.SAC2E },
                { "SCNT",    (int)Command.SCNT },
                { "SD",      (int)Command.SD },
                { "SER",     (int)Command.SER },
                { "SM",      (int)Command.SM },
                { "SMODE",   (int)Command.SMODE },
                { "SPD",     (int)Command.SPD },
                { "START",   (int)Command.START },
                { "STIM",    (int)Command.STIM },
                { "STOP",    (int)Command.STOP },
                { "TARG",    (int)Command.TARG },
                { "TAVG",    (int)Command.TAVG },
                { "UNAME",   (int)Command.UNAME },
                { "VER",     (int)Command.VER },
                { "VZCNT",   (int)Command.VZCNT },
                { "WIDTH",   (int)Command.WIDTH },
                { "DEMOWEBBREAK",   (int)Command.DEMOWEBBREAK },
                { "DEMOSPLICE",   (int)Command.DEMOSPLICE }
            };
        /// <summary>
        /// Only passes UnitID to the base. All state is built in StartEngine, so parsing before
        /// StartEngine finds Frame and Sensor null; the catch in ParseAsciiMessage then returns ?1.
        /// </summary>
        public  ScanEngine(int UnitID)
            : base(UnitID)
        { }

        /// <summary>
        /// The order matters. The sensor engine and the two status holders must exist before the
        /// first poll, the frame before the settings below, and the curve multipliers before
        /// StartSensorPoll, because the first read already calls CurveShaper.
        /// </summary>
        public override void StartEngine()
        {
            this.Sensor = new NirSensorEngine(this.UnitID);
            this.Sensor.StartEngine();

            // raw data that is returned by the sensor driver
            this.SensorStatusDataRaw = new RawBinaryResponse();

            // converted (web position adjusted) status data
            this.ConvertedSensorStatusData = new WordAndByte();

            // Builds the frame, recipes, zone buffers and the idle scanning timer; it also reads
            // MPEN from local settings.
            InitDemoFrame();

            this._ScanCheckSum = 22;
            this._PPOS = 0;
            this._MPDELAYLIM = "0.5 10";
            this._ANLIM = "-100.00 9999.00";
            // The value 0x000F fits in the byte field as 15; ANMODE prints it as twelve hex
            // digits.
            this._DemoScanAnMode = 0X000F;
            this._DemoRecipeCount = 7;
            this._DemoID = 1;
            this._ScanFlag = 0;
            this._ZONESLIM = "3 100";
            // Indexed by CurveShaper on the first poll, so this must precede StartSensorPoll.
            this._CurveMultiplier = GetCurveMultiplier();
            this._AMLIM = 25.0f;
            this._AILIM = 1140.0f;
            this._SM = 1;
            this._ARES = 0;
            this._ALIM = 0;
            // Added to the encoder web length at the end of every scan leg, so ten legs give
            // 12.192.
            this._LEN_INC = 1.2192f;
            this._ScannerStatusWord = 0x400;
            // Placeholder image with four zero readings, status 0, photocells 0xFF and checksum 0.
            // StartSensorPoll replaces it at once with a real read.
            this.SensorImage = new SensorData(new float[4], 0, 0xFF, 0);

            // Does one synchronous read, so SensorImage holds sensor values before the timer first
            // fires.
            StartSensorPoll();

            // Set last, after every object the poll and the parser use has been created.
            this.Enabled = true;
        }
        #region Parse Raw Response
        /// <summary>
        /// Turns one text command into a CR-terminated UTF-8 reply. Any exception, such as a
        /// recipe, channel or analog index out of range, is caught and answered with ?1.
        /// </summary>
        public override byte[] ParseAsciiMessage(string strInMessage)
        {
            // Initial reply ?1. A request type a case does not handle, or an operand that fails to
            // parse in most Set cases, returns it unchanged.
            string strResponse = "?1", strAttribute = string.Empty;
            byte RetVal = 1;

            #region Try to handle unexpected runtime error
            try
            {
                // Strips the trailing CR and LF, so the exact comparisons with BOOT and the
                // dictionary lookup see only the command text.
                strInMessage = strInMessage.TrimEnd(new Char[] { '\r', '\n' });

                // Parse the object scope
                RetVal = ParseObject(ref strInMessage, 3);

                // ParseObject takes the message by ref and returns the target. A result of 1 hands
                // the rest to the sensor engine, whose bytes are returned as they are.
                if (RetVal == 1) // sensor object
                    return Sensor.ParseAsciiMessage(strInMessage);

                // BOOT restarts the frame into its boot loader (frmBooter), which answers only its
                // own commands until a program is loaded.
                if (InBootLoader || strInMessage == "BOOT")
                    return Encoding.UTF8.GetBytes(BootLoaderReply(strInMessage) + "\r");

                // parse the command, enumerate to apply a switch case. The dictionary 
                // CommandList contains string and enumeration pair
                ParsedInput parsedInput = ParseOperator(strInMessage, CommandList);

                // ParseOperator looks the name up in CommandList, which holds each Command value
                // as an int, and the switch casts it back. A value with no case reaches default
                // and answers ?1.
                switch ((Command)parsedInput.Command)
                {
                    #region AILIM - Analogue Current Full Scale Limit In uA
                    case Command.AILIM:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                // Invariant culture keeps the decimal point a dot whatever the
                                // host locale, matching how GetFloat reads replies back.
                                strResponse = _AILIM.ToString(CultureInfo.InvariantCulture);
                                break;

                            case RequestType.Set:

                                psFloat vAL = GetFloat(parsedInput.Operand);
                                if (vAL.Valid)
                                {
                                    _AILIM = vAL.fltVal;
                                    strResponse = ValidScanResponse();
                                }
                                break;

                            case RequestType.Limits:
                                // Fixed limit text; Set does not check values against it.
                                strResponse = "1140";
                                break;
                        }
                        break;
                    #endregion AILIM - Analogue Current Full Scale Limit In uA

                    #region ALEHI - Product Level Hi Alert
                    // The per-channel alert, alarm, range and target commands share one shape. Get
                    // takes a recipe index and a channel index, and Set adds the float to store.
                    // Limits returns a fixed range.
                    case Command.ALEHI:

                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                {
                                    psIntInt vAL = IntInt(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        // A recipe or channel index outside the frame's arrays
                                        // throws here, and the outer catch answers ?1.
                                        strResponse = Frame.Recipe[vAL.intVal1].Channel[vAL.intVal2].Alert.Hi.ToString(CultureInfo.InvariantCulture);
                                    }
                                    break;
                                }
                            case RequestType.Limits:
                                strResponse = "-1000 1000";
                                break;

                            case RequestType.Set:
                                {
                                    psIntIntFloat vAL = IntIntFloat(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        Frame.Recipe[vAL.intVal1].Channel[vAL.intVal2].Alert.Hi = vAL.fltVal;
                                        strResponse = ValidScanResponse();
                                    }
                                }
                                break;
                        }
                        break;
                    #endregion

                    #region ALELO - Product Level Lo Alert
                    case Command.ALELO:

                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                {
                                    psIntInt vAL = IntInt(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        strResponse = Frame.Recipe[vAL.intVal1].Channel[vAL.intVal2].Alert.Lo.ToString(CultureInfo.InvariantCulture);
                                    }
                                    break;
                                }
                            case RequestType.Limits:
                                strResponse = "-1000 1000";
                                break;

                            case RequestType.Set:
                                {
                                    psIntIntFloat vAL = IntIntFloat(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        Frame.Recipe[vAL.intVal1].Channel[vAL.intVal2].Alert.Lo = vAL.fltVal;
                                        strResponse = ValidScanResponse();
                                    }
                                    break;
                                }
                        }
                        break;
                    #endregion

                    #region ALIM - Analogue Alert Limit In uA
                    case Command.ALIM:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                // ToString without a culture is enough here because the value is
                                // an integer byte.
                                strResponse = this._ALIM.ToString();
                                break;

                            case RequestType.Set:

                                psInt vAL = GetInt(parsedInput.Operand);

                                if (vAL.Valid)
                                {
                                    // The cast to byte keeps only the low eight bits, so 300 is
                                    // stored as 44.
                                    _ALIM = (byte)vAL.intVal;
                                    strResponse = ValidScanResponse();
                                }
                                break;
                        }
                        break;
                    #endregion ALIM - Analogue Alert Limit In uA

                    #region ALRHI - Product Hi Alarm
                    case Command.ALRHI:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                {
                                    psIntInt vAL = IntInt(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        strResponse = Frame.Recipe[vAL.intVal1]
                                            .Channel[vAL.intVal2]
                                            .Alarm.Hi.ToString(CultureInfo.InvariantCulture);
                                    }
                                    break;
                                }
                            case RequestType.Limits:
                                strResponse = "-1000 1000";
                                break;

                            case RequestType.Set:
                                {
                                    psIntIntFloat vAL = IntIntFloat(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        Frame.Recipe[vAL.intVal1]
                                            .Channel[vAL.intVal2]
                                            .Alarm.Hi = vAL.fltVal;
                                        strResponse = ValidScanResponse();
                                    }
                                }
                                break;
                        }
                        break;
                    #endregion ALRHI

                    #region ALRLO - Product Lo Alarm
                    case Command.ALRLO:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                {
                                    psIntInt vAL = IntInt(parsedInput.Operand);
                                    if (vAL.Valid)
                                        strResponse = Frame.Recipe[vAL.intVal1].Channel[vAL.intVal2].Alarm.Lo.ToString(CultureInfo.InvariantCulture);
                                    break;
                                }

                            case RequestType.Set:
                                {
                                    psIntIntFloat vAL = IntIntFloat(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        Frame.Recipe[vAL.intVal1].Channel[vAL.intVal2].Alarm.Lo = vAL.fltVal;
                                        strResponse = ValidScanResponse();
                                    }
                                    break;
                                }

                            case RequestType.Limits:
                                strResponse = "-1000 1000";
                                break;
                        }
                        break;
                    #endregion ALRLO - Product Lo Alarm

                    #region AMLIM - Analogue Minimum Limit
                    case Command.AMLIM:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                strResponse = this._AMLIM.ToString(CultureInfo.InvariantCulture);
                                break;

                            case RequestType.Set:

                                psFloat vAL = GetFloat(parsedInput.Operand);
                                if (vAL.Valid)
                                {
                                    _AMLIM = vAL.fltVal;
                                    strResponse = ValidScanResponse();
                                }
                                break;

                            case RequestType.Limits:
                                strResponse = "25";
                                break;
                        }
                        break;
                    #endregion

                    #region ANALOC - Analogue Source
                    case Command.ANALOC:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                {
                                    // Yields an integer
                                    psInt vAL = GetInt(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        // Get takes one analog index. Set takes an index and the
                                        // source, whose sbyte cast turns 200 into -56.
                                        strResponse = Frame.Analogs[vAL.intVal].Source.ToString();
                                    }
                                    break;
                                }
                            case RequestType.Set:
                                {
                                    psIntInt vAL = IntInt(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        Frame.Analogs[vAL.intVal1].Source = (sbyte)vAL.intVal2;
                                        strResponse = ValidScanResponse();
                                    }
                                }
                                break;
                        }
                        break;
                    #endregion

                    #region ANDET - Analogue Detected Constituents
                    case Command.ANDET:
                        if (parsedInput.RequestType == RequestType.Get)
                        {
                            // Two hex digits, so an enabled mask of 5 reads as 05.
                            strResponse = Frame.AnalogsEnabled.ToString("X2");
                        }
                        break;
                    #endregion

                    #region ANHI - Analogue Output At Max. Signal
                    case Command.ANHI:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                {
                                    psInt vAL = GetInt(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        strResponse = Frame.Analogs[vAL.intVal].Hi.ToString(CultureInfo.InvariantCulture);
                                    }
                                    break;
                                }
                            case RequestType.Set:
                                {
                                    psIntInt vAL = IntInt(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        // Same sbyte narrowing as ANALOC; ANHI and ANLO share the
                                        // limit string _ANLIM.
                                        Frame.Analogs[vAL.intVal1].Hi = (sbyte)vAL.intVal2;
                                        strResponse = ValidScanResponse();
                                    }
                                }
                                break;

                            case RequestType.Limits:
                                strResponse = _ANLIM;
                                break;
                        }
                        break;
                    #endregion

                    #region ANLO - Analogue Output At Min. Signal
                    case Command.ANLO:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                {
                                    psInt vAL = GetInt(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        strResponse = Frame.Analogs[vAL.intVal].Lo.ToString(CultureInfo.InvariantCulture);
                                    }
                                    break;
                                }
                            case RequestType.Set:
                                {
                                    psIntInt vAL = IntInt(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        Frame.Analogs[vAL.intVal1].Lo = (sbyte)vAL.intVal2;
                                        strResponse = ValidScanResponse();
                                    }
                                }
                                break;
                            case RequestType.Limits:
                                strResponse = _ANLIM;
                                break;
                        }
                        break;
                    #endregion

                    #region ANMODE - Analogue Output Mode
                    case Command.ANMODE:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                // X12 pads the byte to twelve hex digits, so 15 reads as
                                // 00000000000F.
                                strResponse = _DemoScanAnMode.ToString("X12");
                                break;

                            case RequestType.Set:

                                psInt vAL = GetInt(parsedInput.Operand);
                                if (vAL.Valid)
                                {
                                    // Narrowed to a byte like ALIM, so values above 255 keep only
                                    // their low bits.
                                    _DemoScanAnMode = (byte)vAL.intVal;
                                    strResponse = ValidScanResponse();
                                }
                                break;
                        }
                        break;
                    #endregion

                    #region ANREL - STRING ???
                    case Command.ANREL:
                        if (parsedInput.RequestType == RequestType.Set)
                        {
                            // Accepts any valid integer and acknowledges it. Nothing is stored.
                            psInt vAL = GetInt(parsedInput.Operand);
                            if (vAL.Valid)
                                strResponse = ValidScanResponse();
                        }
                        break;
                    #endregion ANREL

                    #region ARES - Analogue Resolution
                    case Command.ARES:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                strResponse = this._ARES.ToString();
                                break;

                            case RequestType.Set:

                                psInt vAL = GetInt(parsedInput.Operand);

                                if (vAL.Valid)
                                {
                                    _ARES = (byte)vAL.intVal;
                                    strResponse = ValidScanResponse();
                                }
                                break;
                        }
                        break;
                    #endregion ARES - Analogue Resolution

                    #region BTYPE - STRING ???
                    case Command.BTYPE:
                        if (parsedInput.RequestType == RequestType.Get)
                        {
                            strResponse = Frame.BoardTypeStr;
                        }
                        break;
                    #endregion BTYPE

                    #region CAL - STRING ???
                    case Command.CAL:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                // Current recipe index. SPD, SetDemoFixedLimits, SetDemoFrameSpeed
                                // and GetDemoProfileData all read it.
                                strResponse = Frame.RecipeIndex.ToString();
                                break;

                            case RequestType.Set:

                                psInt vAL = GetInt(parsedInput.Operand);
                                // Assigns the parsed integer as the current recipe and
                                // acknowledges, which bumps the checksum.
                                Frame.RecipeIndex = vAL.intVal;
                                strResponse = ValidScanResponse();
                                break;
                        }
                        break;
                    #endregion CAL

                    #region CALCNT - STRING ???
                    case Command.CALCNT:
                        if (parsedInput.RequestType == RequestType.Get)
                        {
                            strResponse = _DemoRecipeCount.ToString();
                        }
                        break;
                    #endregion CALCNT

                    #region CALDEL - STRING ???
                    case Command.CALDEL:
                        // Needs more than one recipe. Deleting index 3 of 7 copies slots 4 to 7
                        // down into 3 to 6 and leaves the count at 6. An index at or above the
                        // count shifts nothing but still lowers the count.
                        if ((parsedInput.RequestType == RequestType.Set) && (_DemoRecipeCount > 1))
                        {
                            psInt vAL = GetInt(parsedInput.Operand);

                            if (vAL.Valid)
                            {
                                if (vAL.intVal < _DemoRecipeCount)
                                {
                                    for (int i = vAL.intVal; i < _DemoRecipeCount; i++)
                                    {
                                        Frame.Recipe[i] = Frame.Recipe[i + 1];
                                    }
                                }
                                _DemoRecipeCount--;

                                strResponse = ValidScanResponse();
                            }
                        }
                        break;
                    #endregion CALDEL

                    #region CALINX - STRING ???
                    case Command.CALINX:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                {
                                    psInt vAL = GetInt(parsedInput.Operand);

                                    if (vAL.Valid)
                                    {
                                        // Get takes a recipe index; Set takes a recipe index and
                                        // the new value.
                                        strResponse = Frame.Recipe[vAL.intVal].CalInx.ToString();
                                    }
                                }
                                break;
                            case RequestType.Set:
                                {
                                    psIntInt vAL = IntInt(parsedInput.Operand);

                                    if (vAL.Valid)
                                    {
                                        Frame.Recipe[vAL.intVal1].CalInx = vAL.intVal2;
                                        strResponse = ValidScanResponse();
                                    }
                                }
                                break;
                        }
                        break;
                    #endregion CALINX

                    #region CELOV - Cell Overrun Limit
                    case Command.CELOV:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                {
                                    psInt vAL = GetInt(parsedInput.Operand);

                                    if (vAL.Valid)
                                    {
                                        // Get takes an overrun index. Set takes that index plus a
                                        // float, and Limits formats the frame's limit value to one
                                        // decimal place.
                                        strResponse = Frame.OverRun[vAL.intVal].ToString(CultureInfo.InvariantCulture);
                                    }
                                }
                                break;
                            case RequestType.Limits:
                                strResponse = Frame.OverRunLimits.ToString("F1", CultureInfo.InvariantCulture);
                                break;

                            case RequestType.Set:
                                {
                                    psIntFloat vAL = IntFloat(parsedInput.Operand);

                                    if (vAL.Valid)
                                    {
                                        Frame.OverRun[vAL.intVal] = vAL.fltVal;
                                        strResponse = ValidScanResponse();
                                    }
                                }
                                break;
                        }
                        break;
                    #endregion CELOV - Cell Overrun Limit

                    #region CIR - Encoder Circumference
                    case Command.CIR:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                strResponse = Frame.WebEncoder.Circumference.ToString(CultureInfo.InvariantCulture);
                                break;

                            case RequestType.Set:

                                psFloat vAL = GetFloat(parsedInput.Operand);

                                if (vAL.Valid)
                                {
                                    // Writes only a valid float, but the reply below is 0 either
                                    // way, and that reply bumps the checksum.
                                    Frame.WebEncoder.Circumference =  vAL.fltVal;
                                }
                                strResponse = ValidScanResponse();
                                break;
                        }
                        break;
                    #endregion Encoder Circumference

                    #region Compile time - hardware specific property
                    case Command.COMPILETIME:
                        if (parsedInput.RequestType == RequestType.Get)
                        {
                            strResponse = Frame.CompileTime;
                        }
                        break;
                    #endregion

                    #region DELMP - STRING ???
                    case Command.DELMP:
                        if (parsedInput.RequestType == RequestType.Set)
                        {
                            psIntInt vAL = IntInt(parsedInput.Operand);

                            if (vAL.Valid)
                            {
                                // Removes from recipe intVal1's mandatory point list, passing
                                // intVal2 to MandPvalues.Remove.
                                Frame.Recipe[vAL.intVal1].MandPvalues.Remove(vAL.intVal2);
                                strResponse = ValidScanResponse();
                            }
                        }
                        break;
                    #endregion DELMP

                    #region DEMOWEBBREAK - Break the web (pause/resume demo scan)
                    case Command.DEMOWEBBREAK:
                        // Each call flips bit 0x80. Setting it stops the frame and saves the leg.
                        // Clearing it resumes the saved leg, but only when _ARES is 1; otherwise
                        // the frame stays idle until START.
                        _ScannerStatusWord ^= 0x80;
                        if ((_ScannerStatusWord & 0x80) == 0x80)
                            StopFrame();
                        else
                            if (_ARES == 1)
                            StartFrame(true);
                        // No acknowledgement required
                        strResponse = ValidScanResponse(ResponseType.IgnoreCheckSum);
                        // IgnoreCheckSum: the reply is 0 but the SD counter stays unchanged.
                        break;
                    #endregion

                    #region DEMOSPLICE - toggle splice status bit (optional, aids debugging)
                    case Command.DEMOSPLICE:
                        // Only flips bit 0x2000 of the status word that SD reports; the frame does
                        // not move.
                        _ScannerStatusWord ^= 0x2000;
                        strResponse = ValidScanResponse(ResponseType.IgnoreCheckSum);
                        break;
                    #endregion

                    #region Demo dev mode properties for inspection and edit
                    #region ELIM - Paper Length
                    case Command.ELIM:
                        {
                            // ELIM, IEDGE, MEDGE and WIDTH answer from the display data for any
                            // request type, so a Set acts as a query.
                            strResponse = Frame.DisplayData.RawFrameLengthValue.ToString(CultureInfo.InvariantCulture);
                            break;
                        }
                    #endregion ELIM - Paper Length

                    #region ESPD - Demo - Measurement Speed in mm/sec
                    case Command.ESPD:
                        if (parsedInput.RequestType == RequestType.Get)
                        {
                            // Computed by SetDemoFrameSpeed. F2 prints 0.14166 as 0.14; before the
                            // first start the value is 0.
                            strResponse = _DemoESPD.ToString("F2", CultureInfo.InvariantCulture);
                        }
                        break;
                    #endregion ESPD - Measurement Speed in mm/sec

                    #region FMASK - Fault Status Bit Mask
                    case Command.FMASK:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                // Four hex digits: a mask of 0x1F reads as 001F, and Set parses
                                // hex back through GetHex.
                                strResponse = Frame.FaultMask.ToString("X4");
                                break;

                            case RequestType.Set:
                                psHex vAL = GetHex(parsedInput.Operand);

                                if (vAL.Valid)
                                {
                                    Frame.FaultMask = (ushort)vAL.intVal;
                                    strResponse = ValidScanResponse();
                                }
                                break;
                        }
                        break;
                    #endregion FMASK: Fault Status Bit Mask

                    #region I - Analogue Current Output in uA
                    case Command.I:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                {
                                    psInt vAL = GetInt(parsedInput.Operand);

                                    if (vAL.Valid)
                                    {
                                        strResponse = Frame.Analogs[vAL.intVal].OutputCurrent.ToString(CultureInfo.InvariantCulture);
                                    }
                                    break;
                                }

                            case RequestType.Set:
                                {
                                    // Set takes an analog index and a float current; Get takes
                                    // just the index.
                                    psIntFloat vAL = IntFloat(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        Frame.Analogs[vAL.intVal].OutputCurrent = vAL.fltVal;
                                        strResponse = ValidScanResponse();
                                    }
                                }
                                break;
                        }
                        break;
                    #endregion I - Analogue Current Output in uA
                    
                    #region ID - STRING ???
                    case Command.ID:
                        if (parsedInput.RequestType == RequestType.Get)
                        {
                            // Constant reply. The binary profile packages use _DemoID, which
                            // StartEngine also sets to 1.
                            strResponse = "1";
                        }
                        break;
                    #endregion ID -- STRING ???
                    
                    #region IEDGE - Idler Edge
                    case Command.IEDGE:
                        strResponse = Frame.DisplayData.RawIdlerEdgeValue.ToString(CultureInfo.InvariantCulture);
                        break;
                    #endregion IEDGE - Idler Edge

                    #region INSMP - STRING ???
                    case Command.INSMP:
                        if (parsedInput.RequestType == RequestType.Set)
                        {
                            psIntIntFloat vAL = IntIntFloat(parsedInput.Operand);

                            if (vAL.Valid)
                            {
                                // Inserts the float at position intVal2 of recipe intVal1's list.
                                // An operand that fails to parse returns the parser's Error text.
                                Frame.Recipe[vAL.intVal1].MandPvalues.Insert(vAL.intVal2, vAL.fltVal);
                                strResponse = ValidScanResponse();
                            }
                            else
                            {
                                strResponse = vAL.Error;
                            }
                        }
                        break;
                    #endregion INSMP

                    #region INV - Invert Web Direction
                    case Command.INV:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                strResponse = Frame.Inverted ? "1" : "0";
                                break;

                            case RequestType.Set:
                                psInt vAL = GetInt(parsedInput.Operand);
                                if (vAL.Valid)
                                {
                                    // Only 1 sets inversion; any other valid integer clears it.
                                    Frame.Inverted = (vAL.intVal == 1);
                                    strResponse = ValidScanResponse();
                                }
                                else
                                {
                                    strResponse = vAL.Error;
                                }
                                break;
                        }
                        break;
                    #endregion INV: Invert Web Direction

                    #region IPOS - Idler Position Limit
                    case Command.IPOS:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                {
                                    psInt vAL = GetInt(parsedInput.Operand);

                                    if (vAL.Valid)
                                    {
                                        strResponse = Frame.Recipe[vAL.intVal].IdlerLimit.ToString(CultureInfo.InvariantCulture);

                                    }
                                }
                                break;
                            case RequestType.Limits:
                                strResponse = Frame.IdlerLimits.ToString("F0", CultureInfo.InvariantCulture);
                                break;

                            case RequestType.Set:
                                {
                                    psIntFloat vAL = IntFloat(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        // SetDemoFixedLimits applies the limits of the current
                                        // RecipeIndex, not necessarily the recipe just written. A
                                        // change to another recipe reaches the display edges only
                                        // once that recipe is current and the limits are applied
                                        // again.
                                        Frame.Recipe[vAL.intVal].IdlerLimit = vAL.fltVal;  // directly assign the idler edge
                                        SetDemoFixedLimits();
                                        strResponse = ValidScanResponse();
                                    }
                                    else
                                        strResponse = vAL.Error;
                                }
                                break;
                        }
                        break;
                    #endregion IPOS - Idler Position Limit

                    #region LEFT - STRING ???
                    case Command.LEFT:
                        {
                            // LEFT jogs only for a General or Limits request, and replies 0 even
                            // when DemoJogLeft refuses because the frame is scanning or parking.
                            if ((parsedInput.RequestType == RequestType.General) ||
                                (parsedInput.RequestType == RequestType.Limits))
                            {
                                DemoJogLeft();
                                strResponse = "0";
                            }
                            break;
                        }
                    #endregion LEFT


                    #region LEN - Encoder Web Length
                    case Command.LEN:
                        if (parsedInput.RequestType == RequestType.Get)
                        {
                            strResponse = Frame.WebEncoder.WebLength.ToString(CultureInfo.InvariantCulture);
                        }
                        break;
                    #endregion

                    #region LENRST - Reset Web Length
                    case Command.LENRST:
                        if (parsedInput.RequestType == RequestType.Set)
                        {
                            // Zeroes the length that TestEndOfDemoScanState grows by _LEN_INC per
                            // leg; ResetFrame also zeroes it.
                            Frame.WebEncoder.WebLength = 0.0f;

                            strResponse = ValidScanResponse();
                        }
                        break;
                    #endregion

                    #region MAVG - Motor Zone Average
                    case Command.MAVG:
                        {
                            // Average of channel 0 from the last completed profile; TAVG reads
                            // channel 1 in the same way.
                            float fltAvg = GetZoneAverage(0);
                            strResponse = fltAvg.ToString("F3", CultureInfo.InvariantCulture);
                        }
                        break;
                    #endregion MAVG

                    #region MP - Manual Position Mode Query/Assignment
                    case Command.MP:

                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                {
                                    psInt vAL = GetInt(parsedInput.Operand);

                                    if (vAL.Valid)
                                    {
                                        // Replies 1 or 0; Set enables manual point mode only for
                                        // the value 1.
                                        strResponse = (Frame.Recipe[vAL.intVal].MPmode ? 1 : 0).ToString();
                                    }
                                    else
                                    {
                                        strResponse = vAL.Error;
                                    }
                                    break;
                                }
                            case RequestType.Set:
                                {
                                    psIntInt vAL = IntInt(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        Frame.Recipe[vAL.intVal1].MPmode = (vAL.intVal2 == 1);
                                        strResponse = ValidScanResponse();
                                    }
                                    else
                                        strResponse = vAL.Error;
                                    break;
                                }
                        }
                        break;
                    #endregion

                    #region MPCNT - STRING ???
                    case Command.MPCNT:
                        if (parsedInput.RequestType == RequestType.Get)
                        {
                            psInt vAL = GetInt(parsedInput.Operand);
                            if (vAL.Valid)
                            {
                                // Number of mandatory points in the recipe; initManP gives recipes
                                // 1 and 2 five each.
                                int cnt = Frame.Recipe[vAL.intVal].MandPvalues.Count();
                                strResponse = cnt.ToString();
                            }
                            else
                            {
                                strResponse = vAL.Error;
                            }
                        }
                        break;
                    #endregion MPCNT

                    #region MPDLY - Manual Position Delay/Request/Limit
                    case Command.MPDLY:

                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                {
                                    psInt vAL = GetInt(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        strResponse = Frame.Recipe[vAL.intVal].MPDelay.ToString(CultureInfo.InvariantCulture);
                                    }
                                }
                                break;
                            case RequestType.Set:
                                {
                                    psIntFloat vAL = IntFloat(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        Frame.Recipe[vAL.intVal].MPDelay = vAL.fltVal;
                                        strResponse = ValidScanResponse();
                                    }
                                    else
                                        strResponse = vAL.Error;
                                }
                                break;
                            case RequestType.Limits:
                                // The value 0.5 10 set in StartEngine; Set does not check against
                                // it.
                                strResponse = _MPDELAYLIM;
                                break;
                        }
                        break;
                    #endregion

                    #region MPEN - Manual Position Enable
                    case Command.MPEN:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                strResponse = this._MPEN.ToString();
                                break;

                            case RequestType.Set:
                                {
                                    psInt vAL = GetInt(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        _MPEN = (byte)vAL.intVal;
                                        // Persisted under MPEN and saved at once, so initManP
                                        // reads it back, with default 0, at the next start.
                                        LocalSettings.Units.SetValue(this.UnitID,
                                                                     "MPEN",
                                                                     this._MPEN);

                                        LocalSettings.Units.Save();

                                        strResponse = ValidScanResponse();
                                    }
                                    else
                                        strResponse = vAL.Error;
                                    break;
                                }
                        }
                        break;
                    #endregion

                    #region MPOS - Motor Position Limit
                    case Command.MPOS:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                {
                                    psInt vAL = GetInt(parsedInput.Operand);

                                    if (vAL.Valid)
                                    {
                                        strResponse = Frame.Recipe[vAL.intVal].MotorLimit.ToString(CultureInfo.InvariantCulture);
                                    }
                                }
                                break;
                            case RequestType.Limits:
                                strResponse = Frame.MotorLimits.ToString("F0", CultureInfo.InvariantCulture);
                                break;

                            case RequestType.Set:
                                {
                                    psIntFloat vAL = IntFloat(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        Frame.Recipe[vAL.intVal].MotorLimit = vAL.fltVal;  // directly assign the motor edge
                                        SetDemoFixedLimits();
                                        strResponse = ValidScanResponse();
                                    }
                                    else
                                        strResponse = vAL.Error;
                                }
                                break;
                        }
                        break;
                    #endregion MOTOR

                    #region MPVAL - Data Of Mandatory P Point
                    case Command.MPVAL:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                {
                                    psIntInt vAL = IntInt(parsedInput.Operand);

                                    if (vAL.Valid)
                                    {
                                        // Get takes a recipe and a point position; Set edits the
                                        // value at that position through MandPvalues.Edit.
                                        strResponse = Frame.Recipe[vAL.intVal1].MandPvalues.SpecificPosition(vAL.intVal2).ToString(CultureInfo.InvariantCulture);
                                    }
                                }
                                break;
                            case RequestType.Set:
                                {
                                    psIntIntFloat vAL = IntIntFloat(parsedInput.Operand);

                                    if (vAL.Valid)
                                    {
                                        Frame.Recipe[vAL.intVal1].MandPvalues.Edit(vAL.intVal2, vAL.fltVal);
                                        strResponse = ValidScanResponse();
                                    }
                                    else
                                    {
                                        strResponse = vAL.Error;
                                    }
                                }
                                break;
                        }
                        break;
                    #endregion

                    #region MXCAL - STRING ???
                    case Command.MXCAL:
                        if (parsedInput.RequestType == RequestType.Get)
                        {
                            // Constant reply; recipe counts are tracked separately in
                            // _DemoRecipeCount.
                            strResponse = "100";
                        }
                        break;
                    #endregion MXCAL -- STRING ???

                    #region MEDGE - Motor Edge
                    case Command.MEDGE:
                        strResponse = Frame.DisplayData.RawMotorEdgeValue.ToString(CultureInfo.InvariantCulture);
                    break;
                    #endregion MEDGE - Motor Edge

                    #region NAME - Unit Name/Constituent
                    case Command.NAME:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                // Read from the shared demo unit table, which UNAME may overwrite
                                // when the object number is 1.
                                strResponse = DemoDEFS.DemoUnit[this.UnitID].UnitName;

                                break;
                        }
                        break;
                    #endregion NAME - Unit Name

                    #region NEWCAL - STRING ???
                    case Command.NEWCAL:
                        if (parsedInput.RequestType == RequestType.General)
                        {
                            // Only the count grows; no recipe values are set, so a new slot keeps
                            // whatever the frame already holds there.
                            _DemoRecipeCount++; // no testing for max, model always perfect!
                            strResponse = ValidScanResponse();
                        }
                        break;
                    #endregion NEWCAL

                    #region NEWMP - STRING ???
                    case Command.NEWMP:
                        if (parsedInput.RequestType == RequestType.Set)
                        {
                            psIntFloat vAL = IntFloat(parsedInput.Operand);

                            if (vAL.Valid)
                            {
                                Frame.Recipe[vAL.intVal].MandPvalues.Add(vAL.fltVal, false);
                                strResponse = ValidScanResponse();
                            }
                            else
                            {
                                strResponse = vAL.Error;
                            }
                        }
                        break;
                    #endregion NEWMP

                    #region OBJ
                    case Command.OBJ:
                        // The unit's object number; ParseBinaryMessage uses the same value when a
                        // message carries none.
                        strResponse = DemoDEFS.DemoUnit[this.UnitID].ObjectNo.ToString();
                        break;
                    #endregion OBJ

                    #region PARK - STRING ???
                    case Command.PARK:
                        // Starts the timer if it is idle, then forces PARKING, so the head moves
                        // down to _PPOS from wherever it is.
                        ParkFrame();
                        // No acknowledgement required
                        strResponse = ValidScanResponse(ResponseType.IgnoreCheckSum);
                        break;
                    #endregion PARK

                    #region PLCNT - Product Lost Count Limit
                    case Command.PLCNT:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                strResponse = Frame.ProductLostCount.ToString();
                                break;

                            case RequestType.Set:
                                psInt vAL = GetInt(parsedInput.Operand);

                                if (vAL.Valid)
                                {
                                    // Get and Set use the frame's lost count; Limits formats the
                                    // frame's limit value to three decimals.
                                    Frame.ProductLostCount = vAL.intVal;
                                    strResponse = ValidScanResponse();
                                }
                                break;
                            case RequestType.Limits:
                                strResponse = Frame.ProductLostCountLimits.ToString("F3", CultureInfo.InvariantCulture);
                                break;
                        }
                        break;

                    #endregion PLCNT - Product Lost Count Limit

                    #region PLTHR - Product Lost Threshold Limit
                    case Command.PLTHR:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                strResponse = Frame.ProductLostThreshold.ToString(CultureInfo.InvariantCulture);
                                break;

                            case RequestType.Set:
                                {
                                    psFloat vAL = GetFloat(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        // Product-lost threshold, stored as given; Limits comes
                                        // from the frame, not from this value.
                                        Frame.ProductLostThreshold = vAL.fltVal;
                                        strResponse = ValidScanResponse();
                                    }
                                    break;
                                }
                            case RequestType.Limits:
                                strResponse = Frame.ProductLostThresholdLimits.ToString("F3", CultureInfo.InvariantCulture);
                                break;
                        }
                        break;
                    #endregion PLTHR - Product Lost Threshold Limit

                    #region PPOS - Park Position
                    case Command.PPOS:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                strResponse = this._PPOS.ToString();
                                break;
                            case RequestType.Limits:
                                strResponse = Frame.ParkPosLimits.ToString("F0", CultureInfo.InvariantCulture);
                                break;
                            case RequestType.Set:
                                psInt vAL = GetInt(parsedInput.Operand);
                                if (vAL.Valid)
                                {
                                    // Integer park target read by the PARKING state on its next
                                    // tick, even while parking is under way.
                                    _PPOS = vAL.intVal;
                                    strResponse = ValidScanResponse();
                                }
                                else
                                    strResponse = vAL.Error;
                                break;
                        }
                        break;
                    #endregion PPOS - Park Position

                    #region PPR - Pulses Per Roller Revolution
                    case Command.PPR:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                strResponse = Frame.WebEncoder.PulsesPerRev.ToString();
                                break;

                            case RequestType.Set:

                                psInt vAL = GetInt(parsedInput.Operand);
                                if (vAL.Valid)
                                {
                                    // Like CIR, the reply is 0 and bumps the checksum even when
                                    // the integer did not parse.
                                    Frame.WebEncoder.PulsesPerRev = vAL.intVal;
                                }
                                strResponse = ValidScanResponse();
                                break;
                        }
                        break;
                    #endregion PPR

                    #region PROD - Recipe Name/Constituent
                    case Command.PROD:

                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                {
                                    psInt vAL = GetInt(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        // Get takes a recipe index. Set takes the index followed
                                        // by the name text, and Limits is the fixed length 40.
                                        strResponse = Frame.Recipe[vAL.intVal].Name;
                                    }
                                    else
                                    {
                                        strResponse = vAL.Error;
                                    }
                                }
                                break;
                            case RequestType.Set:
                                psIntString vAL1 = IntString(parsedInput.Operand);

                                // An operand that does not parse leaves the name unchanged and
                                // the reply stays "?1".
                                if (vAL1.Valid)
                                {
                                    Frame.Recipe[vAL1.intVal].Name = vAL1.strVal;
                                    strResponse = ValidScanResponse();
                                }
                                break;

                            case RequestType.Limits:
                                strResponse = "40";
                                break;
                        }
                        break;
                    #endregion PROD

                    #region RIGHT - STRING ???
                    case Command.RIGHT:
                        {
                            switch (parsedInput.RequestType)
                            {
                                case RequestType.General:
                                case RequestType.Limits:
                                    // Same request-type rule as LEFT; DemoJogRight clamps the head
                                    // at the frame length.
                                    DemoJogRight();
                                    strResponse = "0";
                                    break;
                            }
                        }
                        break;
                    #endregion RIGHT


                    #region RNGHI - Product Range Hi
                    case Command.RNGHI: // Can be both query or assignment
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                {
                                    psIntInt vAL = IntInt(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        strResponse = Frame.Recipe[vAL.intVal1]
                                            .Channel[vAL.intVal2]
                                            .Range.Hi.ToString(CultureInfo.InvariantCulture);
                                    }
                                    else
                                        strResponse = vAL.Error;
                                }
                                break;

                            case RequestType.Set:
                                {
                                    psIntIntFloat vAL = IntIntFloat(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        Frame.Recipe[vAL.intVal1]
                                            .Channel[vAL.intVal2]
                                            .Range.Hi = vAL.fltVal;

                                        strResponse = ValidScanResponse();
                                    }
                                }
                                break;
                            case RequestType.Limits:
                                strResponse = "-1000 1000";
                                break;
                        }
                        break;
                    #endregion

                    #region RNGLO - Product Range Lo
                    case Command.RNGLO: // Can be both query or assignment
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                {
                                    psIntInt vAL = IntInt(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        strResponse = Frame.Recipe[vAL.intVal1]
                                            .Channel[vAL.intVal2]
                                            .Range.Lo.ToString(CultureInfo.InvariantCulture);
                                    }
                                    else
                                        strResponse = vAL.Error;
                                }
                                break;
                            case RequestType.Limits:
                                strResponse = "-1000 1000";
                                break;
                            case RequestType.Set:
                                {
                                    psIntIntFloat vAL = IntIntFloat(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        Frame.Recipe[vAL.intVal1]
                                            .Channel[vAL.intVal2]
                                            .Range.Lo = vAL.fltVal;

                                        strResponse = ValidScanResponse();
                                    }
                                    else
                                        strResponse = vAL.Error;
                                }
                                break;
                        }
                        break;
                    #endregion

                    #region SAC2E - Channel2 Byte
                    case Command.SAC2E:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                strResponse = _SAC2E.ToString();
                                break;

                            case RequestType.Set:
                                psInt vAL = GetInt(parsedInput.Operand);

                                if (vAL.Valid)
                                {
                                    // Stored as a byte and reported back by Get; nothing else here
                                    // reads it.
                                    _SAC2E = (byte)vAL.intVal;
                                    strResponse = ValidScanResponse();
                                }
                                else
                                    strResponse = vAL.Error;
                                break;
                        }
                        break;
                    #endregion SAC2E

                    #region SCNT - STRING ???
                    case Command.SCNT:
                        if (parsedInput.RequestType == RequestType.Get)
                        {
                            // Counts profiles completed by TestEndOfDemoScanState since the last
                            // ResetFrame.
                            strResponse = Frame.SampleCount.ToString();
                        }
                        break;
                    #endregion SCNT

                    #region SD - STRING ???
                    case Command.SD:
                        {
                            // Reads a locked copy, so the four readings, photocells and sensor
                            // status come from one poll. Fields are space-separated in a fixed
                            // order: readings, position, control state, scan state, edge flag,
                            // photocells, frame status and sensor status. Reading the edge flag
                            // clears it. The two checksums are joined without a space, so 22 and
                            // 0x0D give 160D.
                            SensorData image = CopySensorImage();
                            strResponse = image.Moisture[0].ToString("F3", CultureInfo.InvariantCulture) + " " +
                                image.Moisture[1].ToString("F3", CultureInfo.InvariantCulture) + " " +
                                image.Moisture[2].ToString("F3", CultureInfo.InvariantCulture) + " " +
                                image.Moisture[3].ToString("F3", CultureInfo.InvariantCulture) + " " +
                                this._Position.ToString() + " " +
                                ((byte)Frame.ControlState).ToString() + " " +
                                Frame.ScanState.ToString() + " " +
                                this._ScanFlag.ToString() + " " +
                                image.Photocells.ToString("X2") + " " +
                                this._ScannerStatusWord.ToString("X4") + " " +
                                image.Status.ToString("X4") + " " +
                                this._ScanCheckSum.ToString("X2") +
                                image.CheckSum.ToString("X2");
                        }
                        break;
                    #endregion SD

                    #region SER - Serial Number					
                    case Command.SER:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                strResponse = DemoDEFS.DemoUnit[this.UnitID].SerialNumber;
                                break;

                            case RequestType.Limits:
                                strResponse = this._SerNumLimit.ToString();
                                break;
                                
                            case RequestType.Set:
                                // The operand is stored as it is, without parsing.
                                DemoDEFS.DemoUnit[this.UnitID].SerialNumber =
                                    parsedInput.Operand;  // no need to parse, there will be no error
                                strResponse = ValidScanResponse();
                                break;
                        }
                        break;
                    #endregion

                    #region SM - Sensor Module Installed
                    case Command.SM:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                strResponse = this._SM.ToString();
                                break;

                            case RequestType.Set:
                                psInt vAL = GetInt(parsedInput.Operand);
                                // Sets the sensor module count from the parsed integer and
                                // acknowledges; Limits reports 1 4.
                                _SM = (byte)vAL.intVal;
                                strResponse = ValidScanResponse();
                                break;

                            case RequestType.Limits:
                                strResponse = "1 4";
                                break;
                        }
                        break;
                    #endregion SM

                    #region SMODE - Scan Mode
                    case Command.SMODE:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                {
                                    // Numeric mode value. Set casts any valid integer to
                                    // ClassDef.ScanMode, and ResetFrame reads it at the next
                                    // start.
                                    int i = (int)Frame.CurrentMode;
                                    strResponse = i.ToString();
                                    break;
                                }
                            case RequestType.Set:
                                psInt vAL = GetInt(parsedInput.Operand);
                                if (vAL.Valid)
                                {
                                    Frame.CurrentMode = (ClassDef.ScanMode)vAL.intVal;
                                    strResponse = ValidScanResponse();
                                }
                                else
                                {
                                    strResponse = vAL.Error;
                                }
                                break;
                        }
                        break;
                    #endregion SMODE

                    #region SPD - Scanner Speed
                    case Command.SPD:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                {
                                    psInt vAL = GetInt(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        // Reads the current recipe's speed; the operand only has
                                        // to parse as an integer and does not select the recipe.
                                        strResponse = Frame.Recipe[Frame.RecipeIndex].ScanSpeedSetting.ToString(CultureInfo.InvariantCulture);
                                    }
                                    break;
                                }
                            case RequestType.Limits:
                                strResponse = Frame.SpeedLimits.ToString("F0", CultureInfo.InvariantCulture);
                                break;

                            case RequestType.Set:
                                {
                                    psIntFloat vAL = IntFloat(parsedInput.Operand);

                                    if (vAL.Valid)
                                    {
                                        // remember the PC software expects us to remember each 'recipe' so use current recipe
                                        Frame.Recipe[vAL.intVal].ScanSpeedSetting = vAL.fltVal;
                                        // Recomputes the step and ESPD from the current recipe's
                                        // speed. A write to another recipe changes the live speed
                                        // only when that recipe is current.
                                        SetDemoFrameSpeed();
                                        strResponse = ValidScanResponse();
                                    }
                                    else
                                        strResponse = vAL.Error;
                                }
                                break;
                        }
                        break;
                    #endregion SPD

                    #region START - STRING ???
                    case Command.START:
                        // there is no query type for the start command
                        StartFrame();
                        // StartFrame does nothing while the timer runs, so a repeated START
                        // restarts nothing; the reply leaves the SD counter unchanged.
                        strResponse = ValidScanResponse(ResponseType.IgnoreCheckSum);
                        break;
                    #endregion START

                    #region STIM - Measurement Time
                    case Command.STIM:
                        if (parsedInput.RequestType == RequestType.Get)
                        {
                            // Seconds taken by the last completed leg, excluding the 500 ms edge
                            // pauses, since those run with the timer stopped.
                            strResponse = _DemoScanTimeStored.ToString(CultureInfo.InvariantCulture);
                        }
                        break;
                    #endregion STIM

                    #region STOP - Scanner Stop Command
                    case Command.STOP:
                        // Saves the leg for DEMOWEBBREAK and answers 0 without bumping the SD
                        // counter.
                        StopFrame();
                        strResponse = "0";
                        break;
                    #endregion STOP - Scanner Stop Command

                    #region TARG
                    case Command.TARG:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                {
                                    psIntInt vAL = IntInt(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        strResponse = Frame.Recipe[vAL.intVal1]
                                            .Channel[vAL.intVal2]
                                            .Target.ToString(CultureInfo.InvariantCulture);
                                    }
                                    else
                                        strResponse = vAL.Error;
                                }
                                break;
                            case RequestType.Limits:
                                strResponse = "-1000 1000";
                                break;

                            case RequestType.Set:
                                {
                                    psIntIntFloat vAL = IntIntFloat(parsedInput.Operand);

                                    if (vAL.Valid)
                                    {
                                        Frame.Recipe[vAL.intVal1]
                                            .Channel[vAL.intVal2]
                                            .Target = vAL.fltVal;

                                        strResponse = ValidScanResponse();
                                    }
                                    else
                                        strResponse = vAL.Error;
                                }
                                break;
                        }
                        break;
                    #endregion TARG

                    #region TAVG - STRING ???
                    case Command.TAVG:
                        {
                            // Average of channel 1 from the last profile, printed to three
                            // decimals.
                            float fltAvg = GetZoneAverage(1);
                            strResponse = fltAvg.ToString("F3", CultureInfo.InvariantCulture);
                        }
                        break;
                    #endregion TAVG

                    #region UNAME - STRING ???
                    case Command.UNAME:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                strResponse = Frame.Name;
                                break;

                            case RequestType.Limits:
                                strResponse = Frame.NameLimit.ToString();
                                break;

                            case RequestType.Set:
                                // The frame name always changes; for object 1 the shared unit name
                                // that NAME reports changes too.
                                Frame.Name = parsedInput.Operand;
                                if (DemoDEFS.DemoUnit[this.UnitID].ObjectNo == 1)
                                    DemoDEFS.DemoUnit[this.UnitID].UnitName = parsedInput.Operand;
                                strResponse = ValidScanResponse();
                                break;
                        }
                        break;
                    #endregion UNAME

                    #region VER
                    case Command.VER:
                        if (parsedInput.RequestType == RequestType.Get)
                        {
                            // Reads the frame's version string; the boot loader answers VER? with
                            // its own text.
                            strResponse = Frame.Version;
                        }
                        break;
                    #endregion VER

                    #region WIDTH - Paper Width
                    case Command.WIDTH:
                        {
                            strResponse = Frame.DisplayData.WebWidth.ToString(CultureInfo.InvariantCulture);
                            break;
                        }
                    #endregion WIDTH - Paper Width

                    #region VZCNT - Zone Count Limit
                    case Command.VZCNT:
                        switch (parsedInput.RequestType)
                        {
                            case RequestType.Get:
                                {
                                    psIntInt vAL = IntInt(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        strResponse = Frame.Recipe[vAL.intVal1]
                                            .Channel[vAL.intVal2]
                                            .Zones.ToString();
                                    }
                                    else
                                        strResponse = vAL.Error;
                                }
                                break;

                            case RequestType.Set:
                                {
                                    psIntIntInt vAL = IntIntInt(parsedInput.Operand);
                                    if (vAL.Valid)
                                    {
                                        // Narrowed to a byte. GetDemoProfileData passes this value
                                        // as the zone count for the profile.
                                        Frame.Recipe[vAL.intVal1]
                                            .Channel[vAL.intVal2]
                                            .Zones = (byte)vAL.intVal3;

                                        strResponse = ValidScanResponse();
                                    }
                                    else
                                        strResponse = vAL.Error;
                                }
                                break;

                            case RequestType.Limits:
                                // The value 3 100 set in StartEngine, returned as text.
                                strResponse = this._ZONESLIM;
                                break;
                        }
                        break;
                    #endregion VZCNT
                    #endregion Demo dev mode properties for inspection and edit
                    default:
                        // Also reached by Command values that have a dictionary entry but no case.
                        strResponse = "?1";
                        break;
                }

                // Prepare ASCII response in byte array
                byte[] ascii = Encoding.UTF8.GetBytes(strResponse + "\r");

                // send back response
                return ascii;
            }
            catch
            { return Encoding.UTF8.GetBytes("?1\r"); }
            #endregion Try to handle unexpected runtime error
        }

        /// <summary>
        /// Handles binary requests. A message that names object 1 goes to the sensor engine. One
        /// without an object number takes the unit's object number and is handled here, even when
        /// that number is 1.
        /// </summary>
        public override byte[] ParseBinaryMessage(byte[] bytMessage)
        {

            if (!BinaryObjectIncluded(bytMessage))
            {
                //any value of a byte is valid
                intObj = DemoDEFS.DemoUnit[this.UnitID].ObjectNo;
            }
            else if (intObj == 1)
            {
                return Sensor.ParseBinaryMessage(bytMessage);
            }

            // Object 16 serves profile halves: 0xC and 0xD give channel 0 zones 0 to 49 and 50 to
            // 99, while 0xE and 0xF do the same for channel 1.
            if (BinObj == 16)
            {
                switch (BinAttr)
                {
                    #region 0xC - Profile Byte 1
                    case 0xC:
                        ByteResponse = GetScanValues(0, 0);
                        break;
                    #endregion Profile Byte 1

                    #region 0xD - Profile Byte 2
                    case 0xD:
                        ByteResponse = GetScanValues(0, 1);
                        break;
                    #endregion Profile Byte 2

                    #region 0xE - Profile Byte 1
                    case 0xE:
                        ByteResponse = GetScanValues(1, 0);
                        break;
                    #endregion Profile Byte 1

                    #region 0xF - Profile Byte 2
                    case 0xF:
                        ByteResponse = GetScanValues(1, 1);

                        break;
                    #endregion Profile Byte 2
                }
            }
            // For any other object or attribute, returns whatever the base ByteResponse field
            // already holds.
            return ByteResponse;
        }

        /// <summary>
        /// Stops the scan before disposing its timer, then stops the poll before the sensor engine
        /// it reads, and clears Enabled last.
        /// </summary>
        public override void StopEngine()
        {
            StopFrame();
            ScanningFrame.Dispose();
            SensorPollTimer.Stop();
            SensorPollTimer.Dispose();
            Sensor.StopEngine();
            Enabled = false;
        }
        #endregion Parse Raw Response

        private void StartSensorPoll()
        {
            SensorPollTimer = new Timer();
            // Poll period in milliseconds; it is also added to SensorPollElapsed_ms on each tick.
            SensorPollTimer.Interval = 200;
            SensorPollTimer.Elapsed += new ElapsedEventHandler(SensorPollTimer_Elapsed);

            // Starting at 1000 makes the first read fetch the status too, so the first image
            // carries a real status word.
            SensorPollElapsed_ms = 1000;    // to trigger Switch position query
            GetSensorData();

            SensorPollTimer.Start();
        }

        /// <summary>
        /// Stops the timer before reading and restarts it after, so a slow read never overlaps the
        /// next tick and the 200 ms run from the end of each read.
        /// </summary>
        private void SensorPollTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            SensorPollTimer.Stop();

            SensorPollElapsed_ms += SensorPollTimer.Interval;
            GetSensorData();

            if (SensorPollTimer != null)
                SensorPollTimer.Start();
        }

        /// <summary>
        /// One poll: request readings, parse them, refresh the status when due, shape the readings
        /// by head position, pass them to the sensor engine and publish a new image.
        /// </summary>
        private void GetSensorData()
        {
            RawBinaryResponse RawSensorPollDataResponse = new RawBinaryResponse();
            RawSensorPollDataResponse.Data = Sensor.ParseBinaryMessage(SensorPollCommand);

            FourFloatsTwoWords SensorPollData = new FourFloatsTwoWords();
            SensorPollData.ParseStream(RawSensorPollDataResponse);

            // At 1000 ms and above the status is queried and the counter starts again from 0,
            // giving one status query per five polls.
            if (SensorPollElapsed_ms >= 1000)
            {
                SensorPollElapsed_ms = 0;
                this.SensorStatusDataRaw.Data = Sensor.ParseBinaryMessage(SensorStatusCommand);
                this.ConvertedSensorStatusData.ParseStream(this.SensorStatusDataRaw);
            }

            // Shaping happens before AddReadings, so the sensor engine stores the same
            // position-dependent values that SD and the profiles see.
            MofifyVlaluesBasedOnWebPosition(ref SensorPollData);
            Sensor.AddReadings(SensorPollData.Floatx4);

            // Only the reference swap needs the lock; the new snapshot is fully built before it
            // replaces the old one.
            lock (this.SensorDataLock)
            {
                this.SensorImage = new SensorData(SensorPollData, 
                    this.ConvertedSensorStatusData);
            }
        }

        /// <summary>
        /// Multiplies the four readings by the three factors from CurveShaper. Reading 0 takes the
        /// first, readings 1 and 2 share the second, and reading 3 takes the third.
        /// </summary>
        private void MofifyVlaluesBasedOnWebPosition(ref FourFloatsTwoWords SensorPollData)
        {
            float[] CurveMultiplier = CurveShaper();

            SensorPollData.Floatx4[0] = SensorPollData.Floatx4[0] * CurveMultiplier[0];
            SensorPollData.Floatx4[1] = SensorPollData.Floatx4[1] * CurveMultiplier[1];
            SensorPollData.Floatx4[2] = SensorPollData.Floatx4[2] * CurveMultiplier[1];
            SensorPollData.Floatx4[3] = SensorPollData.Floatx4[3] * CurveMultiplier[2];
        }

        /// <summary>
        /// Every accepting Set reply goes through here and returns 0. The default bumps the SD
        /// counter, so a client comparing SD replies can see that a setting was accepted.
        /// </summary>
        private string ValidScanResponse(ResponseType rt = ResponseType.ChangeCheckSum)
        {
            if (rt == ResponseType.ChangeCheckSum)
            {
                _ScanCheckSum++;
            }
            return "0";
        }
        /// <summary>
        /// IgnoreCheckSum is used by the motion commands START, PARK and the two demo toggles.
        /// </summary>
        private enum ResponseType
        {
            ChangeCheckSum = 0,
            IgnoreCheckSum = 1
        };
        #region Demo Frame Routines
        /// <summary>
        /// Builds a fresh frame named after the demo unit, sets the frame length and default edges,
        /// homes the position state, and loads recipe defaults for recipes 1 to 7.
        /// </summary>
        private void InitDemoFrame()
        {
            Frame = new FrameClass(null);

            Frame.Name = DemoDEFS.DemoUnit[this.UnitID].UnitName;

            Frame.DisplayData.SetFrameLength(FRAME_LENGTH);
            SetDemoWebEdges();
            _Position = 0.0f;
            _Direction = 1;

            // Recipe 1 is the only one with a speed setting and with values on two channels;
            // recipes 2 to 7 set channel 0 only.
            Frame.Recipe[1].ScanSpeedSetting = 1.0f;
            Frame.Recipe[1].Channel[0].Range.Hi = 14.0f;
            Frame.Recipe[1].Channel[0].Range.Lo = 4.0f;
            Frame.Recipe[1].Channel[0].Alarm.Hi = 12;
            Frame.Recipe[1].Channel[0].Alarm.Lo = 6;
            Frame.Recipe[1].Channel[0].Alert.Hi = 11.0f;
            Frame.Recipe[1].Channel[0].Alert.Lo = 7;
            Frame.Recipe[1].Channel[0].Target = 9.0f;
            Frame.Recipe[1].Channel[0].Zones = 50;

            Frame.Recipe[1].Channel[1].Range.Hi = 51.0f;
            Frame.Recipe[1].Channel[1].Range.Lo = 16.0f;
            Frame.Recipe[1].Channel[1].Alarm.Hi = 46.0f;
            Frame.Recipe[1].Channel[1].Alarm.Lo = 26;
            Frame.Recipe[1].Channel[1].Alert.Hi = 42.0f;
            Frame.Recipe[1].Channel[1].Alert.Lo = 30;
            Frame.Recipe[1].Channel[1].Target = 36.0f;
            Frame.Recipe[1].Channel[1].Zones = 100;

            Frame.Recipe[2].Channel[0].Range.Hi = 11.0f;
            Frame.Recipe[2].Channel[0].Range.Lo = 4.0f;
            Frame.Recipe[2].Channel[0].Alarm.Hi = 9.5f;
            Frame.Recipe[2].Channel[0].Alarm.Lo = 5.5f;
            Frame.Recipe[2].Channel[0].Alert.Hi = 8.5f;
            Frame.Recipe[2].Channel[0].Alert.Lo = 6.5f;
            Frame.Recipe[2].Channel[0].Target = 7.50f;

            Frame.Recipe[3].Channel[0].Range.Hi = 12.0f;
            Frame.Recipe[3].Channel[0].Range.Lo = 3.0f;
            Frame.Recipe[3].Channel[0].Alarm.Hi = 11.0f;
            Frame.Recipe[3].Channel[0].Alarm.Lo = 4.0f;
            Frame.Recipe[3].Channel[0].Alert.Hi = 8.5f;
            Frame.Recipe[3].Channel[0].Alert.Lo = 6.5f;
            Frame.Recipe[3].Channel[0].Target = 7.50f;

            Frame.Recipe[4].Channel[0].Range.Hi = 9.0f;
            Frame.Recipe[4].Channel[0].Range.Lo = 1.0f;
            Frame.Recipe[4].Channel[0].Alarm.Hi = 8.0f;
            Frame.Recipe[4].Channel[0].Alarm.Lo = 2.0f;
            Frame.Recipe[4].Channel[0].Alert.Hi = 7.0f;
            Frame.Recipe[4].Channel[0].Alert.Lo = 3.0f;
            Frame.Recipe[4].Channel[0].Target = 5.00f;

            Frame.Recipe[5].Channel[0].Range.Hi = 7.0f;
            Frame.Recipe[5].Channel[0].Range.Lo = 3.0f;
            Frame.Recipe[5].Channel[0].Alarm.Hi = 5.10f;
            Frame.Recipe[5].Channel[0].Alarm.Lo = 4.90f;
            Frame.Recipe[5].Channel[0].Alert.Hi = 5.05f;
            Frame.Recipe[5].Channel[0].Alert.Lo = 4.95f;
            Frame.Recipe[5].Channel[0].Target = 5.00f;

            Frame.Recipe[6].Channel[0].Range.Hi = 7.0f;
            Frame.Recipe[6].Channel[0].Range.Lo = 3.0f;
            Frame.Recipe[6].Channel[0].Alarm.Hi = 6.50f;
            Frame.Recipe[6].Channel[0].Alarm.Lo = 3.50f;
            Frame.Recipe[6].Channel[0].Alert.Hi = 5.05f;
            Frame.Recipe[6].Channel[0].Alert.Lo = 4.95f;
            Frame.Recipe[6].Channel[0].Target = 5.00f;

            Frame.Recipe[7].Channel[0].Range.Hi = 7.0f;
            Frame.Recipe[7].Channel[0].Range.Lo = 3.0f;
            Frame.Recipe[7].Channel[0].Alarm.Hi = 6.50f;
            Frame.Recipe[7].Channel[0].Alarm.Lo = 3.50f;
            Frame.Recipe[7].Channel[0].Alert.Hi = 6.05f;
            Frame.Recipe[7].Channel[0].Alert.Lo = 4.95f;
            Frame.Recipe[7].Channel[0].Target = 5.00f;

            // Four buffers are created, although UpdateSampleArray and GetDemoProfileData use the
            // first three.
            SampleBuffer = new ZoneBufferClass[4]; // edges first edge displayed twice

            for (byte i = 0; i < 4; i++) // adjustment for idler and motor pos equal 0 & 1710
            {
                SampleBuffer[i] = new ZoneBufferClass();
            }
            // Created idle; StartFrame or ParkFrame set its interval and handler when first used.
            ScanningFrame = new System.Timers.Timer();
            // Runs last, because it writes into Frame.Recipe and needs the frame built above.
            initManP();
        }

        /// <summary>
        /// Applies the fixed MOTOR_EDGE and IDLER_EDGE; used only at frame creation.
        /// </summary>
        private void SetDemoWebEdges()
        {
            Frame.DisplayData.SetMotorEdge(MOTOR_EDGE);
            Frame.DisplayData.SetIdlerEdge(IDLER_EDGE);
        }

        /// <summary>
        /// Copies the current recipe's motor and idler limits onto the display edges that the FIXED
        /// and AUTO legs turn at.
        /// </summary>
        private void SetDemoFixedLimits()
        {
            Frame.DisplayData.SetMotorEdge(Frame.Recipe[Frame.RecipeIndex].MotorLimit);
            Frame.DisplayData.SetIdlerEdge(Frame.Recipe[Frame.RecipeIndex].IdlerLimit);
        }
        /// <summary>
        /// Derives the motion step from the current recipe's speed. Speed 1.0 gives 12000 ms to
        /// traverse and 300 ticks of 40 ms. A frame length of 1700 then gives a step of 5 and ESPD
        /// 1700/12000, about 0.142. Speed 6 gives 2000 ms, 50 ticks and a step of 34.
        /// </summary>
        private void SetDemoFrameSpeed()
        {
            
            _TimeToTraverse = 14000 - (int)(2000f * Frame.Recipe[Frame.RecipeIndex].ScanSpeedSetting);
            _PositionResolution = 40;  // ie constant
            _NoScanOfSamples = _TimeToTraverse / _PositionResolution;
            // The int cast drops the fraction, so 1700/300 = 5.67 becomes a step of 5, and a full
            // traverse then covers 1500 units in 300 ticks.
            _PositionIncrement = (int)(Frame.DisplayData.RawFrameLengthValue / _NoScanOfSamples);
            _DemoESPD = ((float)Frame.DisplayData.RawFrameLengthValue / _TimeToTraverse);
        }
        /// <summary>
        /// Reads the persisted MPEN, then enables manual point mode on recipes 1 and 2 with five
        /// points each, spaced 200 and 300 apart.
        /// </summary>
        private void initManP()
        {
            this._MPEN = LocalSettings.Units.GetByte(this.UnitID, "MPEN", 0);

            Frame.Recipe[1].MPmode = true;
            Frame.Recipe[1].MandPvalues.Add(200, false);
            Frame.Recipe[1].MandPvalues.Add(400, false);
            Frame.Recipe[1].MandPvalues.Add(600, false); // will move!!
            Frame.Recipe[1].MandPvalues.Add(800, false);
            Frame.Recipe[1].MandPvalues.Add(1000, false);

            Frame.Recipe[2].MPmode = true;
            Frame.Recipe[2].MandPvalues.Add(300, false);
            Frame.Recipe[2].MandPvalues.Add(600, false); // will move!!
            Frame.Recipe[2].MandPvalues.Add(900, false);
            Frame.Recipe[2].MandPvalues.Add(1200, false);
            Frame.Recipe[2].MandPvalues.Add(1500, false);
        }

        /// <summary>
        /// Rebuilds the three zone profiles of the current recipe from the sample buffers and
        /// stores each channel's average in ChannelAvgArr, where MAVG and TAVG read it.
        /// </summary>
        private void GetDemoProfileData()
        {
            float avg = 0;
            int r = Frame.RecipeIndex;
            // Zone counts come from recipe channels 0, 1 and 3, in that order, for buffers 0, 1
            // and 2.
            int[] zcArray = { Frame.Recipe[r].Channel[0].Zones, Frame.Recipe[r].Channel[1].Zones, Frame.Recipe[r].Channel[3].Zones };
            string echo = string.Empty;
            for (int Channel = 0; Channel < 3; Channel++)// only three channels
            {
                // Clears the channel's zone array before GetProfile fills it, so zones beyond the
                // new count do not keep values from an earlier profile.
                Array.Clear(Frame.ZoneDataArray[Channel], 0, Frame.ZoneDataArray[Channel].Length);
                // GetProfile writes into the zone array by ref and returns the average through
                // avg. The reused avg is assigned on each pass before it is stored.
                echo += SampleBuffer[Channel].GetProfile(zcArray[Channel], ref Frame.ZoneDataArray[Channel], ref avg, Frame.DisplayData);
                Frame.ChannelAvgArr[Channel][0] = avg;
            }
        }
        private float[] ReadMoistureValueProfile()
        {
            SensorData Image = CopySensorImage();
            // Three profile channels: reading 0, the reading picked by _Channel2index (1 by
            // default), and reading 3.
            return new float[] { Image.Moisture[0], Image.Moisture[_Channel2index], Image.Moisture[3] };
        }

        /// <summary>
        /// Chooses the column of _CurveMultiplier that matches the head's place across the scan
        /// width. It scales that column by a random factor from 0.980 to 1.019, which makes
        /// repeated polls at one spot differ slightly.
        /// </summary>
        private float[] CurveShaper()
        {
            // Fraction of the width. For example, position 775 with a motor edge of 550 and a
            // width of 450 gives 0.5, which RoundToNearest40th maps to column 20.
            double pos = (_Position - Frame.DisplayData.RawMotorEdgeValue) / Frame.DisplayData.RawWidthValue;
            int i = RoundToNearest40th(pos);
            Random r = new Random();
            // Next(980, 1020) returns 980 to 1019, because the upper bound is exclusive.
            int tmp = r.Next(980, 1020);
            float f = tmp / 1000.0F;
            return new float[] { f * _CurveMultiplier[0, i], f * _CurveMultiplier[1, i], f * _CurveMultiplier[2, i] };
        }

        /// <summary>
        /// Prepares a new scan. In Auto mode it starts homing as LIMITS with state 1; otherwise it
        /// enters FIXED with state 2 and applies the recipe limits. It then recomputes speed and
        /// clears timing, the sample count and the web length.
        /// </summary>
        private void ResetFrame()
        {
            // Direction -1 makes the first homing state move down toward 0.
            _Direction = -1;
            // Reloads the curve profiles from local settings, so edits saved through
            // SaveDemoProfiles apply at the next start.
            _CurveMultiplier = GetCurveMultiplier();
            if (Frame.CurrentMode == ClassDef.ScanMode.Auto)
            {
                Frame.ScanState = 1; // B0010 AUTO_HOME
                Frame.ControlState = ScanControlState.LIMITS;
            }
            else
            {
                Frame.ScanState = 2; // B0100 FIXED_HOME;
                Frame.ControlState = ScanControlState.FIXED;
                SetDemoFixedLimits();
            }
            SetDemoFrameSpeed();
            _DemoScanTimeLive = 0;
            _DemoScanTimeStored = 0;
            Frame.SampleCount = 0;
            Frame.WebEncoder.WebLength = 0.0f;
        }

        /// <summary>
        /// Maps a width fraction to a column from 0 to 39, using floor rather than rounding. Values
        /// of 1 or more become 0.99, giving 39, and values of 0 or less become 0.01, giving 0. For
        /// example, 0.5 gives 20 and 0.124 gives 4.
        /// </summary>
        private int RoundToNearest40th(double i)
        {
            if (i >= 1.0) { i = (1.0 - .01); } else if (i <= .0) { i = .01; }
            return (int)Math.Floor(i * 40.0);
        }

        /// <summary>
        /// One scanning tick, every _PositionResolution ms. The ControlState and ScanState pair
        /// selects the action, and if _FrameActive is still true afterwards the head moves one step
        /// in _Direction.
        /// </summary>
        private void ScanningFrame_Elapsed(object sender, ElapsedEventArgs e)
        {
            switch (Frame.ControlState)
            {
                #region Home Frame
                // Homing: move down to 0, up to the frame length, and down to 0 again, then hand
                // over to the scan state the current mode selects. _FrameActive is set on each
                // tick so the head keeps moving.
                case ScanControlState.LIMITS: // FSTAT_HOME;  B0000
                    _FrameActive = true;
                    switch (Frame.ScanState)
                    {
                        // Reached only when the position is at or below 0. The head is then pinned
                        // at exactly 0 before it turns upward.
                        case 1: // B001 = AUTO_HOME
                            if (_Position <= 0)
                            {
                                _Position = 0;
                                _Direction = 1;
                                Frame.ScanState = 3; // B0011 = MOTOR_EDGE;
                            }
                            break;
                        // No clamp here, so the head may pass the frame length by less than one
                        // step before it turns back.
                        case 3: // B0011 = MOTOR_EDGE
                            if (_Position >= Frame.DisplayData.RawFrameLengthValue)
                            {
                                _Direction = -1;
                                Frame.ScanState = 5; // B0101 = IDLER_EDGE_HOME;
                            }
                            break;
                        case 5: // B0101 = IDLER_EDGE_HOME
                            if (_Position <= 0)
                            {
                                _Position = 0;
                                _Direction = 1;
                                Frame.ScanState = 2;  // B0010 FIXED/AUTO_HOME
                                // Casts the mode's numeric value straight to a control state, so
                                // each ScanMode value must equal the ScanControlState of the same
                                // scan.
                                Frame.ControlState = (ScanControlState)((byte)Frame.CurrentMode);
                                _FrameActive = false;
                            }
                            break;
                    }
                    break;
                #endregion Home Frame
                #region In scan frame - AUTO
                case ScanControlState.AUTO: // AUTO
                    // The interval is added once per tick in AUTO, FIXED and PARKING, so 100 ticks
                    // of 40 ms make 4000 ms and STIM reports 4.
                    _DemoScanTimeLive += ScanningFrame.Interval;
                    AutoScanState AutoScanStateEnum = (AutoScanState)Frame.ScanState;
                    switch (AutoScanStateEnum)
                    {
                        #region HOME APPROACH
                        // Each tick in HOME resets all buffers and adds one sample; nothing in
                        // this case changes the state.
                        case AutoScanState.HOME:
                            SampleBufferReset();
                            break;
                        #endregion HOME APPROACH

                        #region AUTO: GO TO MOTOR
                        // Above the motor edge the head keeps stepping with direction 1. At or
                        // below it, the frame pauses and moves on to FIND_MOTOR_EDGE.
                        case AutoScanState.FIND_MOTOR_EDGE_DELAY:
                            if (_Position > Frame.DisplayData.RawMotorEdgeValue)
                            {
                                _FrameActive = true;
                                _Direction = 1;
                            }
                            else
                            {
                                _FrameActive = false;
                                // The timer is stopped before the 500 ms sleep and restarted after
                                // it. Ticks therefore do not queue up on other pool threads while
                                // this one blocks. It is not restarted when a STOP came during the
                                // sleep (StopFrame has left the frame IDLE).
                                ScanningFrame.Stop();
                                System.Threading.Thread.Sleep(500);
                                Frame.ScanState = (byte)AutoScanState.FIND_MOTOR_EDGE; // B0011 = AUTO_FIND_MOTOR_EDGE;
                            
                                if (Frame.ControlState != ScanControlState.IDLE)
                                    ScanningFrame.Start();
                            }
                            break;

                        // Steps up until the motor edge is reached, then ends the leg and enters
                        // the outward edge pause.
                        case AutoScanState.FIND_MOTOR_EDGE:
                            _FrameActive = true;
                            if (_Position >= Frame.DisplayData.RawMotorEdgeValue)
                            {
                                _Direction = 1;
                                Frame.ScanState = (byte)AutoScanState.SCAN_OUT_EDGE_DELAY; // B0100 = AUTO_SCAN_OUT_EDGE_DELAY;
                                // Ends the leg, which clears _FrameActive, so the head does not
                                // move on the tick that reached the edge.
                                TestEndOfDemoScanState();
                            }
                            break;

                        // Holds the head at the edge for 500 ms with the timer stopped. The state
                        // has moved on by the time it restarts, so the next tick begins sampling
                        // the outward leg.
                        case AutoScanState.SCAN_OUT_EDGE_DELAY:
                            ScanningFrame.Stop();
                            System.Threading.Thread.Sleep(500);
                            Frame.ScanState = (byte)AutoScanState.SCAN_OUT_PROFILE; // B0101 AUTO_SCAN_OUT_PROFILE
                            
                            if (Frame.ControlState != ScanControlState.IDLE)
                                ScanningFrame.Start();
                            break;

                        // Outward leg from the motor edge to the idler edge, adding one sample per
                        // tick at the current position.
                        case AutoScanState.SCAN_OUT_PROFILE:
                            _FrameActive = true;
                            // The second channel's source can change between legs; it is read on
                            // each tick of the outward leg.
                            _Channel2index = (byte)GeneralSettings.ConstituentSource(this.UnitID.ToString(), 1, _Channel2index);
                            UpdateSampleArray();
                            // The head is clamped to the idler edge, so the last sample and the
                            // next leg start exactly there even when the step overshoots.
                            if (_Position >= Frame.DisplayData.RawIdlerEdgeValue)
                            {
                                _Position = (float)Frame.DisplayData.RawIdlerEdgeValue;
                                _Direction = -1;
                                Frame.ScanState = (byte)AutoScanState.SCAN_IN_EDGE_DELAY; // B0110 = AUTO_SCAN_IN_EDGE_DELAY;
                                TestEndOfDemoScanState(); // all scan modes auto, manual, fixed
                                // Set after TestEndOfDemoScanState has built the profile, so an SD
                                // reading 1 finds the new profile already in place.
                                _ScanFlag = 1;
                            }
                            break;

                        // Same 500 ms pause as the outward edge, at the idler end, before the
                        // return leg.
                        case AutoScanState.SCAN_IN_EDGE_DELAY:
                            ScanningFrame.Stop();
                            System.Threading.Thread.Sleep(500);
                            Frame.ScanState = (byte)AutoScanState.SCAN_IN_PROFILE;// AUTO_SCAN_IN_PROFILE
                            
                            if (Frame.ControlState != ScanControlState.IDLE)
                                ScanningFrame.Start();
                            break;

                        // Return leg from the idler edge down to the motor edge, sampling on each
                        // tick. At the edge the head is clamped and the loop goes back to the
                        // outward pause, so AUTO repeats out and back until stopped.
                        case AutoScanState.SCAN_IN_PROFILE:
                            _FrameActive = true;
                            UpdateSampleArray();
                            if (_Position <= Frame.DisplayData.RawMotorEdgeValue)
                            {
                                _Position = (float)Frame.DisplayData.RawMotorEdgeValue;
                                _Direction = 1;
                                Frame.ScanState = (byte)AutoScanState.SCAN_OUT_EDGE_DELAY; // B0100 = AUTO_FIND_MOTOR_EDGE
                                TestEndOfDemoScanState();
                                // Flag 2 marks a completed return leg; SD clears it when read.
                                _ScanFlag = 2;
                            }
                            break;
                        #endregion AUTO: GO TO MOTOR
                    }
                    break;
                #endregion In scan frame - AUTO
                #region In scan frame - FIXED
                // Fixed mode shuttles between the recipe's motor and idler limits. Unlike AUTO, it
                // closes each leg in the pause states rather than at the edge.
                case ScanControlState.FIXED: // FIXED
                    _DemoScanTimeLive += ScanningFrame.Interval;
                    FixedScanState FixedScanStateEnum = (FixedScanState)Frame.ScanState;
                    switch (FixedScanStateEnum)
                    {
                        #region HOME APPROACH
                        case FixedScanState.HOME:
                            SampleBufferReset();
                            break;
                        #endregion HOME APPROACH

                        #region FIXED: GO TO MOTOR POS
                        // Moves down to the motor limit. On reaching it, the frame pauses 500 ms
                        // with the timer stopped and enters the idler-bound pause.
                        case FixedScanState.FIND_MOTOR_POS:
                            if (_Position > Frame.DisplayData.RawMotorEdgeValue)
                            {
                                _FrameActive = true;
                                _Direction = -1;
                            }
                            else
                            {
                                ScanningFrame.Stop();
                                _FrameActive = false;
                                _Direction = 1;
                                System.Threading.Thread.Sleep(500);
                                Frame.ScanState = (byte)FixedScanState.SCAN_IDLER_POS_DELAY; // B0110 = FIXED_SCAN_IDLER_POS_DELAY;
                                
                                if (Frame.ControlState != ScanControlState.IDLE)
                                    ScanningFrame.Start();
                            }
                            break;

                        // Closes the previous leg before pausing, so the profile is built while
                        // the head waits at the motor end.
                        case FixedScanState.SCAN_IDLER_POS_DELAY:
                            ScanningFrame.Stop();
                            TestEndOfDemoScanState();
                            System.Threading.Thread.Sleep(500);
                            Frame.ScanState = (byte)FixedScanState.SCAN_IDLER_POS; // B0101 = FIXED_SCAN_IDLER_POS
                            
                            if (Frame.ControlState != ScanControlState.IDLE)
                                ScanningFrame.Start();
                            break;

                        // Outward fixed leg, sampling each tick until the idler limit; then the
                        // head is clamped, flagged 1 and sent to the motor-bound pause.
                        case FixedScanState.SCAN_IDLER_POS:
                            _FrameActive = true;
                            UpdateSampleArray();
                            if (_Position >= Frame.DisplayData.RawIdlerEdgeValue)
                            {
                                _Position = (float)Frame.DisplayData.RawIdlerEdgeValue;
                                _ScanFlag = 1;
                                _Direction = -1;
                                Frame.ScanState = (byte)FixedScanState.SCAN_MOTOR_POS_DELAY; // B0100 = FIXED_SCAN_MOTOR_REVERSE;
                                _FrameActive = false;
                            }
                            break;

                        // Closes the outward leg, then pauses before the return.
                        case FixedScanState.SCAN_MOTOR_POS_DELAY:
                            ScanningFrame.Stop();
                            TestEndOfDemoScanState();
                            System.Threading.Thread.Sleep(500);
                            Frame.ScanState = (byte)FixedScanState.SCAN_MOTOR_POS;// FIXED_SCAN_MOTOR_POS
                            
                            if (Frame.ControlState != ScanControlState.IDLE)
                                ScanningFrame.Start();
                            break;

                        // Return fixed leg, sampling down to the motor limit; then the head is
                        // clamped, flagged 2 and sent back to the idler-bound pause, repeating the
                        // shuttle.
                        case FixedScanState.SCAN_MOTOR_POS:
                            _FrameActive = true;
                            UpdateSampleArray();
                            if (_Position <= Frame.DisplayData.RawMotorEdgeValue)
                            {
                                _Position = (float)Frame.DisplayData.RawMotorEdgeValue;
                                _ScanFlag = 2;
                                _Direction = 1;
                                Frame.ScanState = (byte)FixedScanState.SCAN_IDLER_POS_DELAY; // B0110 = FIXED_SCAN_IDLER_POS_DELAY
                                _FrameActive = false;
                            }
                            break;
                        #endregion FIXED: GO TO MOTOR POS
                    }
                    break;
                #endregion In scan frame - FIXED
                #region Parking Frame
                // Moves the head down to _PPOS with no sampling; the time spent still counts
                // toward the leg time.
                case ScanControlState.PARKING:// PARK; // FSTAT_PARKING
                    _DemoScanTimeLive += ScanningFrame.Interval;
                    ParkScanState ParkScanStateEnum = (ParkScanState)Frame.ScanState;
                    switch (ParkScanStateEnum)
                    {
                        case ParkScanState.Parking:
                            // Above the target the head keeps stepping down. At or below it, the
                            // frame waits 500 ms and marks itself Parked; this pause leaves the
                            // timer running.
                            if (_Position > _PPOS)
                            {
                                _FrameActive = true;
                                _Direction = -1;
                            }
                            else
                            {
                                _FrameActive = false;
                                _Direction = 1;
                                System.Threading.Thread.Sleep(500);
                                Frame.ScanState = (byte)ParkScanState.Parked;//Parked;
                            }
                            break;
                        // The first tick in Parked stops the timer. The handler stays attached and
                        // ControlState stays PARKING, so StopFrame called later still sees the
                        // frame as not running.
                        case ParkScanState.Parked:
                            ScanningFrame.Stop();
                            break;
                    }
                    break;
                #endregion  Parking Frame
                #region Idle Frame
                // IDLE frame does nothing
                case ScanControlState.IDLE: //FSTAT_IDLE;
                    // Nothing moves while IDLE; StopFrame normally stops the timer as well.
                    break;
                #endregion Idle Frame
            }

            if (_FrameActive)
            {
                // A single step per tick. At speed 1.0 a step is 5 units every 40 ms.
                _Position += _PositionIncrement * _Direction;
            }
        }
        /// <summary>
        /// Empties all four buffers and marks them ready, then takes one sample at the current
        /// position so the buffers start with a point.
        /// </summary>
        private void SampleBufferReset()
        {
            for (byte i = 0; i < 4; i++)
            {
                SampleBuffer[i].Reset();
                SampleBuffer[i].ReadyToReceive = true;
            }
            UpdateSampleArray();
        }

        /// <summary>
        /// Closes a leg: grows the web length by _LEN_INC, stops motion, and turns the leg's
        /// milliseconds into seconds for STIM. It then either builds a profile or, when buffer 0
        /// says it is not ready to receive, discards the leg by resetting the buffers.
        /// </summary>
        private void TestEndOfDemoScanState()
        {
            Frame.WebEncoder.WebLength += _LEN_INC;
            _FrameActive = false;
            // Live time is in milliseconds; dividing by 1000 gives seconds, so 12000 ms is stored
            // as 12.
            _DemoScanTimeStored = _DemoScanTimeLive / 1000;
            _DemoScanTimeLive = 0;

            if (SampleBuffer[0].ReadyToReceive == false)
            {
                SampleBufferReset();
                return;
            }
            // Counted only when a profile is built, so SCNT shows completed profiles rather than
            // legs.
            Frame.SampleCount++;   // Only increments on sample buffer completion
            GetDemoProfileData();
        }

        /// <summary>
        /// Creates a Timer with given interval. The elapsed method will check signals and 
        /// set state and control accordingly.
        /// </summary>
        private void StartFrame(bool Resume = false)
        {
            // Does nothing while the timer runs, so repeated starts neither reset the scan nor
            // attach the handler twice.
            if (!ScanningFrame.Enabled)
            {
                // Resuming skips ResetFrame, so the leg continues from the saved state with the
                // speed values computed at the last reset.
                if (Resume)
                {
                    Frame.ControlState = ResumeControlState;
                    Frame.ScanState = ResumeScanState;
                }
                else
                    ResetFrame();
                ScanningFrame.AutoReset = true;
                ScanningFrame.Interval = _PositionResolution;
                // Attached on each start; StopFrame detaches it, keeping one subscription per
                // running period.
                ScanningFrame.Elapsed += new ElapsedEventHandler(ScanningFrame_Elapsed);
                ScanningFrame.Start();
            }
        }

        /// <summary>
        /// The state is saved before the frame goes IDLE so that a later resume continues the same
        /// leg. A stop while the timer is not running saves nothing, unless a scan is pausing at
        /// an edge (the tick stops the timer for that sleep).
        /// </summary>
        private void StopFrame()
        {
            // Saves and idles only when the timer is running or a scan state is set; a parked or
            // idle frame is left as it is.
            if (ScanningFrame.Enabled || Frame.ControlState == ScanControlState.AUTO || Frame.ControlState == ScanControlState.FIXED)
            {
                ScanningFrame.Stop();
                // Detaching with a new delegate for the same method removes the earlier
                // subscription, because delegates compare by target and method.
                ScanningFrame.Elapsed -= new ElapsedEventHandler(ScanningFrame_Elapsed);
                ResumeControlState = Frame.ControlState;
                ResumeScanState = Frame.ScanState;
                Frame.ControlState = ScanControlState.IDLE;
            }
        }

        /// <summary>
        /// Creates a Timer with given interval. The elapsed method will check signals and 
        /// set state and control accordingly.
        /// </summary>
        private void ParkFrame()
        {
            // Resets and starts the timer only when it is idle. A scan already running keeps its
            // timer and speed but switches to parking below.
            if (!ScanningFrame.Enabled)
            {
                ResetFrame();
                ScanningFrame.AutoReset = true;
                ScanningFrame.Interval = _PositionResolution;
                ScanningFrame.Elapsed += new ElapsedEventHandler(ScanningFrame_Elapsed);
                ScanningFrame.Start();
            }
            // Set after any reset, so the PARKING state always replaces the state ResetFrame
            // chose.
            Frame.ControlState = ScanControlState.PARKING;
            Frame.ScanState = (byte)ParkScanState.Parking; // Parking
        }

        /// <summary>
        /// Adds the current position and the matching reading to each of the three profile buffers;
        /// the readings come from one locked copy of the image.
        /// </summary>
        private void UpdateSampleArray()
        {
            float[] Image = ReadMoistureValueProfile();
            SampleBuffer[0].AddSample(_Position, Image[0]);
            SampleBuffer[1].AddSample(_Position, Image[1]);
            SampleBuffer[2].AddSample(_Position, Image[2]);
        }
        /// <summary>
        /// Jogs by one step toward 0, only while idle or homing, so a running scan is not
        /// disturbed. Before the first speed calculation the step is 0 and nothing moves.
        /// </summary>
        private void DemoJogLeft()
        {
            if ((Frame.ControlState == ScanControlState.IDLE) ||
                (Frame.ControlState == ScanControlState.LIMITS))
            {
                _Position = _Position - _PositionIncrement;
                if (_Position < 0) _Position = 0;
            }
        }
        /// <summary>
        /// Same rule as DemoJogLeft, moving up and clamping at the frame length.
        /// </summary>
        private void DemoJogRight()
        {
            if ((Frame.ControlState == ScanControlState.IDLE) ||
                (Frame.ControlState == ScanControlState.LIMITS))
            {
                _Position = _Position + _PositionIncrement;
                if (_Position > Frame.DisplayData.RawFrameLengthValue) _Position = (float)Frame.DisplayData.RawFrameLengthValue;
            }
        }
        #endregion Demo Frame Routines

        #region Profile Data Reading
        /// <summary>
        /// Packs fifty zones of one channel into a binary reply. DataHalf 0 gives zones 0 to 49 and
        /// DataHalf 1 gives zones 50 to 99. The loop stops at the first null zone, so a shorter
        /// profile sends fewer values; PackageArray then receives the number of bytes used and
        /// _DemoID.
        /// </summary>
        private byte[] GetScanValues(byte Channel, byte DataHalf)
        {
            // Buffer size in bytes, large enough for fifty converted values; Index, not the buffer
            // length, tells PackageArray how many bytes were written.
            const int ZONE_CNT = 1000;
            byte[] bytResponse = new byte[ZONE_CNT];
            UInt16 Index = 0;
            int Zone = 0;

            if (DataHalf == 1)
            {
                Zone = 50;
            }

            int ZoneLimit = Zone + 50;
            // part array
            for (; Zone < ZoneLimit; Zone++)
            {
                // Zones left null after the cleared profile end the data; later zones in the half
                // are not sent.
                if (Frame.ZoneDataArray[Channel][Zone] == null)
                    break;
                
                byte[] Profile = ConvertToBytes((float)Frame.ZoneDataArray[Channel][Zone]);

                // AddToArray copies the value's bytes at Index and returns the next free position.
                Index = AddToArray(bytResponse, Profile, Index);
            }
            // if the end of the data is reached pad end of response with null bytes
            // it is more robust to pad out the end of the array than not send data.
            // and it is easer to parse the data back out as if the array is always 100 floats long

            return PackageArray(bytResponse, Index, _DemoID);
        }
        /// <summary>
        /// Returns the average that GetDemoProfileData stored for the channel at index 0 of its
        /// row.
        /// </summary>
        private float GetZoneAverage(byte Channel)
        {
            return (float)Frame.ChannelAvgArr[Channel][0];
        }
        #endregion Profile Data Reading

        #region Sensor Image Routines
        /// <summary>
        /// The only way the rest of the code reads the sensor image: a copy taken under the lock,
        /// so a concurrent poll cannot swap the image mid-read.
        /// </summary>
        private SensorData CopySensorImage()
        {
            SensorData Image;

            lock (this.SensorDataLock)
            {
                Image = new SensorData(this.SensorImage);
            }

            return Image;
        }
        #endregion Sensor Image Routines

        #region New Curve Multiplier code
        /// <summary>
        /// Loads this unit's three ten-point profiles through LoadDemoProfiles and expands them to
        /// forty points each.
        /// </summary>
        private float[,] GetCurveMultiplier()
        {
            string StringConstituentProfile = LocalSettings.Units.GetString(this.UnitID, "DemoProfile1",
                DefaultConstituentProfile);
            string StringTempProfile = LocalSettings.Units.GetString(this.UnitID, "DemoProfile1", DefaultTempProfile);

            float[,] LoadingCurves = LoadDemoProfiles(this.UnitID.ToString());
            return IncreaseArrayResolutionTo40(LoadingCurves);
        }

        /// <summary>
        /// Linear interpolation from ten points to forty per row. Segments ending at points 2, 5
        /// and 8 get five steps and the other six get four, so the count is 1 + 6×4 + 3×5 = 40.
        /// </summary>
        private float[,] IncreaseArrayResolutionTo40(float[,] fltArr3x10)
        {
            float[,] fltArr = new float[3, 40];

            for (int c = 0; c < 3; c++)
            {
                int indx = 0;
                // The first point is copied unchanged; each segment then writes its interpolated
                // points and its end point.
                fltArr[c, indx++] = fltArr3x10[c, 0];    // retain initial data point

                for (int i = 1; i < 10; i++)     // read incoming data
                {
                    float start = fltArr3x10[c, (i - 1)];
                    float end = fltArr3x10[c, i];

                    // For example, a four-step segment from 0.5 to 0.6 writes 0.525, 0.55, 0.575
                    // and then 0.6.
                    int step = (((i + 1) % 3) == 0) ? 5 : 4;

                    float slope = ((end - start) / step);

                    // Writes step − 1 interior points; the end point follows on its own, so
                    // segments never repeat a shared point.
                    for (int s = 1; s < step; s++)
                        fltArr[c, indx++] = start + (s * slope);

                    fltArr[c, indx++] = end;
                }
            }
            return fltArr;
        }

        #region Demo profiling
        // scaling factor multipliers for scanner sim
        public static float[,] LoadDemoProfiles(string ConnectionID)
        {
            // The first two profiles default to the constituent curve and the third to the
            // temperature curve.
            string[] Profile = new string[3];
            Profile[0] = LocalSettings.Units.GetString(ConnectionID, "DemoProfile1", DefaultConstituentProfile);
            Profile[1] = LocalSettings.Units.GetString(ConnectionID, "DemoProfile2", DefaultConstituentProfile);
            Profile[2] = LocalSettings.Units.GetString(ConnectionID, "DemoProfile3", DefaultTempProfile);

            // 2d multiple values float array, first index is just 0 TO 2
            float[,] fltValues = new float[3, 10];

            // Each stored string needs at least ten semicolon-separated entries; entries beyond
            // ten are ignored.
            for (int p = 0; p < 3; p++)
            {
                string[] split = Profile[p].Split(';');
                for (int col = 0; col < 10; col++)
                {
                    // An entry that does not parse becomes 1.0, which leaves that point's readings
                    // unscaled.
                    if (!float.TryParse(split[col],
                                        NumberStyles.Number,
                                        CultureInfo.InvariantCulture,
                                    out fltValues[p, col]))
                        fltValues[p, col] = 1.0f;
                }
            }
            return fltValues;
        }
        /// <summary>
        /// Writes three rows of ten values in the same semicolon format that LoadDemoProfiles
        /// reads, then saves the settings. Values are rounded to two decimals, so 0.855 comes back
        /// as 0.86 or 0.85 depending on rounding.
        /// </summary>
        public static void SaveDemoProfiles(string ConnectionID, float[,] fltValues)
        {
            string[] Profile = new string[3];
            for (int p = 0; p < 3; p++)
            {
                StringBuilder sb = new StringBuilder();
                string divider = "";
                for (int col = 0; col < 10; col++)
                {
                    sb.Append(divider + fltValues[p, col].ToString("F2", CultureInfo.InvariantCulture));
                    divider = ";";
                }
                Profile[p] = sb.ToString();
            }
            // Rows map to DemoProfile1, 2 and 3, matching the keys LoadDemoProfiles reads.
            LocalSettings.Units.SetValue(ConnectionID, "DemoProfile1", Profile[0]);
            LocalSettings.Units.SetValue(ConnectionID, "DemoProfile2", Profile[1]);
            LocalSettings.Units.SetValue(ConnectionID, "DemoProfile3", Profile[2]);
            LocalSettings.Units.Save();
        }
        #endregion Demo profiling
        #endregion New Curve Multiplier code

        /// <summary>
        /// Each name's int value is stored in CommandList, and ParseAsciiMessage casts
        /// ParseOperator's result back to this enum for its switch.
        /// </summary>
        private enum Command
        {
            // REQUEST                        CODE      RETURNS
            AILIM = 0,    // C 4   0
            //!ALEHI 10  VI  Recipe Channel-1 Product hi alert = (-1000-1000)
            ALEHI = 1,
            //!ALELO 10  VI  Recipe Channel-1 Product lo alert OK
            ALELO = 2,
            //       C 52   0
            ALIM = 3,
            //!ALRHI 10  VI  Recipe Channel-1 Product hi alarm OK
            ALRHI = 4,
            //!ALRLO 10  VI  Recipe Channel-1 Product lo alarm OK
            ALRLO = 5,
            //       C 25   0
            AMLIM = 6,
            //       Q      ??
            ANALOC = 7,
            //       Q      00
            ANDET = 8,
            //       C      OK
            ANHI = 9,
            //       C      OK
            ANLO = 10,
            //       C 12   OK
            ANMODE = 11,
            ANREL = 12,
            //       C      OK
            ARES = 13,
            //       Q TT   ?
            BTYPE = 14,
            //       Q      01
            CAL = 15,
            //       Q      ??
            CALCNT = 16,
            //       Q      01
            CALDEL = 17,
            //       Q      00
            CALINX = 18,
            //       C      OK
            CELOV = 19,
            //       C H.HH m OK
            CIR = 20,
            //       Q      OK
            COMPILETIME = 21,
            //!DELMP  000 0.0 Q OK
            DELMP = 22,
            //       Q      OK
            ELIM = 23,
            //       Q      OK
            ESPD = 24,
            //       C AA   OK
            FMASK = 25,
            //!I       0 0.0 C OK
            I = 26,
            //       Q      OK
            ID = 27,
            //       Q      OK
            IEDGE = 28,
            //!INSMP  000 0.0 OK
            INSMP = 29,
            INTYPE = 30,
            //       C      OK
            INV = 31,
            //!IPOS    000.0 Q OK
            IPOS = 32,
            //LEFT  000.0  C OK
            LEFT = 33,
            //       Q 1    ok
            LEN = 34,
            //       Q      OK
            LENRST = 35,
            //       Q      ??
            MAVG = 36,
            //       Q      OK
            MEDGE = 37,
            //       C 1    OK
            MP = 38,
            //!MPCNT    0   OK reply number of mandatory points for given recipe
            MPCNT = 39,
            //!MPDLY   0 0.0 OK
            MPDLY = 40,
            //!MPEN    0
            MPEN = 41,
            //!MPOS    000.0   OK reply with the edge limit for the motor position
            MPOS = 42,
            //!MPVAL  000 0.0   OK
            MPVAL = 43,
            //       Q      100     31-Jul-2009
            MXCAL = 44,
            //       C TT   OK
            NAME = 45,
            //       C      OK
            NEWCAL = 46,
            //!NEWMP   000 0.0   OK this checked the idler and motor values and created a mandatory P based on that
            NEWMP = 47,
            //       Q      1
            OBJ = 48,
            //       C      OK
            PARK = 49,
            //       C      ??
            PLCNT = 50,
            //       C      OK
            PLTHR = 51,
        
            //Park position in mm
            //!PPOS    000.0    Q / C OK
            PPOS = 52,
            //PPR- pulses per rollover
            //PPR  000  Q / C OK 
            PPR = 53,
            //!PROD  02 TTTTT...  C/Q anomaly: PROD 2TTTTTTTTTTT- replies with a 2 in front oddly, or name error if not set
            PROD = 54,
            //RIGHT  000.0  C OK
            RIGHT = 55,
            //!RNGHI  000 0.0  Q & C OK (00 00.00 returns 0x0_other_than_0 which is right, also the c code outputs floats to 2dp???)
            RNGHI = 56,
            //!RNGLO 000 0.0  Q & C OK (00 00.00 returns 0x0_other_than_0 which is right, also the c code outputs floats to 2dp???)
            RNGLO = 57,
            SAC2E = 58,
            //       Q      01
            SCNT = 59,
            //       Q      Three Floats + Frame ' ' 
            SD = 60,
            //       C TTTTT  Q TTTTT OK (0, 49) Length 20??
            SER = 61,
            //SM Sensor Module installed
            SM = 62,
            //SMODE- query is Done- replies with number of mode. set is not done
            SMODE = 63,
            //!SPD   0    Q / C Called 1, Works
            SPD = 64,
            //       C      OK
            START = 65,
            //       Q      OK
            STIM = 66,
            //       C      OK
            STOP = 67,
            //!TARG   000 0.0  Q/C OK (hi lo is -1000 to 1000)
            TARG = 68,
            //       Q      OK
            TAVG = 69,
            //!UNAME TTTT...  0-40 Char C/Q on 0 name is absent, otherwise is fine
            UNAME = 70,
            //       Q      OK
            VER = 71,
            //!!VZCNT  000  0  Q/ C 2 and 3 work, value read is always 50 when a valid 2 or 3 is entered
            VZCNT = 72,
            //       Q      OK
            WIDTH = 73,
            //       C      OK
            DEMOWEBBREAK = 74,
            //       C      OK
            DEMOSPLICE = 75
        }

        #region Boot loader
        /// <summary>
        /// Volatile because ParseAsciiMessage reads it on each call and BootLoaderReply sets and
        /// clears it; while true, every non-sensor message goes to the boot loader.
        /// </summary>
        private volatile bool InBootLoader;
        /// <summary>
        /// The boot loader's next message of a reply in two parts (NextMessage), or null.
        /// </summary>
        private string BootNext;

        /// <summary>
        /// BOOT: "Resetting", then the prompt ">". VER?: the boot loader's version ("bl...").
        /// ERASE: "Erasing", then "Erase Complete". An S-record with a good checksum: "OK"; the
        /// end record (S7, S8, S9) "Programming Complete", and the frame runs its program again.
        /// A record with a bad checksum: "Error"; anything else "?1".
        /// </summary>
        private string BootLoaderReply(string strInMessage)
        {
            // BOOT always enters the boot loader, even when it is already active, and leaves the
            // prompt queued for NextMessage.
            if (strInMessage == "BOOT")
            {
                InBootLoader = true;
                BootNext = ">";
                return "Resetting";
            }
            if (strInMessage == "VER?") return "bl 1.02";
            if (strInMessage == "ERASE")
            {
                BootNext = "Erase Complete";
                return "Erasing";
            }
            // An S-record needs at least four characters: S, a type digit, then hex byte pairs.
            // For example, S1030000FC parses to 03 00 00 FC. The count 3 matches the three bytes
            // after it, and the sum of 03, 00 and 00 is 3, whose one's complement is FC, so the
            // reply is OK.
            if (strInMessage.Length >= 4 && strInMessage[0] == 'S' && char.IsDigit(strInMessage[1]))
            {
                // The count byte gives the bytes after it; the checksum is the one's complement of
                // the low byte of the sum of all bytes before it.
                byte[] bytRecord = new byte[(strInMessage.Length - 2) / 2];
                // Byte arithmetic keeps only the low eight bits of the running sum, which is the
                // byte the checksum covers.
                byte bytSum = 0;
                // Any pair that is not hex ends the record with Error before the length and
                // checksum tests run.
                for (int i = 0; i < bytRecord.Length; i++)
                {
                    if (!byte.TryParse(strInMessage.Substring(2 + i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out bytRecord[i]))
                        return "Error";
                    // Every byte except the last, the checksum itself, is summed, including the
                    // count byte.
                    if (i < bytRecord.Length - 1) bytSum += bytRecord[i];
                }
                // An odd total length, a count that disagrees with the bytes present, or a wrong
                // checksum all give Error. With an odd length, the division above has already
                // dropped the last character.
                if (strInMessage.Length % 2 != 0 || bytRecord.Length != bytRecord[0] + 1 || (byte)~bytSum != bytRecord[bytRecord.Length - 1])
                    return "Error";
                // Types 7, 8 and 9 end programming and leave the boot loader, so later commands
                // reach the normal switch again.
                if (strInMessage[1] >= '7')
                {
                    InBootLoader = false;
                    return "Programming Complete";
                }
                return "OK";
            }
            return "?1";
        }

        /// <summary>
        /// Returns the second part of a two-part boot reply once, CR-terminated, and null when none
        /// is waiting.
        /// </summary>
        public override byte[] NextMessage()
        {
            // The atomic swap takes the pending message and clears it in one step, so a reply
            // queued by BootLoaderReply on another thread is neither lost nor sent twice.
            string strNext = System.Threading.Interlocked.Exchange(ref BootNext, null);
            return strNext == null ? null : Encoding.UTF8.GetBytes(strNext + "\r");
        }
        #endregion Boot loader
    }
}
