using System;

namespace ClassDef
{
    /// <summary>
    /// Lower and upper limit of a setting. A unit sends its limits as "min max" (a "?*" query);
    /// Default is true until real limits are set, so a reply that gave none can be told apart.
    /// </summary>
    public class MinMax
    {
        public float Min;
        public float Max;
        public bool Default;

        public MinMax()
        {
            Default = true;
        }

        public MinMax(float Min, float Max)
        {
            this.Min = Min;
            this.Max = Max;
            Default = false;
        }

        /// <summary>
        /// "min max" in the unit's form, e.g. ToString("F1", CultureInfo.InvariantCulture).
        /// </summary>
        public string ToString(string format, IFormatProvider provider)
        {
            return Min.ToString(format, provider) + " " + Max.ToString(format, provider);
        }
    }

    /// <summary>
    /// A high and a low value (alarm, alert and range of a channel). HI and LO are the values of
    /// the HILO argument of the comms calls.
    /// </summary>
    public struct HiLo
    {
        public const byte LO = 0;
        public const byte HI = 1;

        public float Hi;
        public float Lo;
    }

    /// <summary>
    /// The limits of a high and of a low value.
    /// </summary>
    public class HiLoLimits
    {
        public MinMax Hi = new MinMax();
        public MinMax Lo = new MinMax();
    }

    /// <summary>
    /// One move-and-park position of a recipe (a row of the MandPList grid).
    /// </summary>
    public struct MoveParkStruct
    {
        public MoveParkStruct(float Position) : this()
        {
            this.Position = Position;
        }

        public float Position { get; set; }
    }

    /// <summary>
    /// Scan mode of a frame ("SMODE"). Its values are those of ScanControlState for the same
    /// scan, so a mode converts to the control state the frame runs in.
    /// </summary>
    public enum ScanMode : byte
    {
        Fixed = 3,
        Auto = 4
    }

    /// <summary>
    /// The zone count written to a channel of a recipe, kept with the request for its reply.
    /// </summary>
    public class ZoneTxf
    {
        public int RecipeIndex;
        public int Channel;
        public int ZoneCount;

        public ZoneTxf(int RecipeIndex, int Channel, int ZoneCount)
        {
            this.RecipeIndex = RecipeIndex;
            this.Channel = Channel;
            this.ZoneCount = ZoneCount;
        }
    }
}
