using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using weldaRix.Demo;

namespace DraroRio.Demo
{
    /// <summary>
    /// The NIR sensor (object 1) of a demo unit. ScanEngine starts it, hands it the text commands
    /// and binary messages addressed to object 1, and polls its readings (binary 10/1: four floats,
    /// photocells and the settings checksum) and its status (binary 11/3: status word and sample
    /// mode) for the frame's own scan data.
    /// A value written with "X=..." is kept and read back with "X?...": the leading whole numbers
    /// of the operand (calibration, constituent, channel) select the value, the rest is the value.
    /// A value outside the limits the sensor gives for X ("X?*") is refused with "?2". Each
    /// accepted value moves the settings checksum on.
    /// BENCH takes a bench sample: the sample mode (status 11/3) is 1 (initialising) for the bench
    /// delay ("BDELAY", seconds), 2 (sampling) for the bench time ("BTIME"), then 0 with the
    /// sample's averages ("AVG?n") of the readings the frame measured meanwhile (AddReadings:
    /// shaped by its web position, with noise). GRAB averages in the same way, status bit 15 set
    /// for the grab time ("GTIME").
    /// </summary>
    public class NirSensorEngine : ParseEngine
    {
        #region Local Constants
        /// <summary>
        /// The sensor's commands; the index of a name is its command code.
        /// </summary>
        private static readonly string[] Commands =
        {
            "ABCC", "AGC", "AGCEN", "ALEHI", "ALELO", "ALRHI", "ALRLO", "ANALOC", "ANDET", "ANHI",
            "ANIN", "ANLO", "ANMODE", "ANOUT", "ANREL", "ANSPAN", "ANZERO", "AVG", "BAND", "BDELAY",
            "BENCH", "BOOT", "BREV", "BTEMP", "BTIME", "BTYPE", "C0", "C1", "C2", "C3", "C4", "C5",
            "C6", "CAL", "CALCNT", "CALDEL", "CEF", "CEN", "COMPILETIME", "COOL", "CTARG", "DAMP",
            "DIG", "DIGS", "DRY", "EECLR", "EEPROM", "EMASK", "ERASE", "FGAIN", "FILTER", "FMASK",
            "GAIN", "GRAB", "GSTATE", "GTIME", "HMODE", "I", "INTYPE", "K0", "K1", "K2", "K3", "K4",
            "K5", "K6", "LIN", "MAXSIG", "MODE", "NAME", "NEWCAL", "OFSET", "PCEN", "PCFUNC",
            "PGAIN", "PREC", "PROD", "RESET", "REV", "RPM", "RTA", "RTARG", "SD", "SER", "SINT",
            "SPAN", "TALRHI", "TALRLO", "TDAMP", "TEMP", "THRZERO", "TNAME", "TSPAN", "TUNITS",
            "TZERO", "UNAME", "UNITS", "VCC", "VCCALRH", "VCCALRL", "VER", "VN", "VNALRH", "VNALRL",
            "VP", "VPALRH", "VPALRL", "WAVE", "ZERO",
            "DAC2M", "DAC18M"
        };

        /// <summary>
        /// Readings before the frame shapes them by web position: constituents 0 to 2 and the
        /// total (3). They sit in the middle of the demo recipes' ranges at the curves' average.
        /// </summary>
        private static readonly float[] Readings = { 12.0f, 48.0f, 20.0f, 35.0f };

        /// <summary>
        /// Words in the AGC curve (binary 14/1).
        /// </summary>
        private const int AgcTracePoints = 85;

