using System.Collections.Generic;
using System.ComponentModel;

namespace DraroRio.UnitStructures
{
    /// <summary>
    /// The sensor (object 1) of a unit as the program holds it: its calibrations, constituent
    /// readings, analogs and the limits it reported. SensorObject (4.03) is the older form.
    /// </summary>
    public class SensorClass
    {
        private const int MAX_ANALOGS = 4;

        // Calibrations
        public ProdCalClass[] CAL;                  //calibration container
        public int CalCount;                        //calibrations held by the sensor
        public int CalIndex;                        //active calibration
        public int CalNameMax;                      //calibration name length maximum

        public ConstituentValuesObject[] Constituent;

        public bool AGCenabled;                     //active agc status
        public int BoardType;                       //type of hardware
        public string BoardRevStr;
        public float ThermZero;                     //heater/cooler zero for temperature control algorithm
        public byte BoardRev;                       //calculated revision number
        public ClassDef.MinMax Rev;                 //limits of board revision number
        public string CompileTime;                  //compile time of sensor software

        // Analogs
        public byte AnalogsEnabled;                 //enabled status of analog outputs
        public AnalogClass[] Analogs;
        public BindingList<KeyValuePair<int, string>> AnalogSourceList;
        public float AnalogIn;                      //analog input value from unit
        public float AnalogScaledOut;               //analog output value from unit
        public float AnalogInputSpan;
        public float AnalogInputZero;
        public byte OutputMode;                     //data output mode of the sensor

        public int NameLimit;                       //name length limits
        public string Name;                         //name

        public ushort FaultMask;                    //software fault enable mask
        public ushort FilterMask;                   //data filter mask
        public ClassDef.MinMax ThermZeroLimit;      //limits on thermistor zero adjustment
        public float TempAdjust;
        public ClassDef.MinMax TempAdjustLimit;     //limits on sensor temperature target
        public float CoolerTarget;
        public ClassDef.MinMax CoolerTargetLimit;   //limits on cooler target
        public bool TECenabled;                     //enabled status of thermoelectric cooler

        // Calibration limits
        public ClassDef.MinMax SpanLimit;
        public ClassDef.MinMax ZeroLimit;
        public ClassDef.MinMax TSpanLimit;
        public ClassDef.MinMax TZeroLimit;

        // Wavelengths
        public string[] Wavelength;

        // Gain Limits
        public ClassDef.MinMax FixedGainLimits;     //limits of fixed gain value

        // AGC & Reading
        public float FixedGain;                     //agc/fixed gain value
        public string AGCstatus;
        public byte PreGain;                        //pregain level of active agc

        // RPM Target
        public int MotorRPM;                        //active gear motor RPM
        public ClassDef.MinMax RPM_TargetLimits;    //limits on gear motor target RPM
        public int RPM_Target;

        public ushort Status;                       //general status

        // Comms Info
        public string CommsFormat;
        public byte Com0Type;
        public int BaudRate;

        public byte PhotocellsEnabled;              //photocell configurtion
        public byte PhotocellInputFunction;         //photocell input function
        public int BenchTime;                       //bench time to be set at startup
        public int BenchDelayTime;                  //delay before a bench sample
        public int GrabTime;                        //grab sample time

        public SamplerObject Sampler;

        // Precision
        public ClassDef.MinMax PrecisionLimit;
        public byte[] Precision;

        public string Version;

        public ClassDef.MinMax ConstantLimits;

        public string BoardTypeStr
        {
            get
            {
                switch (BoardType)
                {
                    case 0:
                        return "360-050-";
                    case 16:
                        return "460-035-";
                    case 32:
                        return "330-103-";
                    default:
                        return string.Empty;
                }
            }
        }

        public string BoardTypeFull
        {
            get { return BoardTypeStr + BoardRevStr; }
        }

        public byte AnalogInputType { get; set; }   //type of analog input used

        public string AnalogInputName
        {
            get
            {
                switch (AnalogInputType)
                {
                    case 0:
                        return "0-5v";
                    case 1:
                        return "0-10v";
                    case 2:
                        return "4-20mA";
                    default:
                        return "0-20mA";
                }
            }
        }

