using System;

namespace DraroRio.UnitStructures
{
    /// <summary>
    /// Calibration Datastructure
    /// </summary>
    public class CalObject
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

        public CalObject()
        {
            //Standardise to a 100 scale. This gets scaled to the signal strength.
            Zero = -20f;
            Span = 25f;
            AlarmHi = 90f;
            AlarmLo = 10f;
            AlertHi = 80f;
            AlertLo = 20f;
            RangeHi = 100f;
            RangeLo = 0f;
            Enabled = true;
        }
    }
}