        /// <summary>
        /// Values the sensor holds before anything is written; any other query answers "0".
        /// </summary>
        private static readonly Dictionary<string, string> DefaultValues = new Dictionary<string, string>()
        {
            { "VER?", "4.03" }, { "BTYPE?", "NIR" }, { "REV?", "A" }, { "BREV?", "A" },
            { "COMPILETIME?", "14:52:14 Sep 14 2015" }, { "UNAME?", "Demo Sensor" },
            { "CAL?", "1" }, { "CALCNT?", "2" }, { "CEF?0", "B" }, { "CEF?1", "B" }, { "CEF?2", "B" },
            { "PROD?0", "Default" }, { "PROD?1", "Paper" }, { "PROD?2", "Board" },
            { "NAME?0", "Moisture" }, { "NAME?1", "Weight" }, { "NAME?2", "Ash" }, { "TNAME?", "Total" },
            { "UNITS?0", "%" }, { "UNITS?1", "gsm" }, { "UNITS?2", "%" }, { "TUNITS?", "%" },
            { "GAIN?", "1" }, { "FGAIN?", "1" }, { "TSPAN?", "1" }, { "DIG?", "2" },
            { "VCC?", "5.02" }, { "VP?", "15.10" }, { "VN?", "-15.05" }, { "TEMP?", "35.2" }, { "BTEMP?", "34.8" },
            { "VCCALRL?", "4.5" }, { "VCCALRH?", "5.5" }, { "VPALRL?", "13.5" }, { "VPALRH?", "16.5" },
            { "VNALRL?", "-16.5" }, { "VNALRH?", "-13.5" }, { "FMASK?", "FFFF" }, { "EMASK?", "FFFF" },
            { "COOL?", "42.5" }, { "RPM?", "3000" }, { "MAXSIG?", "4.1" }, { "GSTATE?", "4" },
            { "ANDET?", "7" }, { "ANHI?0", "100" }, { "ANHI?1", "100" }, { "ANHI?2", "100" },
            { "BTIME?", "5" }, { "BDELAY?", "1" }, { "GTIME?", "3" }
        };

        /// <summary>
        /// Limits replies ("X?*" or "X*"): low and high value, or the longest text.
        /// </summary>
        private static readonly Dictionary<string, string> Limits = new Dictionary<string, string>()
        {
            { "VCC", "4.5 5.5" }, { "VP", "13.5 16.5" }, { "VN", "-16.5 -13.5" },
            { "RNGHI", "-1000 1000" }, { "RNGLO", "-1000 1000" }, { "ALRHI", "-1000 1000" }, { "ALRLO", "-1000 1000" },
            { "ALEHI", "-1000 1000" }, { "ALELO", "-1000 1000" }, { "TALRHI", "-1000 1000" }, { "TALRLO", "-1000 1000" },
            { "SPAN", "-100 100" }, { "TSPAN", "-100 100" }, { "ZERO", "-1000 1000" }, { "TZERO", "-1000 1000" },
            { "C0", "-10000 10000" }, { "C1", "-10000 10000" }, { "C2", "-10000 10000" }, { "C3", "-10000 10000" },
            { "C4", "-10000 10000" }, { "C5", "-10000 10000" }, { "C6", "-10000 10000" },
            { "SINT", "0 3600" }, { "BAND", "0 100" }, { "FGAIN", "0 255" }, { "RTARG", "0 6000" },
            { "FILTER", "0 100" }, { "DIG", "0 4" }, { "REV", "1" }, { "NAME", "20" }, { "UNITS", "6" },
            { "TUNITS", "6" }, { "PROD", "40" },
            { "ANHI", "-1000 1000" }, { "ANLO", "-1000 1000" }, { "DAMP", "0 100" }, { "TDAMP", "0 100" }
        };
        #endregion Local Constants

        private readonly Dictionary<string, int> CommandList = new Dictionary<string, int>();
        private readonly Dictionary<string, string> Values = new Dictionary<string, string>();
        private readonly object ValuesLock = new object();
        private byte SettingsCheckSum;
        private ushort Status;
        private byte SampleMode;
        private readonly float[] SampleSums = new float[Readings.Length];
        private int SampleCount;

        public NirSensorEngine(int UnitID)
            : base(UnitID)
        {
            for (int i = 0; i < Commands.Length; i++)
                CommandList.Add(Commands[i], i);
        }

