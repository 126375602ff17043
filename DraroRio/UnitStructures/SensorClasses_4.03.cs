using System;


namespace DraroRio.UnitStructures
{
	public class ConstituentValuesCollection
	{
		//collections
		public byte Count;                                                  //how many constituent readings are being taken in the current configuration
		/// <summary>
		/// A fixed four slots, each with its own plot colour; Count says how many are actually in
		/// use and starts at 0.
		/// </summary>
		public ConstituentValuesObject[] Index = new ConstituentValuesObject[4];
		public ConstituentValuesCollection(int Samples)
		{
			Count = (byte)0;

			Index[0] = new ConstituentValuesObject(Samples, System.Drawing.Color.Blue); //blue
			Index[1] = new ConstituentValuesObject(Samples, System.Drawing.Color.Lime); //green
			Index[2] = new ConstituentValuesObject(Samples, System.Drawing.Color.Yellow);
			Index[3] = new ConstituentValuesObject(Samples, System.Drawing.Color.Red);
		}
	}

	public class SensorObject
	{
		// Calibrations
		public ProdCalObject[] CAL;                                                     //calibration container

		public ConstituentValuesCollection Constituent; 

		public bool AGCenabled;                                                 //active agc status
		public int BoardType;                                                  //type of hardware
		public string BoardRevStr;
		public float ThermZero;                                              //heater/cooler zero for temperature control algorithm
		public byte BoardRev;                     //calculated revision number
		public ClassDef.MinMax Rev;        //limits of board revision number
		public string CompileTime;                                              //compile time of sensor software
		public byte AnalogsEnabled;                                             //enabled status of analog inputs
		public float AnalogIn;                                               //analog input value from unit
		public float AnalogScaledOut;                                        //analog output value from unit

		public int NameLimit;                         //name length limits
		public string Name;                             //name

		public ushort FaultMask;                            //software fault enable mask
		public ushort FilterMask;                           //data filter mask
		public ClassDef.MinMax ThermZeroLimit;      //limits on thermistor zero adjustment
		public float TempAdjust;
		public ClassDef.MinMax TempAdjustLimit;     //limits on sensor temperature target
		public float CoolerTarget;
		public ClassDef.MinMax CoolerTargetLimit;   //limits on cooler target
		public bool TECenabled;                                                 //enabled status of thermoelectric cooler

		// Wavelengths
		public string[] Wavelength;

		// Gain Limits
		public ClassDef.MinMax FixedGainLimits;     //limits of fixed gain value

		// AGC & Reading
		public float FixedGain;                                      //agc/fixed gain value
		public string AGCstatus;
		public byte PreGain;                                                    //pregain level of active agc

		// RPM Target
		public int MotorRPM;                                                    //active gear motor RPM
		public ClassDef.MinMax RPM_TargetLimits;   //limits on gear motor target RPM
		public int RPM_Target;

		public ushort Status;       //general status

		// Comms Info
		public string CommsFormat;
		public byte Com0Type;
		public int BaudRate;

		public byte PhotocellsEnabled;                                          //photocell configurtion
		public byte PhotocellInputFunction;                                     //photocell input function
		public int BenchTime;                                               //bench time to be set at startup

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
				// BoardType values other than 0, 16 or 32 give an empty prefix, and the default of
				// 10 is one of them.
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
			// Prefix plus revision string, e.g. type 16 with rev "01" gives "460-035-01".
			get { return BoardTypeStr + BoardRevStr; }
		}

		public byte AnalogInputType { get; set; }                               //type of analog input used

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
						// Any type above 2 is shown as 0-20mA.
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
			// Gives a numeric format such as "F1" or "F3"; the index must be 0 to 3 to fit the
			// Precision array.
			return "F" + Precision[index].ToString();
		}

	public SensorObject()
		{
			Version = "4.03";

			// Calibrations
			CAL = new ProdCalObject[101];
			// 101 calibrations, indexes 0 to 100, matching the frame's recipe count; the index
			// feeds each default name.
			for (int j = 0; j < CAL.Length; j++)
				CAL[j] = new ProdCalObject(j);

			// 500 reading slots for each of the four constituents.
			Constituent = new ConstituentValuesCollection(500);

            AGCenabled = true;
			BoardType = 10;
			BoardRevStr = "01";
            BoardRev = 12;

			Rev = new ClassDef.MinMax(0, 3);

			CompileTime = "14:52:14 Sep 14 2015";
			AnalogsEnabled = 0xff;

			AnalogInputType = 0;
			AnalogIn = 0;
			AnalogScaledOut = 0;

			NameLimit = 40;             // maximum on unit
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

			// The default motor RPM of 1200 is below the 1500 to 2500 target range, while the
			// default target of 1750 is inside it.
			MotorRPM = 1200;

			RPM_TargetLimits = new ClassDef.MinMax(1500, 2500);
			RPM_Target = 1750;

			Status = 0x0100;

			Com0Type = 2;
			CommsFormat = "RS-485";

			// 0x03 turns on the two lowest bits.
			PhotocellsEnabled = (0x03);                                       // photocells enabled by default
			PhotocellInputFunction = (0x00);                                  // bit 0 = freeze on, bit 1 = freeze during transition

			BenchTime = 2;

			Sampler = new SamplerObject();

			PrecisionLimit = new ClassDef.MinMax(0, 3);
			// One decimal place for each of the four constituents, inside the 0 to 3 limit.
			Precision = new byte[] { 1, 1, 1, 1 };

			ConstantLimits = new ClassDef.MinMax(-2, 2);
		}
    }
}
