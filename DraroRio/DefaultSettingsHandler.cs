/*
 * Holds demo default values for ranges, alarm and alert limits, span, zero and damping, plus a
 * recipe type that keeps two values per limit. The recipe constructor fills both slots with
 * literal numbers instead of reading them from the defaults class.
 */
using System.Xml.Serialization;

namespace DraroRio
{
    public static class DemoDefaults
    {
        /// <summary>
        /// These fields are static and not readonly, so any code can change them at runtime for
        /// every later reader.
        /// </summary>
        public static float RANGE_HI = 100.0F;
        public static float RANGE_LO = 0F;
        public static float ALARM_HI = 90F;
        public static float ALARM_LO = 10F;
        public static float ALERT_HI = 80F;
        public static float ALERT_LO = 20F;
        public static float SPAN = 25F;
        public static float ZERO = -20F;
        public static float ANLG_SPAN = 12F;
        public static float ANLG_ZERO = 1F;
        public static float ANLG_ALARM_HI = 90F;
        public static int DAMP = 1;
    }
    //Recipe entity class
    public class Recipe
    {
        /// <summary>
        /// Each array has exactly two entries, index 0 and 1.
        /// </summary>
        public float[] AlarmHi = new float[2], AlarmLo = new float[2],
                        AlertHi = new float[2], AlertLo = new float[2],
                        RangeHi = new float[2], RangeLo = new float[2],
                        Target = new float[2];

        public Recipe()
        {
            // These literals match the DemoDefaults values, but editing DemoDefaults does not
            // change what new Recipe instances receive.
            AlarmHi[0] = 90F;
            AlarmHi[1] = 90F;

            AlarmLo[0] = 10F;
            AlarmLo[1] = 10F;

            AlertHi[0] = 80F;
            AlertHi[1] = 80F;

            AlertLo[0] = 20F;
            AlertLo[1] = 20F;

            RangeHi[0] = 100.0F;
            RangeHi[1] = 100.0F;

            RangeLo[0] = 0F;
            RangeLo[1] = 0F;

            Target[0] = 0F;
            Target[1] = 0F;
        }
    }
}
