/*
 * Holds the calibration, alarm, alert and range values for one unit, plus a flag that enables or
 * disables it.
 */
namespace DraroRio.UnitStructures
{
    public class CalStructure
    {
        public float Zero;
        public float Span;
        public float AlarmHi;
        public float AlarmLo;
        public float AlertHi;
        public float AlertLo;
        public float RangeHi;
        public float RangeLo;
        public bool Enabled;

        public CalStructure()
        {
            // A new instance starts with fixed defaults, and the alarm limits lie outside the
            // alert limits.
            Zero = -20;
            Span = 25;
            AlarmHi = 90;
            AlarmLo = 10;
            AlertHi = 80;
            AlertLo = 20;
            RangeHi = 100;
            RangeLo = 0;
            Enabled = true;
        }
    }
}