        public override void StartEngine()
        {
            lock (ValuesLock)
            {
                Values.Clear();
                foreach (KeyValuePair<string, string> kv in DefaultValues)
                    Values.Add(kv.Key, kv.Value);
            }
            SettingsCheckSum = 1;
            Status = 0;
            SampleMode = 0;
            Enabled = true;
        }

        public override void StopEngine()
        {
            Enabled = false;
        }

        /// <summary>
        /// Answers one text command (without its "$1"). Every reply ends with a CR; an unknown
        /// command or a request the command has no answer for replies "?1".
        /// </summary>
        public override byte[] ParseAsciiMessage(string strInMessage)
        {
            string strResponse = "?1";
            try
            {
                strInMessage = strInMessage.TrimEnd(new Char[] { '\r', '\n' });
                ParsedInput parsedInput = ParseOperator(strInMessage, CommandList);
                string strCommand = Commands[parsedInput.Command];

                switch (parsedInput.RequestType)
                {
                    case RequestType.Get:
                        lock (ValuesLock)
                        {
                            if (!Values.TryGetValue(strCommand + "?" + parsedInput.Operand.Trim(), out strResponse))
                                strResponse = "0";
                        }
                        break;

                    case RequestType.Set:
                        strResponse = SetValue(strCommand, parsedInput.Operand);
                        break;

                    case RequestType.Limits:
                        if (!Limits.TryGetValue(strCommand, out strResponse))
                            strResponse = "?1";
                        break;

                    case RequestType.General:
                        // Actions (RESET, NEWCAL, ...): nothing to simulate, but EEPROM reloads
                        // the sensor's defaults, BENCH and GRAB take a sample.
                        if (strCommand == "EEPROM") StartEngine();
                        if (strCommand == "BENCH") StartBench();
                        if (strCommand == "GRAB") StartGrab();
                        strResponse = "0";
                        break;
                }
            }
            catch
            {
                strResponse = "?1";
            }
            return Encoding.UTF8.GetBytes(strResponse + "\r");
        }

        /// <summary>
        /// Reads 10/1 (readings), 11/3 (status) and 14/1 (the AGC curve: 85 words, volts x 819);
        /// any other object answers with no data.
        /// </summary>
        public override byte[] ParseBinaryMessage(byte[] bytMessage)
        {
            BinaryObjectIncluded(bytMessage);
            byte[] bytResponse = new byte[20];
            ushort Index = 0;

            if (BinObj == 10 && BinAttr == 1)
            {
                for (int i = 0; i < Readings.Length; i++)
                    Index = AddToArray(bytResponse, ConvertToBytes(Readings[i]), Index);
                Index = AddToArray(bytResponse, ConvertToBytes((ushort)0), Index);
                Index = AddToArray(bytResponse, ConvertToBytes((ushort)SettingsCheckSum), Index);
            }
            else if (BinObj == 11 && BinAttr == 3)
            {
                Index = AddToArray(bytResponse, ConvertToBytes(Status), Index);
                bytResponse[Index++] = SampleMode;
            }
            else if (BinObj == 14 && BinAttr == 1)
            {
                // The gain settling: the signal rises to 2.5 V.
                bytResponse = new byte[2 * AgcTracePoints];
                for (int i = 0; i < AgcTracePoints; i++)
                    Index = AddToArray(bytResponse, ConvertToBytes((ushort)(819 * 2.5 * (1 - Math.Exp(-i / 12.0)))), Index);
            }
            return PackageArray(bytResponse, Index, 1);
        }