        public string AnalogInputTitle
        {
            get
            {
                switch (AnalogInputType)
                {
                    case 0:
                        return Language.Translate("Input Voltage");
                    case 1:
                        return Language.Translate("Input Voltage");
                    case 2:
                        return Language.Translate("Input mA");
                    default:
                        return Language.Translate("Input mA");
                }
            }
        }

        public string PrecisionFormat(int index)
        {
            return "F" + Precision[index].ToString();
        }

        public SensorClass()
        {
            Version = "4.03";

            CAL = new ProdCalClass[101];
            for (int j = 0; j < CAL.Length; j++)
                CAL[j] = new ProdCalClass(j);
            CalCount = 0;
            CalIndex = 1;
            CalNameMax = 40;

            // 500 reading slots for each of the four constituents, each with its plot colour.
            Constituent = new ConstituentValuesObject[]
            {
                new ConstituentValuesObject(500, System.Drawing.Color.Blue),
                new ConstituentValuesObject(500, System.Drawing.Color.Lime),
                new ConstituentValuesObject(500, System.Drawing.Color.Yellow),
                new ConstituentValuesObject(500, System.Drawing.Color.Red)
            };

            AGCenabled = true;
            BoardType = 10;
            BoardRevStr = "01";
            BoardRev = 12;

            Rev = new ClassDef.MinMax(0, 3);

            CompileTime = "14:52:14 Sep 14 2015";
            AnalogsEnabled = 0xff;
            Analogs = new AnalogClass[MAX_ANALOGS];
            for (sbyte i = 0; i < MAX_ANALOGS; i++)
                Analogs[i] = new AnalogClass(i);

            AnalogInputType = 0;
            AnalogIn = 0;
            AnalogScaledOut = 0;

            NameLimit = 40;
            Name = "";

            FaultMask = 0;
            FilterMask = 0xFFFF;            // all constituents active no averaging
            ThermZero = 0;
            ThermZeroLimit = new ClassDef.MinMax(-1000, 1000);

            TempAdjust = 0.0f;
            TempAdjustLimit = new ClassDef.MinMax(10, 50);

            CoolerTarget = 20.0f;
            CoolerTargetLimit = new ClassDef.MinMax(-10, 30);

            TECenabled = false;

            SpanLimit = new ClassDef.MinMax();
            ZeroLimit = new ClassDef.MinMax();
            TSpanLimit = new ClassDef.MinMax();
            TZeroLimit = new ClassDef.MinMax();

            Wavelength = new string[6];
            Wavelength[0] = "1.94 um";
            Wavelength[1] = "1.82 um";
            Wavelength[2] = "2.10 um";
            Wavelength[3] = "1.65 um";
            Wavelength[4] = "2.20 um";
            Wavelength[5] = "2.30 um";

            FixedGainLimits = new ClassDef.MinMax(1, 32);

            FixedGain = 1;
            AGCstatus = string.Empty;

            PreGain = 0;

            MotorRPM = 1200;

            RPM_TargetLimits = new ClassDef.MinMax(1500, 2500);
            RPM_Target = 1750;

            Status = 0x0100;

            Com0Type = 2;
            CommsFormat = "RS-485";

            PhotocellsEnabled = (0x03);       // photocells enabled by default
            PhotocellInputFunction = (0x00);  // bit 0 = freeze on, bit 1 = freeze during transition

            BenchTime = 2;

            Sampler = new SamplerObject();

            PrecisionLimit = new ClassDef.MinMax(0, 3);
            Precision = new byte[] { 1, 1, 1, 1 };

            ConstantLimits = new ClassDef.MinMax(-2, 2);
        }
    }

    /// <summary>
    /// One product calibration of the sensor: its name, offset, log path, the mask of enabled
    /// constituents and a calibration for each of the four constituents.
    /// </summary>
    public class ProdCalClass
    {
        public byte ConstituentMask;
        public string Name;
        public float Offset;
        public string LogPath;
        public CalStructure[] Constituent = new CalStructure[4];

        public ProdCalClass(int i)
        {
            Name = "NEW PRODUCT(" + i.ToString() + ")";
            ConstituentMask = (0x0f);
            LogPath = string.Empty;
            for (int j = 0; j < 4; j++)
                Constituent[j] = new CalStructure();
        }
    }
}
