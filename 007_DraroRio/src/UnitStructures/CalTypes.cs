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
    }
}
