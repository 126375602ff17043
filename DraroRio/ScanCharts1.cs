/*
 * Drives a WinForms Chart that shows up to three measurement channels as zone bar charts or, for
 * channels 2 and 3, as trends, plus a fifth area that carries a movement indicator. Callers
 * construct it with a chart that already holds at least five chart areas and eight series, then
 * call UpdateChartSettings to size the X axes, add titles, bind the stored values and draw alarm
 * lines. UpdateYaxis sets the Y ranges, AddToChart feeds new values, and UpdateDisplay recolours
 * the bars and redraws their value labels. ChartsEnabledMask and ChartLayout are bit masks (1, 3
 * or 7) that decide which of the first three areas exist and which are shown, and a layout change
 * re-runs LayoutCharts. Most methods catch their own exceptions and leave a message in Error,
 * which clears itself on each read.
 */
namespace DraroRio
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Drawing;
    using System.Windows.Forms.DataVisualization.Charting;

    using ImperialMetric;
    using SettingsHandler;

#pragma warning disable SA1401 // Fields must be private
#pragma warning disable SA1201 // Elements must appear in the correct order
#pragma warning disable SA1009 // Closing parenthesis must be spaced correctly
#pragma warning disable SA1025 // Code must not contain multiple whitespace in a row

    /// <summary>
    /// Holds the value, history and X-position arrays for each channel (200 entries each) and maps
    /// them onto chart areas 0 to 2 and their series. GeneralSettings values, keyed by
    /// ConnectionAddress where needed, choose between zone and trend behaviour for channels 2 and
    /// 3.
    /// </summary>
    public class ScanCharts1 : object
    {
        /// <summary>
        /// Number of channels that have stored value, history and X-axis arrays; chart areas 3 and
        /// 4 have none.
        /// </summary>
        private const byte MaxNoOfCharts = 3;
        /// <summary>
        /// Divisors passed to CalculateXinterval: a trend X axis is split into ten major intervals,
        /// a zone or distance axis into four.
        /// </summary>
        private const byte CHART_X_TREND_DIVISOR = 10;
        private const byte CHART_X_ZONES_DIVISOR = 4;

        private const byte CHART1 = 0;
        private const byte CHART2 = 1;
        private const byte CHART3 = 2;
        private const byte CHART4 = 3;
        private const byte CHART5 = 4;

        private const byte IndLeft = 0;
        private const byte IndRight = 1;

        /// <summary>
        /// Supplies the alarm and warning line values and colours per channel row for
        /// PaintAlarmLines and CycleDataPoints.
        /// </summary>
        public ScanAlarms Alarms;

        /// <summary>
        /// Wraps series 3 and 7 and receives the averages passed to UpdateTrendValue.
        /// </summary>
        ScanTrend Trend;

        /// <summary>
        /// X positions per channel, filled by GetXaxisDistanceArray and paired with ChartValues or
        /// ChartHistory in BindArray; entries past the zone count stay null.
        /// </summary>
        private object[][] XaxisArray = new object[MaxNoOfCharts][];

        /// <summary>
        /// Maps each allowed ChartsEnabledMask to the layouts that GetNextChartDisplay cycles
        /// through. Only 1, 3 and 7 are keys, so any other mask makes the ChartsEnabledMask setter
        /// throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<byte, byte[]> ToggleList = new Dictionary<byte, byte[]>()
        {
            { 1, new byte[] { 1 } },
            { 3, new byte[] { 1, 3 } },
            { 7, new byte[] { 1, 3, 7 } },
        };

        /// <summary>
        /// Indexes into ProgressSettings and VerticalLineSettings: the heights for one, two and
        /// three stacked areas, and the Y position of the third area.
        /// </summary>
        private enum ArrIndex : int
        {
            FullHeight = 0,
            HalfHeight = 1,
            ThirdHeight = 2,
            Chart3Top = 3,
        }

        /// <summary>
        /// Backing field of ChartDistanceSet. CalculateXaxisDetails sets it true when it uses a
        /// display width above the minimum, and UpdateChartSettings sets it false when the series
        /// are reinitialised.
        /// </summary>
        public bool _ChartDistanceSet;

        /// <summary>
        /// Base titles written by AddAnnotationsTitle and the suffixes set by AmendTitle, per
        /// channel chart; the displayed title is the two joined together.
        /// </summary>
        private string[] ChartTitleStore = new string[MaxNoOfCharts];
        private string[] ChartTitleSuffix = new string[MaxNoOfCharts];
        /// <summary>
        /// Bits 0, 1 and 2 mark channels 1, 2 and 3 as present; the layout field uses the same bit
        /// pattern for the areas that are visible.
        /// </summary>
        private byte _ChartsEnabledMask = 1;
        private byte _ChartLayout = 1;
        private string _Error = string.Empty;

        /// <summary>
        /// Fallback titles used when UpdateChartSettings gets an empty title; they are overwritten
        /// with the titles actually used.
        /// </summary>
        public string[] ChannelTitle = new string[] { "Channel 1", "Channel 2", "Channel 3" };

        /// <summary>
        /// Zone count per channel. It sets the X maximum (count + 1) and the X positions, and it
        /// sets how many value labels AddAnnotations draws.
        /// </summary>
        public byte[] ChannelValueCount = new byte[] { 20, 20, 20 };

        /// <summary>
        /// Smallest allowed display width; CalculateXaxisDetails treats any larger DisplayWidth as
        /// a width that was changed after start-up.
        /// </summary>
        private double _MinDisplayWidth = Distance.Display_mm(50f);  // 50mm width minimum
        private double _DisplayWidth = Distance.Display_mm(50f);

        public double DisplayWidthRaw = Distance.Display_mm(50f);   // 2 inch

        /// <summary>
        /// Targets from the last UpdateChartSettings call. ResetSeries fills ChartValues with them,
        /// and PaintAlarmLines uses them as the Y axis crossings.
        /// </summary>
        private float Channel1_Target;
        private float Channel2_Target;
        private float Channel3_Target;

        /// <summary>
        /// When true, the next UpdateChartSettings resets the display width and refills all stored
        /// arrays; ResetSeries clears it.
        /// </summary>
        public bool SeriesInitialise = true;

        /// <summary>
        /// X maximum of the top chart: the zone count plus one, or the display width when the X
        /// axis shows distance.
        /// </summary>
        public double TopChartMaximum;

        /// <summary>
        /// 200-entry stored arrays per channel. UpdateChartSettings binds the values to series 0, 1
        /// and 5 and the history to series 2, 4 and 6; AddToChart overwrites them.
        /// </summary>
        public object[][] ChartHistory = new object[MaxNoOfCharts][];
        public object[][] ChartValues = new object[MaxNoOfCharts][];

        public Chart Display;

        /// <summary>
        /// Layout list chosen by ChartsEnabledMask and the current position in it for
        /// GetNextChartDisplay. The index is not reset when the mask changes; the wrap check
        /// handles a shorter list.
        /// </summary>
        private byte[] ToggleChartArray;
        private int ToggleChartIndex;
        private string ConnectionAddress = string.Empty;

        /// <summary>
        /// Decimal places for value labels, indexed by chart area in AddAnnotation.
        /// </summary>
        public byte[] Precision = new byte[] { 1, 1, 1, 1 };

        public byte ChartsEnabledMask
        {
            get
            {
                return this._ChartsEnabledMask;
            }

            // Updates the toggle list and, when the new mask is below the highest area the layout
            // shows, masks the layout down. Example: with layout 7 and mask 1, HighestShown gives
            // 3 and 1 < 3, so ChartLayout becomes 7 & 1 = 1 and the areas are laid out again.
            set
            {
                this._ChartsEnabledMask = value;
                this.ToggleChartArray = this.ToggleList[this._ChartsEnabledMask];
                if (this._ChartsEnabledMask < this.HighestShown(this.ChartLayout))
                {
                    this.ChartLayout &= this._ChartsEnabledMask;
                }
            }
        }

        /// <summary>
        /// Returns one more than the index of the highest set bit among bits 3 to 1, or 0 when none
        /// of them is set; bit 0 is not checked. Examples: 7 gives 3, 3 gives 2, 1 gives 0.
        /// </summary>
        private byte HighestShown(byte b)
        {
            for (int i = 0x03; i > 0; i--)
            {
                if ((0x01 & (b >> i)) == 0x01)
                {
                    return (byte)(i + 0x01);
                }
            }

            return 0x00;
        }

        public byte ChartLayout
        {
            get
            {
                return this._ChartLayout;
            }

            // Only a changed value has any effect. A value above ChartsEnabledMask is replaced by
            // the mask, so areas for absent channels are not shown: with mask 3, setting layout 7
            // stores 3. Each change re-runs LayoutCharts.
            set
            {
                if (value != this._ChartLayout)
                {
                    if (value <= this.ChartsEnabledMask)
                    {
                        this._ChartLayout = value;
                    }
                    else
                    {
                        this._ChartLayout = this.ChartsEnabledMask;
                    }

                    this.LayoutCharts();
                }
            }
        }

        /// <summary>
        /// Reading returns the last message and clears it. Catch blocks that read Error before
        /// writing their own message therefore keep the earlier text and append it to the new one.
        /// </summary>
        public string Error
        {
            get
            {
                string ret = this._Error;
                this._Error = string.Empty;
                return ret;
            }

            set
            {
                this._Error = value;
            }
        }

        public bool ChartDistanceSet
        {
            get
            {
                return this._ChartDistanceSet;
            }

            set
            {
                this._ChartDistanceSet = value;
            }
        }

        public double DisplayWidth
        {
            get
            {
                return this._DisplayWidth;
            }

            set
            {
                // don't allow shorter arc length than 2 inch
                if (value < Distance.Display_mm(50f))  // 50mm width minimum
                {
                    value = Distance.Display_mm(50f);  // 50mm width minimum
                }

                this._DisplayWidth = value;
            }
        }

        /// <summary>
        /// Area heights and the top of the third area, in percent of the chart, used when Tracker
        /// is 2. They are smaller than VerticalLineSettings, and area 4 is shown alongside them.
        /// </summary>
        private readonly float[] ProgressSettings = new float[]
        {
            94f,
            47f,
            31f,
            62f,
        };

        /// <summary>
        /// The same four values for any other Tracker value, where area 4 is hidden. Three areas
        /// split the height into 33-percent bands starting at 0, 33 and 66.
        /// </summary>
        private readonly float[] VerticalLineSettings = new float[]
        {
            100f,
            50f,
            33f,
            66f,
        };

        /// <summary>
        /// Per-area chart type read by ChartType. BottomChartYcrossing overwrites entries 1 and 2
        /// with the constituent type, so entry 0 stays 0 and area 4 reads 2.
        /// </summary>
        private byte[] ChartTypes = new byte[] { 0, 0, 0, 0, 2 };

        private byte _Tracker = 2;
        /// <summary>
        /// Choosing 2 makes LayoutCharts use ProgressSettings, show area 4 and clear area 0's X
        /// strip lines. Any change re-runs the layout.
        /// </summary>
        public byte Tracker
        {
            get
            {
                return this._Tracker;
            }

            set
            {
                if (value != this._Tracker)
                {
                    this._Tracker = value;
                    this.LayoutCharts();
                }
            }
        }

        /// <summary>
        /// Gives each channel 200 slots for X positions, values and history; zone counts and
        /// AddToChart inputs must fit in that size.
        /// </summary>
        private void InitialiseArrays()
        {
            for (int n = 0; n < ScanCharts1.MaxNoOfCharts; n++)
            {
                this.XaxisArray[n] = new object[200];
                this.ChartHistory[n] = new object[200];
                this.ChartValues[n] = new object[200];
            }
        }


        /// <summary>
        /// Per-instance lock object that serialises ShowChartValues calls.
        /// </summary>
        private object LoclLoc = new object();  // Not Static

        /// <summary>
        /// The chart must already hold at least five chart areas and eight series, because fixed
        /// indices up to 4 and 7 are used without checks.
        /// </summary>
        public ScanCharts1(string connectionAddress, Chart prmChart, ScanAlarms prmAlarms, byte tracker)
        {
            this.ConnectionAddress = connectionAddress;
            this.InitialiseArrays();

            this.Alarms = prmAlarms;
            this._Tracker = tracker;
            this.Display = prmChart;
            // Lets the user drag a selection along the X axis of the first four areas.
            this.Display.ChartAreas[(int)MultiChannelReport.CHART1].CursorX.IsUserSelectionEnabled = true;
            this.Display.ChartAreas[(int)MultiChannelReport.CHART2].CursorX.IsUserSelectionEnabled = true;
            this.Display.ChartAreas[(int)MultiChannelReport.CHART3].CursorX.IsUserSelectionEnabled = true;
            this.Display.ChartAreas[(int)MultiChannelReport.CHART4].CursorX.IsUserSelectionEnabled = true;

            // Align the other chart areas with the first chart area
            this.Display.ChartAreas[(int)MultiChannelReport.CHART2].AlignWithChartArea = this.Display.ChartAreas[(int)MultiChannelReport.CHART1].Name;
            this.Display.ChartAreas[(int)MultiChannelReport.CHART3].AlignWithChartArea = this.Display.ChartAreas[(int)MultiChannelReport.CHART1].Name;
            this.Display.ChartAreas[(int)MultiChannelReport.CHART4].AlignWithChartArea = this.Display.ChartAreas[(int)MultiChannelReport.CHART1].Name;
            this.Display.ChartAreas[(int)MultiChannelReport.CHART5].AlignWithChartArea = this.Display.ChartAreas[(int)MultiChannelReport.CHART1].Name;

            // The layout field already holds 1, so this setter call changes nothing; the explicit
            // LayoutCharts call below is what positions the areas.
            this.ChartLayout = 0x01; // Full height
            this.LayoutCharts();

            // Setting the mask fills ToggleChartArray. Until then GetNextChartDisplay would fail
            // on a null array.
            this.ChartsEnabledMask = 0x01;

            // Series 3 and 7 are the ones that EnableMultiChannelSeries turns on for trend-type
            // channels 2 and 3.
            this.Trend = new ScanTrend(new Series[] { this.Display.Series[3], this.Display.Series[7] });
        }

        /// <summary>
        /// Positions areas 0 to 2 for the current layout, taking the height table from Tracker.
        /// Returns false and sets Error if the chart throws.
        /// </summary>
        private bool LayoutCharts()
        {
            try
            {
                float[] LayoutSettings = null;
                if (this._Tracker == 2)
                {
                    // Tracker 2 removes the purple indicator line that ShowMovementIndicatorPurple
                    // adds to area 0.
                    this.Display.ChartAreas[0].AxisX.StripLines.Clear();

                    LayoutSettings = this.ProgressSettings;
                    this.Display.ChartAreas[4].Visible = true;
                }
                else
                {
                    LayoutSettings = this.VerticalLineSettings;
                    this.Display.ChartAreas[4].Visible = false;
                }

                // Only the Y positions of areas 1 and 2 are set here; area 0 keeps its top. Any
                // layout other than 1, 3 or 7 leaves the sizes unchanged.
                switch (this.ChartLayout)
                {
                    case 0x01:  // One chart area, top is full height and replaces all the charts
                        this.Display.ChartAreas[0].Position.Height = LayoutSettings[(int)ArrIndex.FullHeight];
                        this.Display.ChartAreas[1].Visible = false;
                        this.Display.ChartAreas[2].Visible = false;
                        break;

                    // With ProgressSettings both areas are 47 percent high and area 1 starts at
                    // 47, directly below area 0.
                    case 0x03:  // Two chart areas, showing the top two charts
                        this.Display.ChartAreas[0].Position.Height = LayoutSettings[(int)ArrIndex.HalfHeight];
                        this.Display.ChartAreas[1].Position.Height = LayoutSettings[(int)ArrIndex.HalfHeight];
                        this.Display.ChartAreas[1].Position.Y = LayoutSettings[(int)ArrIndex.HalfHeight];
                        this.Display.ChartAreas[1].Visible = true;
                        this.Display.ChartAreas[2].Visible = false;
                        break;

                    // With ProgressSettings the heights are 31 and areas 1 and 2 start at 31 and
                    // 62. With VerticalLineSettings the values are 33, 33 and 66.
                    case 0x07:  // Three chart areas, showing all charts
                        this.Display.ChartAreas[0].Position.Height = LayoutSettings[(int)ArrIndex.ThirdHeight];
                        this.Display.ChartAreas[1].Position.Y = LayoutSettings[(int)ArrIndex.ThirdHeight];
                        this.Display.ChartAreas[1].Position.Height = LayoutSettings[(int)ArrIndex.ThirdHeight];
                        this.Display.ChartAreas[2].Position.Height = LayoutSettings[(int)ArrIndex.ThirdHeight];
                        this.Display.ChartAreas[2].Position.Y = LayoutSettings[(int)ArrIndex.Chart3Top];
                        this.Display.ChartAreas[1].Visible = true;
                        this.Display.ChartAreas[2].Visible = true;
                        break;

                    default:
                        break;
                }

                return true;
            }
            catch (Exception ex)
            {
                this.Error = "Set bottom chart:" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Bit 1 of Mask marks channel 2 and bit 2 marks channel 3. For each channel, constituent
        /// type 0 enables the zone series (1 or 5) and type 1 the trend series (3 or 7), so at most
        /// one of each pair is on. Series 4 and 6 also need LastScanEnabled and a type-0
        /// constituent. Series 0 and 2 are not touched.
        /// </summary>
        private void EnableMultiChannelSeries(byte Mask)
        {
            bool CH2Exists = (Mask & 0x02) == 0x02;
            bool CH3Exists = (Mask & 0x04) == 0x04;

            this.Display.Series[1].Enabled = CH2Exists && (GeneralSettings.SecondConstituentType(this.ConnectionAddress) == 0);
            this.Display.Series[3].Enabled = CH2Exists && (GeneralSettings.SecondConstituentType(this.ConnectionAddress) == 1);
            this.Display.Series[5].Enabled = CH3Exists && (GeneralSettings.ThirdConstituentType(this.ConnectionAddress) == 0);
            this.Display.Series[7].Enabled = CH3Exists && (GeneralSettings.ThirdConstituentType(this.ConnectionAddress) == 1);
            this.Display.Series[4].Enabled = CH2Exists && GeneralSettings.LastScanEnabled && (GeneralSettings.SecondConstituentType(this.ConnectionAddress) == 0);
            this.Display.Series[6].Enabled = CH2Exists && GeneralSettings.LastScanEnabled && (GeneralSettings.ThirdConstituentType(this.ConnectionAddress) == 0);
        }

        /// <summary>
        /// Sets the Y maximum, minimum and major interval of areas 0 to 2 from the channel ranges.
        /// Area 2 reads ChannelRanges[3], so the array needs at least four entries, and entry 2 is
        /// skipped.
        /// </summary>
        public bool UpdateYaxis(ClassDef.ChannelClass[] ChannelRanges)
        {
            try
            {
                int ChartRangeIndex = 0;
                for (int Index = 0; Index < 3; Index++)
                {
                    ChartRangeIndex = Index;
                    if (Index == 2)
                    {
                        ChartRangeIndex = 3;
                    }

                    // The maximum is set first because the minimum is checked against it, and
                    // ChartIntervalCalc reads both back from the axis. Example with rounding on:
                    // Hi 12.3 and Lo 2.7 give 13 and 2, and the interval is round(11 / 5) = 2.
                    this.Display.ChartAreas[Index].AxisY.Maximum = this.RoundYValue(ChannelRanges[ChartRangeIndex].Range.Hi);
                    this.Display.ChartAreas[Index].AxisY.Minimum = this.RoundYValue(ChannelRanges[ChartRangeIndex].Range.Lo, false, this.Display.ChartAreas[Index].AxisY.Maximum);
                    this.Display.ChartAreas[Index].AxisY.Interval = this.ChartIntervalCalc(Index);
                }

                return true;
            }
            catch (Exception ex)
            {
                string Err = this.Error;
                this.Error = "UpdateYaxis:" + ex.Message + Err;
                return false;
            }
        }

        /// <summary>
        /// Replaces the suffix of one title and rebuilds its text from the stored base. Titles is
        /// indexed by position, which matches the area because UpdateChartSettings clears the
        /// titles and re-adds them in area order.
        /// </summary>
        public void AmendTitle(int intArea, string strSuffix)
        {
            this.ChartTitleSuffix[intArea] = strSuffix;

            this.Display.Titles[intArea].Text = this.ChartTitleStore[intArea] + this.ChartTitleSuffix[intArea];
        }

        /// <summary>
        /// For a maximum, a positive value is rounded up when RoundRangeValues is set, and a zero
        /// or negative one becomes 10. For a minimum, a value not below fltCompareValue (the new
        /// maximum) becomes that maximum minus 10; otherwise it is rounded down when rounding is
        /// on. Example: Lo 50 with a maximum of 40 gives 30.
        /// </summary>
        private float RoundYValue(float fltChangeValue, bool blMaximum = true, double fltCompareValue = 0d)
        {
            try
            {
                float fltMax = 0;

                if (blMaximum)
                {
                    if (fltChangeValue > 0)
                    {
                        if (GeneralSettings.RoundRangeValues)
                        {
                            fltMax = (float)Math.Ceiling(fltChangeValue);
                        }
                        else
                        {
                            fltMax = fltChangeValue;
                        }
                    }
                    else
                    {
                        fltMax = 10;
                    }
                }
                else if (fltChangeValue >= fltCompareValue)
                {
                    fltMax = (float)(fltCompareValue - 10d);
                }
                else if (GeneralSettings.RoundRangeValues)
                {
                    fltMax = (int)Math.Floor(fltChangeValue);
                }
                else
                {
                    fltMax = fltChangeValue;
                }

                return fltMax;
            }
            catch (Exception ex)
            {
                this.Error = "ChartTopValue:" + ex.Message;
                return 0f;
            }
        }

        /// <summary>
        /// Splits the Y range into five parts rounded to a whole number, with a floor of 1. An
        /// index outside the areas, or any exception, gives 1. Math.Round rounds halves to even, so
        /// a range of 12.5 gives 2.5, which rounds to 2.
        /// </summary>
        private double ChartIntervalCalc(int intChartArea)
        {
            double Interval = 1;

            try
            {
                if ((intChartArea < Display.ChartAreas.Count) && (intChartArea > -1))
                {
                    double ChartMax = this.Display.ChartAreas[intChartArea].AxisY.Maximum;
                    double ChartMin = this.Display.ChartAreas[intChartArea].AxisY.Minimum;

                    Interval = Math.Round((ChartMax - ChartMin) / 5);

                    if (GeneralSettings.RoundRangeValues)
                    {
                        Interval = Math.Round(Interval);
                    }

                    if (Interval < 1)
                    {
                        Interval = 1;
                    }

                    return Interval;
                }

                return 1;
            }
            catch (Exception)
            {
                return 1;
            }
        }

        /// <summary>
        /// Reconfigures all channel charts. It stores the targets, optionally resets the stored
        /// data, recomputes the X axis and title for each present channel, enables the series and
        /// rebinds the stored values and history. It then redraws the alarm lines and returns
        /// PaintAlarmLines' result. The channel 3 parameters are only used when mask 7 is set.
        /// </summary>
        public bool UpdateChartSettings(
                    byte Zones1, byte Zones2,
                    float prmChannel1Target,
                    float prmChannel2Target,
                    string Title1 = "", string Title2 = "", string Title3 = "",
                    byte Zones3 = 0, float prmChannel3Target = 0f)
        {
            double Maximum2;
            double Maximum3;
            double MinorInterval = 1;
            // Every axis starts as a zone axis titled Zones; trend channels change their own entry
            // below.
            string[] AxisTitle = new string[] { Language.Translate("Zones"), Language.Translate("Zones"), Language.Translate("Zones") };
            bool[] IsZones = new bool[] { true, true, true };

            try
            {
                // Initiliase channel series to a default set of values for the ten chart measurements
                this.Channel1_Target = prmChannel1Target;
                this.Channel2_Target = prmChannel2Target;
                this.Channel3_Target = prmChannel3Target;

                // ResetSeries reads the targets just stored, so they must be assigned first.
                if (this.SeriesInitialise)
                {
                    this.ChartDistanceSet = false;
                    this.DisplayWidth = this._MinDisplayWidth;
                    this.ResetSeries();
                }

                // Example: 20 zones give an X maximum of 21; in distance mode
                // CalculateXaxisDetails replaces it with the display width.
                this.TopChartMaximum = Zones1 + 1;
                MinorInterval = 1;
                // Titles are cleared here and re-added in area order by UpdateChartArea, which
                // AmendTitle relies on.
                this.Display.Titles.Clear();
                this.ChannelValueCount[0] = Zones1;

                // PointWidth is the bar width as a fraction of the point spacing: 1.5 in distance
                // mode, 0.95 otherwise.
                if (GeneralSettings.ChartXaxis == 0x01)
                {
                    this.Display.Series[(int)MultiChannelReport.SERIES_CH1]["PointWidth"] = "1.5";
                    this.Display.Series[(int)MultiChannelReport.SERIES_CH2]["PointWidth"] = "1.5";
                    this.Display.Series[(int)MultiChannelReport.SERIES_CH3]["PointWidth"] = "1.5";
                }
                else
                {
                    this.Display.Series[(int)MultiChannelReport.SERIES_CH1]["PointWidth"] = "0.95";
                    this.Display.Series[(int)MultiChannelReport.SERIES_CH2]["PointWidth"] = "0.95";
                    this.Display.Series[(int)MultiChannelReport.SERIES_CH3]["PointWidth"] = "0.95";
                }

                this.CalculateXaxisDetails(ref this.TopChartMaximum, ref MinorInterval, ref AxisTitle[0], 0, IsZones[0]);

                // Empty titles fall back to the ones stored by the previous call, or to the
                // defaults.
                if (Title1.Length == 0)
                {
                    Title1 = this.ChannelTitle[0];
                }

                if (Title2.Length == 0)
                {
                    Title2 = this.ChannelTitle[1];
                }

                if (Title3.Length == 0)
                {
                    Title3 = this.ChannelTitle[2];
                }

                this.ChannelTitle[0] = Title1;
                this.UpdateChartArea(this.ChannelTitle[0], 0x00, this.TopChartMaximum, MinorInterval, AxisTitle[0], IsZones[0]);

                // MaxNoOfCharts - 2 is 1, so channel 2 is configured for masks 3 and 7.
                if (this.ChartsEnabledMask > MaxNoOfCharts - 2)  // Channel2 present
                {
                    this.ChannelValueCount[1] = Zones2;
                    MinorInterval = 1;

                    if (GeneralSettings.SecondConstituentType(this.ConnectionAddress) == 0)
                    {
                        this.ChannelValueCount[1] = Zones2;
                        Maximum2 = this.ChannelValueCount[1] + 0x01;
                        if (GeneralSettings.SecondConstituentSource(this.ConnectionAddress, -1) > 0)
                        {
                            this.ChannelTitle[1] = Title2;
                        }
                        else
                        {
                            this.ChannelTitle[1] = Title1 + " " + Language.Translate("expanded");
                        }
                    }
                    else
                    {
                        this.ChannelTitle[1] = Title2 + " trend";
                        Maximum2 = GeneralSettings.TrendSamples;
                        AxisTitle[1] = Language.Translate("Sample Time");
                        IsZones[1] = false;
                    }

                    this.CalculateXaxisDetails(ref Maximum2, ref MinorInterval, ref AxisTitle[1], 0x01, IsZones[1]);
                    this.UpdateChartArea(this.ChannelTitle[1], 0x01, Maximum2, MinorInterval, AxisTitle[1], IsZones[1]);

                    // Configure Channel 3
                    if (this.ChartsEnabledMask > MaxNoOfCharts)  // Channel3 present
                    {
                        // Mask 7 is the only allowed mask above 3.
                        this.ChannelValueCount[2] = Zones3;
                        MinorInterval = 1;

                        if (GeneralSettings.ThirdConstituentType(this.ConnectionAddress) == 0)
                        {
                            this.ChannelValueCount[2] = Zones3;
                            Maximum3 = this.ChannelValueCount[2] + 0x01;
                            this.ChannelTitle[2] = Title3;
                        }
                        else
                        {
                            this.ChannelTitle[2] = Title3 + " trend";
                            Maximum3 = GeneralSettings.TrendSamples;
                            AxisTitle[2] = Language.Translate("Sample Time");
                            IsZones[2] = false;
                        }

                        this.CalculateXaxisDetails(ref Maximum3, ref MinorInterval, ref AxisTitle[2], 0x02, IsZones[2]);
                        this.UpdateChartArea(this.ChannelTitle[2], 0x02, Maximum3, MinorInterval, AxisTitle[2], IsZones[2]);
                    }
                }

                // Enabling and binding come last because BindArray reads the current Y ranges and
                // the X positions just computed.
                this.EnableMultiChannelSeries(this.ChartsEnabledMask);

                // Values go to series 0, 1 and 5 and history to series 2, 4 and 6, each paired
                // with its channel's X positions.
                this.BindArray(0, 0, this.ChartValues[0]);
                this.BindArray(1, 1, this.ChartValues[1]);
                this.BindArray(2, 5, this.ChartValues[2]);

                this.BindArray(0, 2, this.ChartHistory[0]);
                this.BindArray(1, 4, this.ChartHistory[1]);
                this.BindArray(2, 6, this.ChartHistory[2]);

                return this.PaintAlarmLines();
            }
            catch (Exception ex)
            {
                string Err = this.Error;
                this.Error = "UpdateChartSettings: " + ex.Message + Err;
                return false;
            }
        }

        /// <summary>
        /// Clamps a stored array to one unit beyond the area's Y range and binds it against that
        /// area's X positions. Example: with Y from 0 to 10, 12 is bound as 11 and -3 as -1.
        /// </summary>
        private void BindArray(byte bytChart, byte bytSeries, object[] SourceArray)
        {
            double dblMax = this.Display.ChartAreas[bytChart].AxisY.Maximum + 1;
            double dblMin = this.Display.ChartAreas[bytChart].AxisY.Minimum - 1;

            object[] NewValues = this.RemoveOverFlow(SourceArray, dblMin, dblMax);

            this.Display.Series[bytSeries].Points.DataBindXY(this.XaxisArray[bytChart], NewValues);
        }

        /// <summary>
        /// Builds a new array of the same length. Null entries stay null, and entries whose text
        /// does not parse as a double become null. Values outside the bounds are replaced by the
        /// bound as a double, and in-range entries keep their original object. Parsing goes through
        /// ToString and double.TryParse in the current culture.
        /// </summary>
        private object[] RemoveOverFlow(object[] SourceArray, double dblMin, double dblMax)
        {
            object[] Local = new object[SourceArray.Length];
            double tstValue;

            for (int Index = 0; Index < SourceArray.Length; Index++)
            {
                if (SourceArray[Index] != null)
                {
                    if (double.TryParse(SourceArray[Index].ToString(), out tstValue))
                    {
                        if (tstValue > dblMax)
                        {
                            Local[Index] = dblMax;
                        }
                        else if (tstValue < dblMin)
                        {
                            Local[Index] = dblMin;
                        }
                        else
                        {
                            Local[Index] = SourceArray[Index];
                        }
                    }
                    else
                    {
                        Local[Index] = null;
                    }
                }
            }

            return Local;
        }

        /// <summary>
        /// In distance mode on a zone axis, sets the X maximum to the display width and the minor
        /// interval to the width per zone, and titles the axis with the distance unit. In every
        /// mode it rebuilds the channel's X positions. Exceptions are swallowed.
        /// </summary>
        private void CalculateXaxisDetails(
                    ref double Maximum, ref double xMinorInterval,
                    ref string Title, int ChannelNo, bool TypeZones)
        {
            try
            {
                double dblDispWidth = 0;
                int MaximumZones = this.ChannelValueCount[ChannelNo];

                // Set the data colum widths depending on unit
                if (GeneralSettings.ChartXaxis == 1 & TypeZones)
                {
                    // A width above the minimum comes from the DisplayWidth setter; otherwise the
                    // last stored width is used. Example: a width of 100 with 20 zones gives a
                    // minor interval of 5 and a maximum of 100.
                    if (this.DisplayWidth > this._MinDisplayWidth)    // Has been changed after start-up
                    {
                        dblDispWidth = this.DisplayWidth;
                        this.ChartDistanceSet = true;
                    }
                    else
                    {
                        dblDispWidth = Distance.Display_mm(GeneralSettings.LastStoredWidth);
                    }

                    Title = Language.Translate("Position") + " (" + Distance.DisplayInches + ")";
                    if (MaximumZones > 0)
                    {
                        xMinorInterval = dblDispWidth / MaximumZones;
                    }
                    else
                    {
                        xMinorInterval = 1;
                    }

                    Maximum = dblDispWidth;
                }

                // Outside distance mode dblDispWidth stays 0, so the first MaximumZones positions
                // become 0.
                this.GetXaxisDistanceArray(ChannelNo, MaximumZones, dblDispWidth);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles a click at the given position. For a zone-type area whose values are not shown
        /// permanently (its DisplayProfileValues bit is clear), it removes that area's value labels
        /// and borders and, if a bar was hit, tries to highlight it. Returns true only when a bar
        /// was hit in such an area.
        /// </summary>
        public bool IsDataPoint(int eX, int eY)
        {
            HitTestResult result = Display.HitTest(eX, eY);
            ScanCharts1.ChartAreaInfo ChAreaInfo = this.GetChartAreaInfo(result);

            if ((ChAreaInfo.Area > -1) &&
                ((GeneralSettings.DisplayProfileValues & ChAreaInfo.AreaMask) == 0x00) &&
                (this.ChartType(ChAreaInfo.Area) == 0x00))
            {
                this.ShowChartValues(false, ChAreaInfo.Area);
                if (result.ChartElementType == ChartElementType.DataPoint)
                {
                    this.HitTestTextAnnotation(result);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Any exception from highlighting is discarded.
        /// </summary>
        private void HitTestTextAnnotation(HitTestResult result)
        {
            try
            {
                this.HighlightSingleValue(result);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clears all 200 positions and puts each zone at the centre of its slice of the width.
        /// Example: a width of 100 and 20 zones give 2.5, 7.5 ... 97.5. More than 200 zones throws
        /// IndexOutOfRangeException, which CalculateXaxisDetails swallows.
        /// </summary>
        private void GetXaxisDistanceArray(int ChannelNo, int zones, double dblWidth)
        {
            Array.Clear(this.XaxisArray[ChannelNo], 0, this.XaxisArray[ChannelNo].Length);
            for (int i = 0; i < zones; i++)
            {
                if (dblWidth > 0)
                {
                    this.XaxisArray[ChannelNo][i] = dblWidth / zones * (i + .5);
                }
                else
                {
                    this.XaxisArray[ChannelNo][i] = 0;
                }
            }
        }

        /// <summary>
        /// Sets one area's X maximum, major and minor grid intervals and axis title, adjusts that
        /// area's target series and adds its title. The major interval divides the range into four,
        /// rounded down to two decimals for distance zones and to whole numbers otherwise; trend
        /// axes use ten parts of the full maximum instead. Exceptions are swallowed, which also
        /// skips the title.
        /// </summary>
        private void UpdateChartArea(string strTitle, byte intChartArea, double Xmaximum,
                                    double MinorInterval, string xAxisTitle ="", bool blZones = true)
        {
            try
            {
                int DegreesOfAccuracy = 0;
                double minInterval = 0;

                if (MinorInterval == 1f)
                {
                    minInterval = 1;    // for some reason one causes a wrap around on the X axis
                }

                if (GeneralSettings.ChartXaxis == 1) // Chart values as distance
                {
                    if (blZones) // If not zones then leave deg of accuracy at default
                    {
                        DegreesOfAccuracy = 2;  // more accurate measurement as they are inches
                    }
                }

                // Example: 20 zones give a maximum of 21 and a minor interval of 1, so (21 - 1) /
                // 4 = 5. A distance axis 100 wide with a minor interval of 5 gives 100 / 4 = 25.
                double MajorInterval = this.CalculateXinterval(Xmaximum - minInterval, DegreesOfAccuracy, ScanCharts1.CHART_X_ZONES_DIVISOR);
                if ((xAxisTitle.Length > 0))
                {
                    this.Display.ChartAreas[intChartArea].AxisX.Title = xAxisTitle;
                }

                switch (intChartArea)
                {
                    case (int)MultiChannelReport.CHART1:
                        this.Display.Series[(int)MultiChannelReport.CHART1_TARGET].Enabled = GeneralSettings.LastScanEnabled;
                        this.Display.Series[(int)MultiChannelReport.CHART1_TARGET].BorderWidth = (int)GeneralSettings.AlarmLineWidth;
                        // Area 4 follows the top chart's X maximum, so the green indicator line
                        // drawn there uses the same X scale.
                        this.Display.ChartAreas[(int)MultiChannelReport.CHART5].AxisX.Maximum = Xmaximum;
                        break;
                    case (int)MultiChannelReport.CHART2:
                        if (GeneralSettings.SecondConstituentType(this.ConnectionAddress) == 1)
                        {
                            // Example: 100 trend samples give a major interval of 10.
                            MajorInterval = this.CalculateXinterval(Xmaximum, DegreesOfAccuracy, ScanCharts1.CHART_X_TREND_DIVISOR);
                        }
                        else // Last Scan
                        {
                            this.Display.Series[(int)MultiChannelReport.CHART2_TARGET].BorderWidth = (int)GeneralSettings.AlarmLineWidth;
                            this.Display.ChartAreas[intChartArea].AxisX.MajorGrid.Enabled = true;
                        }

                        break;
                    case (int)MultiChannelReport.CHART3:
                        if (GeneralSettings.ThirdConstituentType(this.ConnectionAddress) == 1)
                        {
                            MajorInterval = this.CalculateXinterval(Xmaximum, DegreesOfAccuracy, ScanCharts1.CHART_X_TREND_DIVISOR);
                        }
                        else // Last Scan
                        {
                            this.Display.Series[(int)MultiChannelReport.CHART3_TARGET].BorderWidth = (int)GeneralSettings.AlarmLineWidth;
                            this.Display.ChartAreas[intChartArea].AxisX.MajorGrid.Enabled = true;
                        }

                        break;
                }

                this.Display.ChartAreas[intChartArea].AxisX.Maximum = Xmaximum;
                this.Display.ChartAreas[intChartArea].AxisX.Interval = MajorInterval;
                this.Display.ChartAreas[intChartArea].AxisX.MajorGrid.Interval = MajorInterval;
                this.Display.ChartAreas[intChartArea].AxisX.MinorGrid.Interval = MinorInterval;
                this.AddAnnotationsTitle(strTitle, intChartArea);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Creates a bold title named Chart{n}Title and docks it to the area named ChartArea{n+1},
        /// so the chart's area names must follow that pattern. The text is also stored as the base
        /// for AmendTitle.
        /// </summary>
        private void AddAnnotationsTitle(string strChartName, int intChart)
        {
            try
            {
                var anTitle = new Title();
                anTitle.Name = "Chart" + intChart.ToString() + "Title";
                anTitle.Text = strChartName;

                this.ChartTitleStore[intChart] = strChartName;

                anTitle.Font = new Font("Microsoft Sans Serif", GeneralSettings.FontSize, FontStyle.Bold, GraphicsUnit.Point, 0);
                anTitle.ForeColor = Color.FromArgb(GeneralSettings.ChartTitleColor);
                anTitle.DockingOffset = -1;
                this.Display.Titles.Add(anTitle);
                this.Display.Titles[anTitle.Name].DockedToChartArea = "ChartArea" + (intChart + 1).ToString();
            }
            catch (Exception ex)
            {
                this.Error = "AddAnnotationsTitle:" + ex.Message;
            }
        }

        /// <summary>
        /// Clears and redraws the Y strip lines of areas 0 to 2: four dashed lines per area at the
        /// values in Alarms rows 0, 1 and 2, all coloured from row 0 at alpha 180. It also sets
        /// each area's Y crossing to its target, or NaN for trend charts, and records the channel
        /// types in ChartTypes.
        /// </summary>
        private bool PaintAlarmLines()
        {
            string Src = string.Empty;
            try
            {
                Display.ChartAreas[0].AxisY.StripLines.Clear();
                Display.ChartAreas[1].AxisY.StripLines.Clear();
                Display.ChartAreas[2].AxisY.StripLines.Clear();

                Display.ChartAreas[0].AxisY.Crossing = this.Channel1_Target;
                Display.ChartAreas[1].AxisY.Crossing = this.BottomChartYcrossing(1);
                Display.ChartAreas[2].AxisY.Crossing = this.BottomChartYcrossing(2);

                // Four entries are read from each row, so Alarms.Values needs at least three rows
                // of four.
                for (int n = 0; n < 4; n++)
                {
                    Color c1 = this.Alarms.Values[0, n].LineColour;
                    c1 = Color.FromArgb(180, c1.R, c1.G, c1.B);
                    Src = ":Setting target lines 1";

                    Display.ChartAreas[(int)MultiChannelReport.CHART1].AxisY.StripLines.Add(new StripLine()
                    {
                        BorderColor = c1,
                        BorderWidth = (int)GeneralSettings.AlarmLineWidth,
                        BorderDashStyle = ChartDashStyle.Dash,
                        IntervalOffset = this.Alarms.Values[0, n].LineValue,
                    });

                    Src = ":Setting target lines 2";
                    Display.ChartAreas[(int)MultiChannelReport.CHART2].AxisY.StripLines.Add(new StripLine()
                    {
                        BorderColor = c1,
                        BorderWidth = (int)GeneralSettings.AlarmLineWidth,
                        BorderDashStyle = ChartDashStyle.Dash,
                        IntervalOffset = this.Alarms.Values[1, n].LineValue,
                    });

                    Src = ":Setting target lines 3";
                    Display.ChartAreas[(int)MultiChannelReport.CHART3].AxisY.StripLines.Add(new StripLine()
                    {
                        BorderColor = c1,
                        BorderWidth = (int)GeneralSettings.AlarmLineWidth,
                        BorderDashStyle = ChartDashStyle.Dash,
                        IntervalOffset = this.Alarms.Values[2, n].LineValue,
                    });

                    // reset the X axis view position
                    this.Display.ChartAreas[(int)MultiChannelReport.CHART1].AxisX.ScaleView.Position = 10d;
                }

                return true;
            }
            catch (Exception ex)
            {
                Src = this.Error;
                this.Error = "PaintAlarmLines:" + ex.Message + " " + Src;
                return false;
            }
        }

        /// <summary>
        /// Returns the type stored for an area, where 0 means a zone chart; entries 1 and 2 are
        /// refreshed by PaintAlarmLines. Indices outside 0 to 4 throw.
        /// </summary>
        public byte ChartType(int channel)
        {
            return this.ChartTypes[channel];
        }

        /// <summary>
        /// Returns the channel's target as its Y crossing when its constituent type is 0, and NaN
        /// otherwise. Channel 1 means the second channel, and any other value the third.
        /// </summary>
        private float BottomChartYcrossing(byte channel)
        {
            byte TrendType;
            float target;

            if (channel == 1)
            {
                TrendType = GeneralSettings.SecondConstituentType(this.ConnectionAddress);
                target = this.Channel2_Target;
            }
            else
            {
                TrendType = GeneralSettings.ThirdConstituentType(this.ConnectionAddress);
                target = this.Channel3_Target;
            }

            // ChartType and IsDataPoint read this, so they reflect the type seen at the last
            // PaintAlarmLines.
            this.ChartTypes[channel] = TrendType;

            if (TrendType == 0x00)
            {
                return target;
            }

            return float.NaN;
        }

        /// <summary>
        /// Recolours the bars by alarm band, redraws the value labels for all areas, then asks the
        /// chart to repaint.
        /// </summary>
        public void UpdateDisplay()
        {
            this.SetColumnColor();

            this.ShowChartValues();

            this.Display.Invalidate();
        }

        /// <summary>
        /// Channel 1 is always coloured. Channel 2 is coloured only when the layout shows two or
        /// more areas, and channel 3 only for layout 7, each on its zone or trend series according
        /// to the constituent type.
        /// </summary>
        private void SetColumnColor()
        {
            this.CycleDataPoints((byte)MultiChannelReport.SERIES_CH1, this.Alarms.CHANNEL_1);
            if (this.ChartLayout > 0x01)
            {
                if (GeneralSettings.SecondConstituentType(this.ConnectionAddress) == 0)
                {
                    this.CycleDataPoints((byte)MultiChannelReport.SERIES_CH2, this.Alarms.CHANNEL_2);
                }
                else
                {
                    this.CycleDataPoints((byte)MultiChannelReport.SERIES_TREND2, this.Alarms.CHANNEL_2);
                }

                if (this.ChartLayout > 0x03)
                {
                    if (GeneralSettings.ThirdConstituentType(this.ConnectionAddress) == 0)
                    {
                        this.CycleDataPoints((byte)MultiChannelReport.SERIES_CH3, this.Alarms.CHANNEL_3);
                    }
                    else
                    {
                        this.CycleDataPoints((byte)MultiChannelReport.SERIES_TREND3, this.Alarms.CHANNEL_3);
                    }
                }
            }
        }

        /// <summary>
        /// Colours each point of a series by the channel's alarm thresholds using strict
        /// comparisons. Inside the warning band a point is green, otherwise inside the alarm band
        /// it gets the warning colours, otherwise the alarm colours. Example: warning 4 to 6 and
        /// alarm 2 to 8 give green for 5, warning for 7 and alarm for 8. Colours are written only
        /// when they differ.
        /// </summary>
        private bool CycleDataPoints(byte bytSeries, byte bytProfile)
        {
            try
            {
                double alHi = this.Alarms.Values[bytProfile, this.Alarms.AlarmHi].LineValue;
                double alLo = this.Alarms.Values[bytProfile, this.Alarms.AlarmLo].LineValue;
                double waHi = this.Alarms.Values[bytProfile, this.Alarms.WarnHi].LineValue;
                double waLo = this.Alarms.Values[bytProfile, this.Alarms.WarnLo].LineValue;
                double value;

                foreach (DataPoint pnt in this.Display.Series[bytSeries].Points)
                {
                    value = pnt.YValues[0];
                    if (value == Double.NaN)
                    {
                        value = alLo - 1;
                    }

                    if ((value > waLo) && (value < waHi))
                    {
                        if (pnt.Color != Color.LimeGreen)
                        {
                            pnt.Color = Color.LimeGreen;
                            pnt.BackSecondaryColor = Color.DarkGreen;
                        }
                    }
                    else if ((value > alLo) && (value < alHi))
                    {
                        if (pnt.Color != this.Alarms.WarningColor)
                        {
                            pnt.Color = this.Alarms.WarningColor;
                            pnt.BackSecondaryColor = this.Alarms.WarningColor2;
                        }
                    }
                    else
                    {
                        if (pnt.Color != this.Alarms.AlarmColor)
                        {
                            pnt.Color = this.Alarms.AlarmColor;
                            pnt.BackSecondaryColor = this.Alarms.AlarmColor2;
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                this.Error = "CycleDataPoints:" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Advances to the next layout in the toggle list and returns it, wrapping to the start.
        /// Example with mask 7: starting from index 0, successive calls return 3, 7, 1, 3.
        /// </summary>
        public byte GetNextChartDisplay()
        {
            this.ToggleChartIndex++;
            if (this.ToggleChartIndex >= this.ToggleChartArray.Length)
            {
                this.ToggleChartIndex = 0;
            }

            return this.ToggleChartArray[this.ToggleChartIndex];
        }
        /// <summary>
        /// Adds value labels for the first bytNoOfZones points of a series, alternating between two
        /// heights near the top of the area: even points on the higher row, odd points on the
        /// lower. Example: layout 1 with Y from 0 to 10 puts them at 9.4 and 8.8. An unknown layout
        /// leaves both rows at 0.
        /// </summary>
        private void AddAnnotations(string strSeries, int intChart, byte bytNoOfZones)
        {

            try
            {
                double[] offset = new double[0x02];
                double intMax;
                double intPlusMinus;

                double SeriesMin = this.Display.ChartAreas[intChart].AxisY.Minimum;
                double SeriesMax = this.Display.ChartAreas[intChart].AxisY.Maximum;

                double Range = SeriesMax - SeriesMin;

                switch (this.ChartLayout)
                {
                    case 0x01:  // One chart area, top is full height and replaces all the charts
                        offset[0x00] = Range * .94 + SeriesMin;
                        offset[0x01] = Range * .88 + SeriesMin;
                        break;

                    case 0x03:  // Two chart areas, showing the top two charts
                        offset[0x00] = Range * .92 + SeriesMin;
                        offset[0x01] = Range * .8 + SeriesMin;
                        break;

                    case 0x07:  // Three chart areas, showing all charts
                        offset[0x00] = Range * .9 + SeriesMin;
                        offset[0x01] = Range * .72 + SeriesMin;
                        break;

                    default:
                        break;
                }

                for (int Index = 0; Index < bytNoOfZones; Index++)
                {
                    this.AddAnnotation(strSeries, intChart, offset[Index & 0x01], Index);
                }
            }
            catch (Exception ex)
            {
                this.Error = "AddAnnotations:" + ex.Message;
            }
        }

        /// <summary>
        /// Clamps the point's own Y value to the axis range, anchors a white label to it and shows
        /// the unclamped value with Precision[intChart] decimals; 12.345 with precision 1 reads
        /// 12.3. The name is DataPoint plus the area plus a three-digit index, such as
        /// DataPoint1007 for area 1 point 7, and RemoveAnnotations matches on it.
        /// </summary>
        private void AddAnnotation(string strSeries, int intChart, double offset, int sPoint)
        {
            try
            {
                var annotation = new TextAnnotation();
                double tstValue = this.Display.Series[strSeries].Points[sPoint].YValues[0];
                this.Display.Series[strSeries].Points[sPoint].YValues[0] = this.AdjustToRailsRails(tstValue, intChart);
                annotation.AnchorDataPoint = this.Display.Series[strSeries].Points[sPoint];
                annotation.Y = offset;
                annotation.Text = tstValue.ToString("F" + this.Precision[intChart].ToString(), System.Globalization.CultureInfo.CurrentCulture);
                annotation.ForeColor = Color.White;
                annotation.Name = "DataPoint" + intChart.ToString() + sPoint.ToString("D3");
                annotation.Font = new Font("Arial", 12);

                // store values
                Display.Annotations.Add(annotation);
            }
            catch (Exception ex)
            {
                this.Error = "AddAnnotations:" + ex.Message;
            }
        }

        /// <summary>
        /// Limits a value to the area's Y axis range; values inside the range are returned
        /// unchanged.
        /// </summary>
        private double AdjustToRailsRails(double dblVal, int intChart)
        {
            if (dblVal > this.Display.ChartAreas[intChart].AxisY.Maximum)
            {
                return this.Display.ChartAreas[intChart].AxisY.Maximum;
            }
            else if (dblVal < this.Display.ChartAreas[intChart].AxisY.Minimum)
            {
                return this.Display.ChartAreas[intChart].AxisY.Minimum;
            }
            else
            {
                return dblVal;
            }
        }

        /// <summary>
        /// Removes every annotation whose name contains the text. DataPoint plus an area digit
        /// removes only that area's labels, and DataPoint alone removes all value labels.
        /// </summary>
        public bool RemoveAnnotations(string strAnnotName)
        {
            // strAnnotName could be "Series1" or "Series2"
            // If a variable is "Series2" it will also delete series11
            // therefore variable must be returned first

            try
            {
                int Index = 0;
                // The index only advances when nothing was removed, because RemoveAt shifts the
                // next annotation into the same slot.
                while (this.Display.Annotations.Count > Index)
                {
                    if (this.Display.Annotations[Index].Name.Contains(strAnnotName))
                    {
                        this.Display.Annotations.RemoveAt(Index);
                    }
                    else
                    {
                        Index++;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                this.Error = "RemoveAnnotations:" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Builds a name filter from DisplayProfileValues. For 1 it appends 0 when removing and 1
        /// otherwise, and for 2 the reverse. For 3 it returns the bare name when removing and an
        /// empty string otherwise; for any other value, an empty string when removing and the bare
        /// name otherwise.
        /// </summary>
        private string AnnotationRemoveCriteria(string strAnnotationName, bool blRemoveDispProf)
        {
            string strString = string.Empty;
            try
            {
                switch (GeneralSettings.DisplayProfileValues)
                {
                    case 0x01:
                        if (blRemoveDispProf)
                        {
                            strString = strAnnotationName + "0";
                        }
                        else
                        {
                            strString = strAnnotationName + "1";
                        }

                        break;

                    case 0x02:
                        if (blRemoveDispProf)
                        {
                            strString = strAnnotationName + "1";
                        }
                        else
                        {
                            strString = strAnnotationName + "0";
                        }

                        break;

                    case 0x03:
                        if (blRemoveDispProf)
                        {
                            strString = strAnnotationName;
                        }
                        else
                        {
                            // do nothing
                        }

                        break;

                    default:
                        if (blRemoveDispProf)
                        {
                            // do nothing
                        }
                        else
                        {
                            strString = strAnnotationName;
                        }

                        break;
                }

                return strString;
            }
            catch (Exception ex)
            {
                this.Error = "AnnotationRemoveCriteria:" + ex.Message;
                return string.Empty;
            }
        }

        /// <summary>
        /// Removes value labels, from all areas for the default 255 or else from the given area
        /// only, and clears bar borders. When blShow is set, it adds labels for each zone-type
        /// channel whose DisplayProfileValues bit is set: bit 0 for channel 1, bit 1 for channel 2,
        /// bit 2 for channel 3. Example: mask 7 with DisplayProfileValues 5 labels channels 1 and
        /// 3.
        /// </summary>
        public bool ShowChartValues(bool blShow = true, int chartArea = 255)
        {
            // Use a lock to ensure that interrupt routines don't cause errors with the printing etc

            try
            {
                // Removal and re-adding run under the instance lock, so two calls cannot
                // interleave on the annotation collection.
                lock (this.LoclLoc)
                {
                    // For 255 the suffix is empty, so the filter is DataPoint, which every value
                    // label name contains.
                    string Area = chartArea < 0xFF ? Area = chartArea.ToString() : string.Empty;

                    this.RemoveAnnotations("DataPoint" + Area);

                    this.ResetDataPointEdges();
                    if (blShow)
                    {
                        if ((GeneralSettings.DisplayProfileValues & 0x01) == 0x01)
                        {
                            this.AddAnnotations((string)MultiChannelReport.SERIES_NAME_1, (int)MultiChartArea.AREA1, this.ChannelValueCount[0]);
                        }

                        if (this.ChartsEnabledMask > 1) // Channel2 present
                        {
                            if (GeneralSettings.SecondConstituentType(this.ConnectionAddress) == 0 && (GeneralSettings.DisplayProfileValues & 0x02) == 0x02)
                            {
                                this.AddAnnotations(MultiChannelReport.SERIES_NAME_2, (int)MultiChartArea.AREA2, this.ChannelValueCount[1]);
                            }

                            if ((this.ChartsEnabledMask > 3) &&  // Channel3 present
                                (GeneralSettings.ThirdConstituentType(this.ConnectionAddress) == 0 && (GeneralSettings.DisplayProfileValues & 0x04) == 0x04))
                            {
                                this.AddAnnotations(MultiChannelReport.SERIES_NAME_6, (int)MultiChartArea.AREA3, this.ChannelValueCount[2]);
                            }
                        }
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                this.Error = "AddAnnotations:" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Pairs a hit area's index with its single-bit mask, which matches that area's
        /// DisplayProfileValues bit.
        /// </summary>
        public class ChartAreaInfo : object
        {
            public int Area
            {
                get;
                private set;
            }

            public byte AreaMask
            {
                get;
                private set;
            }

            public ChartAreaInfo(int area, byte mask)
            {
                this.Area = area;
                this.AreaMask = mask;
            }
        }

        /// <summary>
        /// An area index of 2 gives mask 4; IsDataPoint ignores indices below 0.
        /// </summary>
        private ScanCharts1.ChartAreaInfo GetChartAreaInfo(HitTestResult result)
        {
            int area = this.Display.ChartAreas.IndexOf(result.ChartArea);
            byte mask = (byte)(1 << area);

            return new ScanCharts1.ChartAreaInfo(area, mask);
        }

        /// <summary>
        /// Highlights a hit bar with a white border of width 2 and adds a value label near the top
        /// of the area, at the upper heights AddAnnotations uses. A bar already at border width 2
        /// is skipped, so it is not labelled twice until ResetDataPointEdges clears it. An unknown
        /// layout puts the label at Y 1.
        /// </summary>
        public bool HighlightSingleValue(HitTestResult result)
        {
            try
            {
                if (result.ChartElementType == ChartElementType.DataPoint)
                {
                    int sPoint = result.PointIndex;
                    double offset = 1;
                    string strSeries = result.Series.Name;
                    int ChartArea = this.Display.ChartAreas.IndexOf(result.ChartArea);

                    double SeriesMin = this.Display.ChartAreas[ChartArea].AxisY.Minimum;
                    double SeriesMax = this.Display.ChartAreas[ChartArea].AxisY.Maximum;
                    double Range = SeriesMax - SeriesMin;
                    if (this.Display.Series[strSeries].Points[sPoint].BorderWidth != 2)
                    {
                        switch (this.ChartLayout)
                        {
                            case 0x01:  // One chart area, top is full height and replaces all the charts
                                offset = Range * .94 + SeriesMin;
                                break;

                            case 0x03:  // Two chart areas, showing the top two charts
                                offset = Range * .92 + SeriesMin;
                                break;

                            case 0x07:  // Three chart areas, showing all charts
                                offset = Range * .9 + SeriesMin;
                                break;

                            default:
                                break;
                        }

                        this.Display.Series[result.Series.Name].Points[sPoint].BorderColor = Color.White;
                        this.Display.Series[result.Series.Name].Points[sPoint].BorderWidth = 2;

                        this.AddAnnotation(strSeries, ChartArea, offset, sPoint);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                this.Error = "HitTestTextAnnotation:" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Type 1 draws the purple line on area 0 and type 2 the green line on area 4; any other
        /// type does nothing and returns false.
        /// </summary>
        public bool ShowMovementIndicator(double Xposition, byte moveType)
        {
            switch (moveType)
            {
                case 0x01:
                    return this.ShowMovementIndicatorPurple(Xposition);
                case 0x02:
                    return this.ShowMovementIndicatorGreen(Xposition);
            }

            return false;
        }

        /// <summary>
        /// Area 4's X axis must have at least two custom labels; when disabled, both are blanked
        /// whatever text was passed.
        /// </summary>
        public void SetIndicators(string strLeft = "", string strRight = "", bool blEnable = true)
        {
            if (blEnable)
            {
                this.Display.ChartAreas[4].AxisX.CustomLabels[0].Text = strLeft;
                this.Display.ChartAreas[4].AxisX.CustomLabels[1].Text = strRight;
            }
            else
            {
                this.Display.ChartAreas[4].AxisX.CustomLabels[0].Text = string.Empty;
                this.Display.ChartAreas[4].AxisX.CustomLabels[1].Text = string.Empty;
            }
        }

        /// <summary>
        /// Replaces area 0's X strip lines with one solid line five wide at Xposition. Calling
        /// Invalidate and then Update repaints the chart at once instead of at the next paint
        /// cycle.
        /// </summary>
        private bool ShowMovementIndicatorPurple(double Xposition)
        {
            try
            {
                this.Display.ChartAreas[0].AxisX.StripLines.Clear();
                this.Display.ChartAreas[0].AxisX.StripLines.Add(new StripLine()
                {
                    BorderColor = Color.BlueViolet,
                    BorderWidth = 5,
                    BorderDashStyle = ChartDashStyle.Solid,
                    IntervalOffset = Xposition,
                });

                this.Display.Invalidate();
                this.Display.Update();

                return true;
            }
            catch (Exception ex)
            {
                this.Error = "ResetDataPointEdges:" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Works like the purple indicator but on area 4, ten wide and green; LayoutCharts does not
        /// clear this line.
        /// </summary>
        private bool ShowMovementIndicatorGreen(double Xposition)
        {
            try
            {
                this.Display.ChartAreas[4].AxisX.StripLines.Clear();
                this.Display.ChartAreas[4].AxisX.StripLines.Add(new StripLine()
                {
                    BorderColor = Color.Green,
                    BorderWidth = 10,
                    BorderDashStyle = ChartDashStyle.Solid,
                    IntervalOffset = Xposition,
                });

                this.Display.Invalidate();
                this.Display.Update();

                return true;
            }
            catch (Exception ex)
            {
                this.Error = "ResetDataPointEdges:" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Sets every bar border back to black with width 0, which also lets HighlightSingleValue
        /// mark those bars again. The channel 2 and 3 series are reset only when the channel is
        /// present, shown by the layout and zone-type.
        /// </summary>
        private bool ResetDataPointEdges()
        {
            try
            {
                foreach (DataPoint pnt in this.Display.Series[(int)MultiChannelReport.SERIES_CH1].Points)
                {  // Remove border
                    pnt.BorderColor = Color.Black;
                    pnt.BorderWidth = 0;
                }

                if (this.ChartsEnabledMask > 1 && this.ChartLayout > 1)  // Channel2 present
                {
                    if (GeneralSettings.SecondConstituentType(this.ConnectionAddress) == 0)
                    {
                        foreach (DataPoint pnt in this.Display.Series[(int)MultiChannelReport.SERIES_CH2].Points)
                        {  // Remove border
                            pnt.BorderColor = Color.Black;
                            pnt.BorderWidth = 0;
                        }
                    }

                    if ((this.ChartsEnabledMask > 3) && (this.ChartLayout > 3) &&
                        GeneralSettings.ThirdConstituentType(this.ConnectionAddress) == 0)
                    {
                        foreach (DataPoint pnt in this.Display.Series[(int)MultiChannelReport.SERIES_CH3].Points)
                        {  // Remove border
                            pnt.BorderColor = Color.Black;
                            pnt.BorderWidth = 0;
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                this.Error = "ResetDataPointEdges:" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Divides the axis range into MajorInterval parts and rounds one part down to DecPoint
        /// decimals; a part below 1 becomes 1. Example: 7.3 / 4 = 1.825 with two decimals gives
        /// 1.82, and 3 / 4 gives 1.
        /// </summary>
        private double CalculateXinterval(double MAX, int DecPoint, byte MajorInterval)
        {
            double Answer = 0;

            try
            {
                double values = MAX / MajorInterval;
                Answer = values >= 1 ? this.RoundDown(values, DecPoint) : 1;

                return Answer;
            }
            catch (Exception ex)
            {
                this.Error = "CalculateXinterval: " + ex.Message;
                return 1d;
            }
        }

        /// <summary>
        /// Truncates toward negative infinity at the given decimal places by scaling, flooring and
        /// scaling back. Example: 1.825 with 2 places becomes 182.5, then 182, then 1.82.
        /// </summary>
        public double RoundDown(double number, int places)
        {
            try
            {
                number *= Math.Pow(10, places);
                number = Math.Floor(number);
                number /= Math.Pow(10, places);
            }
            catch (Exception ex)
            {
                this.Error = "RoundDown: " + ex.Message;
            }

            return number;
        }

        /// <summary>
        /// Fills every stored value with its channel's target (as a float) and every history entry
        /// with 0 (as a double). It then clears SeriesInitialise, so this runs only once until the
        /// flag is set again.
        /// </summary>
        private void ResetSeries()
        {
            for (int index = 0; index < this.ChartValues[0].Length; index++)
            {
                this.ChartValues[0][index] = this.Channel1_Target;
                this.ChartValues[1][index] = this.Channel2_Target;
                this.ChartValues[2][index] = this.Channel3_Target;

                this.ChartHistory[0][index] = (double)0;
                this.ChartHistory[1][index] = (double)0;
                this.ChartHistory[2][index] = (double)0;
            }

            this.SeriesInitialise = false;
        }

        /// <summary>
        /// Copies new values over the start of a channel's stored array and rebinds that series;
        /// entries past the length of arrValues keep their old values. Arrays longer than 200 make
        /// Array.Copy throw, which is reported through Error and a false result. A series number
        /// that matches no case changes nothing and returns true.
        /// </summary>
        public bool AddToChart(byte bytSeries, object[] arrValues)
        {
            try
            {
                switch (bytSeries)
                {
                    case (int)MultiChannelReport.SERIES_CH1:
                        Array.Copy(arrValues, this.ChartValues[0], arrValues.Length);
                        this.BindArray((int)MultiChannelReport.CHART1, (int)MultiChannelReport.SERIES_CH1,
                            this.ChartValues[0]);
                        break;

                    case (int)MultiChannelReport.SERIES_CH2:
                        Array.Copy(arrValues, this.ChartValues[1], arrValues.Length);
                        this.BindArray((int)MultiChannelReport.CHART2, (int)MultiChannelReport.SERIES_CH2,
                            this.ChartValues[1]);
                        break;

                    case (int)MultiChannelReport.SERIES_CH3:
                        Array.Copy(arrValues, this.ChartValues[2], arrValues.Length);
                        this.BindArray((int)MultiChannelReport.CHART3, (int)MultiChannelReport.SERIES_CH3,
                            this.ChartValues[2]);
                        break;

                    case (int)MultiChannelReport.SERIES_HISTORY_CH1_Profile1:
                        Array.Copy(arrValues, this.ChartHistory[0], arrValues.Length);
                        this.BindArray((int)MultiChartArea.AREA1, (int)MultiChannelReport.SERIES_HISTORY_CH1_Profile1,
                            this.ChartHistory[0]);
                        break;

                    case (int)MultiChannelReport.SERIES_HISTORY_CH2_Profile2:
                        Array.Copy(arrValues, this.ChartHistory[1], arrValues.Length);
                        this.BindArray((int)MultiChartArea.AREA2, (int)MultiChannelReport.SERIES_HISTORY_CH2_Profile2,
                            this.ChartHistory[1]);
                        break;

                    case (int)MultiChannelReport.SERIES_HISTORY_CH3_Profile3:
                        Array.Copy(arrValues, this.ChartHistory[2], arrValues.Length);
                        this.BindArray((int)MultiChartArea.AREA3, (int)MultiChannelReport.SERIES_HISTORY_CH3_Profile3,
                            this.ChartHistory[2]);
                        break;
                }

                return true;
            }
            catch (Exception ex)
            {
                this.Error = "AddToTopChart:" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Passes the average to the trend helper and copies its error text when it fails.
        /// </summary>
        public bool UpdateTrendValue(byte bytChannel, float fltAverage)
        {
            try
            {
                if (this.Trend.UpdateTrendValue(bytChannel, fltAverage))
                {
                    return true;
                }
                else
                {
                    this.Error = this.Trend.Error;
                    return false;
                }
            }
            catch (Exception ex)
            {
                this.Error = "UpdateTrendValue:" + ex.Message;
                return false;
            }
        }

        public void ResetTrends()
        {
            this.Trend.Reset(255);
        }
    }

#pragma warning restore SA1009 // Closing parenthesis must be spaced correctly
#pragma warning restore SA1025 // Code must not contain multiple whitespace in a row
#pragma warning restore SA1201 // Elements must appear in the correct order
#pragma warning restore SA1401 // Fields must be private
}
