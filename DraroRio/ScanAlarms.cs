/*
 * Holds alarm and warning thresholds, a range and a target for each channel, and colours a
 * WinForms control by the band a reading falls in. ScanAlarms builds one Alarms object per channel
 * with default limits, which SetAlarms can later replace from a ChannelClass. UpdateControl then
 * checks a value against the warning pair first and the alarm pair second. Each Alarms holds four
 * AlarmLine entries indexed by the AlarmHi, AlarmLo, WarnHi and WarnLo properties, and
 * StatusColours supplies a bright and a dark colour for each state.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using DraroRio.UnitStructures;

namespace DraroRio
{
    /// <summary>
    /// One threshold value with the primary and secondary colour drawn for it.
    /// </summary>
    public class AlarmLine
    {
        public double Value;
        public Color  Colour;
        public Color  Colour2;

        public AlarmLine(){}
    }

    public class Alarms
    {
        public AlarmLine[] Line;
        public Color       OkayColour;
        public Color       OkayColour2;

        public Alarms() 
        {
            // Four lines, indexed by ScanAlarms' AlarmHi (0), AlarmLo (1), WarnHi (2) and WarnLo
            // (3).
            Line = new AlarmLine[4];
            for (int i = 0; i < Line.Length; i++) { Line[i] = new AlarmLine(); }

            OkayColour = StatusColours.Okay;
            OkayColour2 = StatusColours.Okay2;   
        }
    }

    public static class StatusColours
    {
        public static Color Okay     { get { return Color.LimeGreen; } }
        public static Color Okay2    { get { return Color.DarkGreen; } }
        public static Color Alarm    { get { return Color.Red; } }
        public static Color Alarm2   { get { return Color.DarkRed; } }
        public static Color Warning  { get { return Color.Yellow; } }
        public static Color Warning2 { get { return Color.DarkOrange; } }
    }

    public class ScanAlarms
    {

        /// <summary>
        /// Sets the length of Values, Range and Target, so channel indices must be below it.
        /// </summary>
        private byte MaxChannels;
        
        public Alarms[]         Values;
        public ClassDef.HiLo[]  Range;
        public float[]          Target;

        public byte CHANNEL_1 { get { return 0; } }
        public byte CHANNEL_2 { get { return 1; } }
        public byte CHANNEL_3 { get { return 2; } }
        /// <summary>
        /// These indices select entries of Alarms.Line.
        /// </summary>
        public byte AlarmHi   { get { return 0; } }
        public byte AlarmLo   { get { return 1; } }
        public byte WarnHi    { get { return 2; } }
        public byte WarnLo    { get { return 3; } }

        public ScanAlarms(byte maxChannels)
        {
            MaxChannels = maxChannels;

            Initialise_Values();
        }

        private void Initialise_Values()
        {
            Values = new Alarms[MaxChannels];
            Range = new ClassDef.HiLo[MaxChannels];
            Target = new float[MaxChannels];

            for (byte ch = 0; ch < MaxChannels; ch++)
            {
                Values[ch] = new Alarms();

                // The defaults give a 0 to 10 range with target 5, a warning band of 4 to 6 and an
                // alarm band of 3 to 7, so the warning limits sit inside the alarm limits.
                Range[ch].Hi     = 10.0f;
                Range[ch].Lo     =  0.0f;
                Target[ch]        =  5.0f;

                // This replaces the AlarmLine already created by the Alarms constructor.
                Values[ch].Line[0] = new AlarmLine(); // Ax
                Values[ch].Line[0].Value   = 7.0f;
                Values[ch].Line[0].Colour  = StatusColours.Alarm;
                Values[ch].Line[0].Colour2 = StatusColours.Alarm2;

                Values[ch].Line[1] = new AlarmLine(); // Ac
                Values[ch].Line[1].Value   = 3.0f;
                Values[ch].Line[1].Colour  = StatusColours.Alarm;
                Values[ch].Line[1].Colour2 = StatusColours.Alarm2;


                Values[ch].Line[2] = new AlarmLine(); // Wx
                Values[ch].Line[2].Value   = 6.0f;
                Values[ch].Line[2].Colour  = StatusColours.Warning;
                Values[ch].Line[2].Colour2 = StatusColours.Warning2;

                Values[ch].Line[3] = new AlarmLine(); // Wc
                Values[ch].Line[3].Value   = 4.0f;
                Values[ch].Line[3].Colour  = StatusColours.Warning;
                Values[ch].Line[3].Colour2 = StatusColours.Warning2;
            }
        }

        public void UpdateControl(Control ctrl, float fltValue, int channel, int intPrecision = 1)
        {
            // The colour starts as Alarm, so a channel at or above MaxChannels, or a value outside
            // both bands, is shown in the alarm colour.
            Color M_Colour = StatusColours.Alarm;

            if (channel < MaxChannels)
            {
                // Both bounds are exclusive. With the defaults, 5.0 is Okay, 6.0 fails this test
                // but passes the next and is Warning, and 7.0 stays Alarm.
                if (fltValue > Values[channel].Line[WarnLo].Value && fltValue < Values[channel].Line[WarnHi].Value)
                {
                    M_Colour = StatusColours.Okay;
                }
                else 
                if (fltValue > Values[channel].Line[AlarmLo].Value && fltValue < Values[channel].Line[AlarmHi].Value)
                {
                    M_Colour = StatusColours.Warning;
                }
            }

            ctrl.ForeColor  = M_Colour;
            // The precision becomes a fixed-point format: 2 gives "F2", so 5.678 shows as 5.68 in
            // the current culture.
            ctrl.Text       = fltValue.ToString("F" + intPrecision.ToString(), CultureInfo.CurrentCulture);
            ctrl.Invalidate();
        }

        /// <summary>
        /// This copies the range, the target, the Alarm limits into AlarmHi and AlarmLo, and the
        /// Alert limits into WarnHi and WarnLo. Channel is not checked against MaxChannels, so an
        /// index past the arrays throws IndexOutOfRangeException.
        /// </summary>
        public void SetAlarms(byte Channel, ChannelClass ChanAlarms)
        {
            Range[Channel].Hi = ChanAlarms.Range.Hi;
            Range[Channel].Lo = ChanAlarms.Range.Lo;
            Target[Channel] = ChanAlarms.Target;
            Values[Channel].Line[AlarmHi].Value = ChanAlarms.Alarm.Hi;
            Values[Channel].Line[AlarmLo].Value = ChanAlarms.Alarm.Lo;
            Values[Channel].Line[WarnHi].Value = ChanAlarms.Alert.Hi;
            Values[Channel].Line[WarnLo].Value = ChanAlarms.Alert.Lo;
           
        }
    }
}
