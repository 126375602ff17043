/*
 * Holds one chart axis's settings (range, crossing point, intervals, an optional object array, a
 * flag and a format string), all set by one constructor.
 */
using System;

namespace DraroRio.ChartManager
{
    public class AxisSettings
    {
        public float AxisMax { get; set; }
        public float AxisMin { get; set; }
        public float Crossing { get; set; }
        public float MajorInterval { get; set; }
        public float MinorInterval { get; set; }
        public bool DistanceSet { get; set; }
        public Object[] AxisArray { get; set; }
        public string Format { get; set; }

        /// <summary>
        /// Omitted arguments leave AxisArray null, DistanceSet false, AxisMin and Crossing zero,
        /// and Format "F0", the .NET fixed-point pattern with no decimals.
        /// </summary>
        public AxisSettings(float AxisMax, float MajorInterval, float MinorInterval,Object[] AxisArray = null, bool DistanceSet = false
            , float AxisMin = 0, float Crossing = 0, string Format = "F0")
        {
            this.AxisMax = AxisMax;
            this.AxisMin = AxisMin;
            this.MajorInterval = MajorInterval;
            this.MinorInterval = MinorInterval;
            this.DistanceSet = DistanceSet;
            this.AxisArray = AxisArray;
            this.Crossing = Crossing;
            this.Format = Format;
        }
    }
}
