namespace DraroRio
{
    /// <summary>
    /// Values of the unit's settings that screens compare with what CommsInterface read.
    /// </summary>
    public static class CommsMethods
    {
        /// <summary>
        /// The sensor's operating mode (MODE?, SensorClass.OutputMode): Online 0, Sampler 1,
        /// Bench 2 and RTA 4 as CommsInterface names them; Manual is the one between.
        /// </summary>
        public enum OutputMode { Manual = 3 }
    }
}