        /// <summary>
        /// Runs a bench sample unless one is running.
        /// </summary>
        private void StartBench()
        {
            if (SampleMode != 0) return;
            int intDelay, intTime;
            lock (ValuesLock)
            {
                int.TryParse(Values["BDELAY?"], NumberStyles.Integer, CultureInfo.InvariantCulture, out intDelay);
                int.TryParse(Values["BTIME?"], NumberStyles.Integer, CultureInfo.InvariantCulture, out intTime);
            }
            SampleMode = 1;
            Task.Run(async () =>
            {
                await Task.Delay(Math.Max(intDelay, 0) * 1000);
                SampleMode = 2;
                await Task.Delay(Math.Max(intTime, 0) * 1000);
                StoreAverages();
                SampleMode = 0;
            });
        }

        /// <summary>
        /// Averages the readings for the grab time ("GTIME", seconds) unless an average is running:
        /// status bit 15 is set meanwhile, and the sample's averages ("AVG?n") are the readings.
        /// </summary>
        private void StartGrab()
        {
            if ((Status & 0x8000) != 0) return;
            int intTime;
            lock (ValuesLock)
                int.TryParse(Values["GTIME?"], NumberStyles.Integer, CultureInfo.InvariantCulture, out intTime);
            Status |= 0x8000;
            Task.Run(async () =>
            {
                await Task.Delay(Math.Max(intTime, 0) * 1000);
                StoreAverages();
                Status &= 0x7FFF;
            });
        }

        /// <summary>
        /// The readings as the frame measured them (its poll of 10/1, shaped by the web position);
        /// a running sample adds them up.
        /// </summary>
        public void AddReadings(float[] Measured)
        {
            if (SampleMode != 2 && (Status & 0x8000) == 0) return;
            lock (ValuesLock)
            {
                for (int i = 0; i < Readings.Length; i++)
                    SampleSums[i] += Measured[i];
                SampleCount++;
            }
        }

        /// <summary>
        /// A finished sample's averages ("AVG?n") are those of the readings measured meanwhile (the
        /// readings when none were).
        /// </summary>
        private void StoreAverages()
        {
            lock (ValuesLock)
            {
                for (int i = 0; i < Readings.Length; i++)
                    Values["AVG?" + i] = (SampleCount > 0 ? SampleSums[i] / SampleCount : Readings[i]).ToString("F3", CultureInfo.InvariantCulture);
                Array.Clear(SampleSums, 0, SampleSums.Length);
                SampleCount = 0;
            }
        }

        /// <summary>
        /// Stores the last part of the operand under the command and its leading whole numbers.
        /// </summary>
        private string SetValue(string strCommand, string strOperand)
        {
            string[] strParts = strOperand.Trim().Split(' ');
            int intIndexParts = 0;
            int intDummy;
            while (intIndexParts < strParts.Length - 1 &&
                   int.TryParse(strParts[intIndexParts], NumberStyles.Integer, CultureInfo.InvariantCulture, out intDummy))
                intIndexParts++;

            string strKey = strCommand + "?" + string.Join(" ", strParts, 0, intIndexParts);
            string strValue = string.Join(" ", strParts, intIndexParts, strParts.Length - intIndexParts);

            string strLimits;
            if (Limits.TryGetValue(strCommand, out strLimits))
            {
                string[] strLoHi = strLimits.Split(' ');
                float fltValue, fltLo, fltHi;
                if (strLoHi.Length == 2 &&
                    float.TryParse(strLoHi[0], NumberStyles.Float, CultureInfo.InvariantCulture, out fltLo) &&
                    float.TryParse(strLoHi[1], NumberStyles.Float, CultureInfo.InvariantCulture, out fltHi))
                {
                    if (!float.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out fltValue) ||
                        fltValue < fltLo || fltValue > fltHi)
                        return PsTemplate.RESPONSE_INVALID_PARAM;
                }
                else if (strValue.Length > int.Parse(strLimits, CultureInfo.InvariantCulture))
                    return PsTemplate.RESPONSE_INVALID_PARAM;
            }

            lock (ValuesLock)
            {
                Values[strKey] = strValue;
            }
            SettingsCheckSum++;
            return PsTemplate.RESPONSE_OK;
        }
    }
}
