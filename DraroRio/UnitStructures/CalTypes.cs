namespace DraroRio.UnitStructures
{
    /// <summary>
    /// The value of a calibration a request reads or writes (the sensor's command name).
    /// </summary>
    public enum CalValType
    {
        PROD,
        SPAN,
        ZERO,
        OFSET,
        RNGHI,
        RNGLO,
        ALRHI,
        ALRLO,
        ALEHI,
        ALELO,
        TSPAN,
        TZERO
    }

    /// <summary>
    /// Which constituent of which calibration a request is for, with the value written
    /// (NaN for a read), kept with the request for its reply.
    /// </summary>
    public class ConstitCalPair
    {
        public sbyte Constituent;
        public int CalIndex;
        public float NewValue;

        public ConstitCalPair(sbyte Constituent, int CalIndex, float NewValue = float.NaN)
        {
            this.Constituent = Constituent;
            this.CalIndex = CalIndex;
            this.NewValue = NewValue;
        }
    }

    /// <summary>
    /// A constituent to enable or disable in a calibration (CEF), kept with the request.
    /// </summary>
    public class ConstitEnable
    {
        public int Calibration;
        public sbyte Constituent;
        public bool Enable;
    }

    /// <summary>
    /// A whole product calibration as the sensor sends it in one binary block (PRODCAL_OBJ).
    /// </summary>
    public class CalStruct
    {
        public string ProductText = string.Empty;
        public float Offset;
        public float[] Span = new float[4];
        public float[] Zero = new float[4];
        public float[] RangeHi = new float[4];
        public float[] RangeLo = new float[4];
        public float[] AlarmHi = new float[4];
        public float[] AlarmLo = new float[4];
        public float[] AlertHi = new float[4];
        public float[] AlertLo = new float[4];

        /// <summary>
        /// Fills the calibration from the block's values: the name (40 bytes of text, zero
        /// padded), the offset, then span, zero, range hi and lo, alarm hi and lo and alert hi and
        /// lo of the four constituents, each a big-endian float. Returns the number of values read.
        /// </summary>
        public int ParseStream(byte[] bytValues)
        {
            const int NameLength = 40;
            int intCount = 0;
            if (bytValues.Length < NameLength) return intCount;
            ProductText = System.Text.Encoding.ASCII.GetString(bytValues, 0, NameLength).TrimEnd('\0', ' ');
            intCount++;
            int inx = NameLength;
            if (inx + 4 > bytValues.Length) return intCount;
            Offset = ReadSingleBE(bytValues, inx);
            inx += 4;
            intCount++;
            foreach (float[] arr in new float[][] { Span, Zero, RangeHi, RangeLo, AlarmHi, AlarmLo, AlertHi, AlertLo })
            {
                for (int i = 0; i < arr.Length && inx + 4 <= bytValues.Length; i++, inx += 4, intCount++)
                    arr[i] = ReadSingleBE(bytValues, inx);
            }
            return intCount;
        }

        private static float ReadSingleBE(byte[] bytValues, int inx)
        {
            byte[] bytFloat = { bytValues[inx + 3], bytValues[inx + 2], bytValues[inx + 1], bytValues[inx] };
            return System.BitConverter.ToSingle(bytFloat, 0);
        }
    }
}
