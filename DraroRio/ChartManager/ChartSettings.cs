/*
 * Holds one chart's settings as plain properties, with every constructor argument optional.
 */
namespace DraroRio.ChartManager
{
    public class ChartSettings
    {
        public ChartSettings(byte maxX = 0, float target = 0f, string title = "", int trendSamples = 0, byte precision = 1)
        {
            MaxX = maxX;
            Target = target;
            Title = title;
            TrendSamples = trendSamples;
            Precision = precision;
        }

        public byte MaxX { get; set; }

        public float Target { get; set; }

        public string Title { get; set; }

        public int TrendSamples { get; set; }

        /// <summary>
        /// Only the constructor sets Precision, so it stays fixed afterwards; it defaults to 1,
        /// while the other values default to zero or empty.
        /// </summary>
        public byte Precision { get; private set; }
    }
}
