/*
 * Holds the state of one frame: identity, scan control, recipes, limits, analog channels and
 * display data. The constructor sets every field to a default, builds 101 recipe objects, reads
 * the chart-flip setting when a CommsInterface is given, and then sets the limits and analog
 * channels. Setting BoardTypeStr derives FrameType from a small fixed set of board codes. The LED
 * label and value lookups both depend on ReverseScreen, so the motor and idler entries swap order
 * when the screen orientation is flipped.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace DraroRio.UnitStructures
{
    public class FrameClass
    {
        #region Private Fields

        /// <summary>
        /// Static initializers run in textual order, so these four translated strings already exist
        /// when LEDlabels captures them below.
        /// </summary>
        private static string iCel = Language.Translate("Idler Cell");
        private static string iLim = Language.Translate("Idler Limit");
        private static string mCel = Language.Translate("Motor Cell");
        private static string mLim = Language.Translate("Motor Limit");
        /// <summary>
        /// Row 0 lists the motor side first and row 1 holds the same labels reversed for a flipped
        /// screen; columns are indexed by enFrameLedType cast to byte.
        /// </summary>
        private static readonly string[][] LEDlabels = new string[][] { new string[] { mLim, mCel, iCel, iLim }, new string[] { iLim, iCel, mCel, mLim } };
        /// <summary>
        /// Parallel to LEDlabels: each value belongs to the label at the same row and column, so
        /// Motor Limit pairs with 4 in both row 0 column 0 and row 1 column 3.
        /// </summary>
        private static readonly byte[][] LEDValuess = new byte[][] { new byte[] { 4, 0, 1, 5 }, new byte[] { 5, 1, 0, 4 } };
        private string _BoardTypeStr;
        private bool _Inverted;
        private CommsInterface CommsInterface;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// commsInterface may be null; the chart flip then stays false, and the null is still
        /// passed on to the WebLengthEncoder.
        /// </summary>
        public FrameClass(CommsInterface commsInterface = null)
        {
            Version = "6.0";
            CompileTime = "14:52:14 Sep 14 2015";
            this.CommsInterface = commsInterface;

            WebEncoder = new WebLengthEncoder(commsInterface);

            // 101 slots, each RecipeObject built with its own index; RecipeIndex below starts at
            // 1.
            Recipe = new RecipeObject[101];

            int length = Recipe.Length;

            for (int i = 0; i < length; i++)
            {
                Recipe[i] = new RecipeObject(i);
                Recipe[i].ZonesChangedEvent += new RecipeChannelZonesChangedEventDel(ZonesChanged);
            }

            DisplayData = new DisplayDataClass();
            NameLimit = 40;
            Name = string.Empty;
            FaultMask = 0xFFFF;
            ProductLostThreshold = 0;
            ProductLostCount = 0;
            OverRun = new float[2];
            Status = 0x400;
            RecipeIndex = 1;
            CurrentMode = ClassDef.ScanMode.Auto;
            // Three rows, each holding a single float 0.
            ChannelAvgArr = new object[][] { new object[] { 0f }, new object[] { 0f }, new object[] { 0f } };
            // Three rows of 200 slots each; every slot stays null until filled elsewhere.
            ZoneDataArray = new object[][] { new object[200], new object[200], new object[200] };
            ScanTime = 0;
            SampleCount = 0;
            ControlState = ScanControlState.IDLE;
            ScanState = 0;
            ScanSpeed = 0;
            Inverted = false;
            // The null check keeps Connection from being read when no interface was supplied.
            ChartFlipRequested = (commsInterface != null) ? GeneralSettings.ChartFlipRequested(commsInterface.Connection.Address) : default(bool);
            // Goes through the setter, so FrameType starts as NotSet.
            BoardTypeStr = string.Empty;
            InitialiseLimits();
            InitialiseAnalogs();
            ID = 0;
            SecondCellOverrunEnabled = false;
            FieldbusPresent = false;
            FieldBusZoneSourcePC = false;
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Only three codes are accepted. Any other value, including null, stores an empty string
        /// and sets FrameType to NotSet, so assigning "500-083" leaves BoardTypeStr empty.
        /// </summary>
        public string BoardTypeStr
        {
            get { return _BoardTypeStr; }
            set
            {
                switch (value)
                {
                    case "500-082":
                        {
                            _BoardTypeStr = value;
                            FrameType = enFrameType.OSP;
                            break;
                        }
                    case "525-082":
                        {
                            _BoardTypeStr = value;
                            FrameType = enFrameType.HMR;
                            break;
                        }
                    case "03-001":
                        {
                            _BoardTypeStr = value;
                            FrameType = enFrameType.SFC;
                            break;
                        }
                    default:
                        {
                            _BoardTypeStr = string.Empty;
                            FrameType = enFrameType.NotSet;
                            break;
                        }
                }
            }
        }

        public bool ChartFlipRequested
        {
            get;
            set;
        }

        public ClassDef.ScanMode CurrentMode { get; set; }

        public bool FieldbusPresent { get; set; }

        public enFrameType FrameType { get; set; }

        public bool Inverted
        {
            get { return _Inverted; }
            set
            {
                _Inverted = value;
            }
        }

        /// <summary>
        /// True when exactly one of ChartFlipRequested and Inverted is set; if both are true they
        /// cancel out to the normal orientation.
        /// </summary>
        public bool ReverseScreen { get { return ChartFlipRequested != Inverted; } }

        public bool FieldBusZoneSourcePC { get; set; }

        #endregion Public Properties

        #region Private Properties

        /// <summary>
        /// Selects row 1 of the LED tables when the screen is reversed and row 0 otherwise.
        /// </summary>
        private byte LED_Val_Index { get { return (byte)(ReverseScreen ? 1 : 0); } }

        #endregion Private Properties

        #region Public Methods

        /// <summary>
        /// LedType must cast to 0 through 3, otherwise the array index throws. With ReverseScreen
        /// true and LedType cast to 0, this returns the Idler Limit text.
        /// </summary>
        public string LEDlabel(enFrameLedType LedType)
        {
            return LEDlabels[LED_Val_Index][(byte)LedType];
        }

        /// <summary>
        /// Uses the same row and column as LEDlabel, so the value always matches the label shown
        /// for that LED.
        /// </summary>
        public byte LedValue(enFrameLedType LedType)
        {
            return LEDValuess[LED_Val_Index][(byte)LedType];
        }

        #endregion Public Methods

        #region Private Methods

        private void InitialiseAnalogs()
        {
            AnalogsEnabled = 7;
            Analogs = new AnalogClass[MAX_ANALOGS];

            // Each channel receives its position 0 to 2 as its number.
            for (sbyte i = 0; i < MAX_ANALOGS; i++)
            {
                Analogs[i] = new AnalogClass(i);
            }
        }
        private void ZonesChanged(object sender, RecipeChannelZonesChangedEventArgs e)
        {
           
        }
        /// <summary>
        /// Motor, idler, park position and overrun share the range 0 to 6000; speed runs 1 to 5,
        /// lost-product threshold runs -1000 to 1000 and lost-product count runs 0 to 50.
        /// </summary>
        private void InitialiseLimits()
        {
            MotorLimits = new ClassDef.MinMax(0f, 6000f);
            IdlerLimits = new ClassDef.MinMax(0f, 6000);
            ParkPosLimits = new ClassDef.MinMax(0f, 6000);
            SpeedLimits = new ClassDef.MinMax(1, 5);
            ProductLostThresholdLimits = new ClassDef.MinMax(-1000, 1000);
            ProductLostCountLimits = new ClassDef.MinMax(0, 50);
            OverRunLimits = new ClassDef.MinMax(0, 6000);
        }
        #endregion Private Methods

        #region Public Fields

        /// <summary>
        /// Sets the size of Analogs and bounds the loop in InitialiseAnalogs.
        /// </summary>
        private const int MAX_ANALOGS = 3;
        public AnalogClass[] Analogs;
        public byte AnalogsEnabled;
        public BindingList<KeyValuePair<int, string>> AnalogSourceList;
        public object[][] ChannelAvgArr;
        public string CompileTime;
        public ScanControlState ControlState;
        public DisplayDataClass DisplayData;
        public ushort FaultMask;
        public byte ID;
        public ClassDef.MinMax IdlerLimits;
        public ClassDef.MinMax MotorLimits;
        public string Name;
        public int NameLimit;
        public float[] OverRun;
        public ClassDef.MinMax OverRunLimits;
        public ClassDef.MinMax ParkPosLimits;
        public int ProductLostCount;
        public ClassDef.MinMax ProductLostCountLimits;
        public float ProductLostThreshold;
        public ClassDef.MinMax ProductLostThresholdLimits;
        public RecipeObject[] Recipe;
        public int RecipeIndex;
        public int SampleCount;
        public float ScanSpeed;
        public byte ScanState;
        public float ScanTime;
        public bool SecondCellOverrunEnabled;
        public ClassDef.MinMax SpeedLimits;
        public ushort Status;
        public string Version;
        public WebLengthEncoder WebEncoder;
        public object[][] ZoneDataArray;

        #endregion Public Fields
    }
}
