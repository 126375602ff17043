/*
 * Drives a Windows Forms Chart holding four data chart areas (indices 0 to 3) and a fifth
 * indicator area. It decides which of areas 0 to 2 are visible and how tall they are, scales their
 * axes, and passes clipped sample arrays to each area's series manager. Two byte bitmasks hold the
 * shared state: the enabled mask limits which layouts may be chosen, and the layout mask, through
 * LayoutCharts and SetTracker, sets visibility, heights and the line that MovementIndicator moves.
 * Callers set a type with SetChartType, which builds the SeriesGroup, then call SetAxisX and
 * SetAxisY before Plot and UpdateDisplay draw data. Most methods catch their failures and store
 * them in Error, which is cleared each time it is read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using ImperialMetric;
using System.Configuration;

namespace DraroRio.ChartManager
{
    public class ChartManagerClass
    {
        /// <summary>
        /// Indexes into the height tables that SetTracker returns. The first three entries give the
        /// height of one area when one, two or three areas share the chart; the last gives the Y
        /// position of the third area in the three-area layout.
        /// </summary>
        private enum ArrIndex : int
        {
            FullHeight = 0,
            HalfHeight = 1,
            ThirdHeight = 2,
            Chart3Top = 3
        }

        /// <summary>
        /// The chart must hold at least this many areas plus one. Areas 0 to 3 carry data, and the
        /// area at this index is the indicator strip.
        /// </summary>
        const byte MaxNoOfCharts = 4;
        /// <summary>
        /// Positions of the left and right custom labels on the indicator area's X axis. Both
        /// labels must already exist, because this class addresses them but does not create them.
        /// </summary>
        const byte IndLeft = 0;
        const byte IndRight  = 1;

        /// <summary>
        /// Width used by SetAxisX when it computes the X axis. Values under 50 mm, as converted by
        /// Distance.Display_mm, are raised to that minimum.
        /// </summary>
        public float DisplayWidth
        {
            get { return _DisplayWidth; }
            set { if (value < Distance.Display_mm(50)) { value = Distance.Display_mm(50); } _DisplayWidth = value; }
        }
        private float _DisplayWidth = Distance.Display_mm(50);
        /// <summary>
        /// Public and unclamped, unlike DisplayWidth, whose setter does not touch it.
        /// </summary>
        public float DisplayWidthRaw = Distance.Display_mm(50);
        /// <summary>
        /// Read from area 0's X axis settings each time SetAxisX runs for area 0; until then it
        /// keeps 10.
        /// </summary>
        public float IndicatorMax
        {
            get { return _IndicatorMax; }
        }
        protected float _IndicatorMax = 10;
        /// <summary>
        /// Read alongside IndicatorMax from area 0's X axis settings; starts at 0.
        /// </summary>
        public float IndicatorMin
        {
            get { return _IndicatorMin; }
        }
        protected float _IndicatorMin = 0F;
        public delegate void MovementIndicatorDel(double Xposition);
        public MovementIndicatorDel MovementIndicator; // points to MovementIndicatorGreen, MovementIndicatorPurple or MovementIndicatorNone.

        /// <summary>
        /// Bitmask of the areas allowed to show, with bit 0 for area 0. It starts at 1, and the
        /// setter never lets it become 0.
        /// </summary>
        private byte _ChartsEnabled = 1;

        /// <summary>
        /// Only keys of ToggleList (1, 2, 3, 4 or 7) are accepted without error, since the lookup
        /// throws for any other nonzero value. A value of 0, or an unchanged value, is ignored.
        /// </summary>
        public byte ChartsEnabled
        {
            get { return _ChartsEnabled; }
            set
            {
                if (_ChartsEnabled != value && value > 0)
                {
                    _ChartsEnabled = value;
                    ToggleChartArray = ToggleList[_ChartsEnabled];
                    // A layout mask that shows any chart outside the enabled mask is set to the
                    // enabled mask, so the layout never asks for a chart that has been switched
                    // off by this check.
                    if ((_ChartLayout & ~_ChartsEnabled) != 0)
                    {
                        ChartLayout = _ChartsEnabled;
                    }
                }
            }
        }

        /// <summary>
        /// Counts set bits by clearing the lowest one on each pass. For a mask of 7 the value goes
        /// 7, 6, 4, 0, so the result is 3.
        /// </summary>
        public int NoOfChartsEnabled
        {
            get
            {
                int v = _ChartsEnabled;
                int c = 0;
                for (; v != 0; c++)
                    v &= v - 1;

                return c;
            }
        }

        /// <summary>
        /// Bitmask of the areas currently shown; it is 0 until the constructor assigns a layout.
        /// LayoutCharts acts only on 1, 2, 3, 4 and 7.
        /// </summary>
        private byte _ChartLayout;
        public byte ChartLayout
        {
            get { return _ChartLayout; }
            set
            {
                if (value != _ChartLayout)
                {
                    // Any value that shows a chart outside the enabled mask falls back to the
                    // enabled mask itself rather than being rejected, so the chosen layout must
                    // also be a key of CalcToggleIndex or the next line throws.
                    if ((value & ~_ChartsEnabled) == 0)
                    {
                        _ChartLayout = value;
                    }
                    else
                    {
                        _ChartLayout = _ChartsEnabled;
                    }
                    // The index gives this layout's position in the cycle that GetNextChartDisplay
                    // advances from.
                    ToggleChartIndex = CalcToggleIndex[_ChartLayout];
                    LayoutCharts();
                }
            }
        }
        private string _Error = string.Empty;
        /// <summary>
        /// Reading returns the stored message and clears it, so each error is reported once. Catch
        /// blocks that read it before writing place the older message after the new one.
        /// </summary>
        public string Error
        {
            get { string s = _Error; _Error = string.Empty; return s; }
            set { _Error = value; }
        }
        /// <summary>
        /// The field is public as well as the property. SetAxisY clears it when it restarts a
        /// series.
        /// </summary>
        public bool _ChartDistanceSet = false;
        public bool ChartDistanceSet
        {
            get { return _ChartDistanceSet; }
            set { _ChartDistanceSet = value; }
        }

        /// <summary>
        /// Per-area arrays sized for four areas: the titles as shown, the last X range given to
        /// SetAxisX, and the last sample count given to Plot, which ShowChartValues passes on.
        /// </summary>
        public string[] ChannelTitle = new string[] { "Channel 1", "Channel 2", "Channel 3", "Channel 4" };
        public int[] ChannelAxisX_Range = new int[] { 20, 20, 20, 20 };
        public int[] ChannelYValue_Samples = new int[] { 20, 20, 20, 20 };
        /// <summary>
        /// Selects the movement indicator in SetTracker: 2 for the green line in the indicator
        /// area, 1 for the purple line in area 0, and any other value for none. Changing it re-runs
        /// LayoutCharts.
        /// </summary>
        private byte _Tracker = 2;
        public byte Tracker
        {
            get { return _Tracker; }
            set { if (value != _Tracker) { _Tracker = value; LayoutCharts(); } }
        }

        /// <summary>
        /// Floor passed to the X axis calculation. It is also the width DisplayWidth returns to
        /// when SetAxisY restarts a series.
        /// </summary>
        private float _MinDisplayWidth = Distance.Display_mm(50);

        /// <summary>
        /// X values for each area, replaced by the axis array computed in SetAxisX and handed to
        /// the series manager with every Plot.
        /// </summary>
        private object[][] XaxisArray = new object[4][];

        /// <summary>
        /// Movement lines created in SetTracker. The delegate methods move them once they exist.
        /// </summary>
        private VerticalLineAnnotation VPurp, VGreen;
        /// <summary>
        /// For each enabled mask, the layouts that GetNextChartDisplay cycles through. Example:
        /// with mask 3 the cycle is area 0 alone, then area 1 alone, then both.
        /// </summary>
        private readonly Dictionary<byte, byte[]> ToggleList = new Dictionary<byte, byte[]>
        {
          {1, new byte[]{1}},
          {2, new byte[]{2}},
          {3, new byte[]{1, 2, 3} },
          {4, new byte[]{4}},
          {7, new byte[] {1, 2, 4, 3, 7}}
        };

        /// <summary>
        /// Maps a layout to its position in the longest cycle, the one for mask 7. A layout not
        /// listed here makes the ChartLayout setter throw.
        /// </summary>
        private readonly Dictionary<byte, byte> CalcToggleIndex = new Dictionary<byte, byte>
        {
          {1, 0},
          {2, 1},
          {4, 2},
          {3, 3},
          {7, 4} 
        };

        /// <summary>
        /// Base titles from SetTitle and suffixes from AppendTitle are kept apart, so a new suffix
        /// replaces the old one instead of piling up.
        /// </summary>
        private string[] ChartTitleStore = new string[MaxNoOfCharts];
        private string[] ChartTitleSuffix = new string[MaxNoOfCharts];
        bool _Initialised = false;
        /// <summary>
        /// Area heights and the third area's top, in percent of the chart, indexed by ArrIndex. The
        /// first set is used while the green indicator is shown and leaves part of the chart
        /// unused, for example 94 against 100 for a single area. In the three-area layout the third
        /// area starts at 2 × 31 = 62 or at 2 × 33 = 66.
        /// </summary>
        private readonly  float[] ProgressSettings = new float[] { 94f, 47f, 31f, 62f };
        private readonly float[] NoProgressSettings = new float[] { 100f, 50f, 33f, 66f };
        public bool Initialised { get { return _Initialised; } }

        private Chart Display;
        /// <summary>
        /// One holder per data area, carrying its display type, axis calculators and series
        /// manager.
        /// </summary>
        private ChartAreaHolder[] ChartHolder;
        private ScanAlarms Alarms;
        /// <summary>
        /// Three counters, one for each of areas 0 to 2, updated by reference when SetColumnColor
        /// cycles the data points.
        /// </summary>
        public AlarmCount[] AlarmCounts;

        /// <summary>
        /// The current cycle for the enabled mask and the layout's position in it, both read by
        /// GetNextChartDisplay.
        /// </summary>
        private byte[] ToggleChartArray;
        private int ToggleChartIndex;
        private string ConnectionAddress;

        /// <summary>
        /// Serialises ShowChartValues, so two callers cannot remove and add annotations at the same
        /// time.
        /// </summary>
        private object LoclLoc = new Object();
  
        /// <summary>
        /// Throws unless the chart has at least five areas. User selection along X is enabled on
        /// the data areas only, and areas 1 to 3 are aligned with area 0 so their plot regions line
        /// up. Because the enabled mask is 1 at this point, any layout other than 0 or 1 falls back
        /// to 1. A layout of 0 equals the initial field, so the areas are left unpositioned.
        /// </summary>
        public ChartManagerClass(string connectionAddress, Chart chart, byte tracker, byte layout)
        {
            MovementIndicator = MovementIndicatorNone;
            if (chart.ChartAreas.Count < (MaxNoOfCharts + 1))
            {
                throw new Exception("Wrong number of charts. Four profile charts pluc an indicator chart required");
            }
            ChartHolder = new ChartAreaHolder[MaxNoOfCharts];

            ConnectionAddress = connectionAddress;
            // Set through the field, so LayoutCharts does not run here; the ChartLayout assignment
            // below lays out the chart with this tracker.
            _Tracker = tracker;
            Display = chart;
            for (int i = 0; i < MaxNoOfCharts; i++)
            {
                Display.ChartAreas[i].CursorX.IsUserSelectionEnabled = true;
            }
            Display.ChartAreas[MaxNoOfCharts].CursorX.IsUserSelectionEnabled = false;
            for (int a = 1; a < MaxNoOfCharts; a++)
            {
                Display.ChartAreas[a].AlignWithChartArea = Display.ChartAreas[0].Name;
            }

            // Creates every holder as Disabled with no series manager, so SetChartType must run
            // for an area before that area can be plotted.
            InitialiseArrays();
            // With _ChartsEnabled already 1 this assignment changes nothing, so the toggle
            // sequence is set directly below.
            ChartsEnabled = 1;
            ToggleChartArray = ToggleList[_ChartsEnabled];
            ChartLayout = layout;
            // Counts exist for areas 0 to 2 only, one fewer than the number of data areas.
            AlarmCounts = new AlarmCount[MaxNoOfCharts - 1];
            ResetAlarmCounts();
         }

        /// <summary>
        /// A series manager is built only when the type changes, so calling again with the same
        /// type keeps the existing series. Initialised becomes true after any call, including one
        /// with an unchanged type.
        /// </summary>
        public void SetChartType(int chartArea, ChartDisplayTypes displayType)
        {
            if (displayType != ChartHolder[chartArea].DisplayType)
            {
                ChartHolder[chartArea].SetDisplayType(displayType);
                ChartHolder[chartArea].SeriesGroup = SeriesManagerFactory.GetInstance(ChartHolder[chartArea]);
            }

            _Initialised = true;
        }

        /// <summary>
        /// Indices of 4 or more are ignored. The title is reached by its position in
        /// Display.Titles, whereas SetTitle finds it by name.
        /// </summary>
        public void AppendTitle(int intArea, string strSuffix)
        {
            if (intArea < MaxNoOfCharts)
            {
                ChartTitleSuffix[intArea] = strSuffix;
                ChannelTitle[intArea] = ChartTitleStore[intArea] + ChartTitleSuffix[intArea];
                Display.Titles[intArea].Text = ChannelTitle[intArea];
            }
        }
        /// <summary>
        /// The first call for a chart creates a title named Chart{n}Title, styled from
        /// GeneralSettings and docked to ChartArea{n+1}, so chart 0 docks to ChartArea1. Later
        /// calls only change its text. Errors are stored in Error rather than thrown.
        /// </summary>
        public void SetTitle(int intChart, string strTitleText)
        {
            try
            {
                string name = "Chart" + intChart.ToString() + "Title";
                Title title = Display.Titles.FindByName(name);
                if (title == null)
                {
                    title = new Title();
                    title.Name = name;
                    title.Text = strTitleText;
                    title.Font = new System.Drawing.Font("Microsoft Sans Serif", GeneralSettings.FontSize, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    title.ForeColor = System.Drawing.Color.FromArgb(GeneralSettings.ChartTitleColor);
                    title.DockingOffset = -1;
                    Display.Titles.Add(title);
                    Display.Titles[title.Name].DockedToChartArea = ("ChartArea" + (intChart + 1).ToString());
                }
                else
                {
                    title.Text = strTitleText;
                }
                ChartTitleStore[intChart] = strTitleText;
                ChannelTitle[intChart] = strTitleText;
            }
            catch (Exception e)
            {
                Error = "SetTitle:" + e.Message;
            }
        }

        /// <summary>
        /// A title already held by the area's holder wins. The given text is written to the chart
        /// area only while the holder's title is empty.
        /// </summary>
        public void SetTitleAxisX(int intChart, string strTitleText)
        {
            try
            {
                if (ChartHolder[intChart].AxisX.Title.Length > 0)
                {
                    return;
                }
                Display.ChartAreas[intChart].AxisX.Title = strTitleText;
            }
            catch (Exception e)
            {
                Error = "SetTitleAxisX:" + e.Message;
            }
        }
        /// <summary>
        /// Resets the holder's X axis title, which SetTitleAxisX checks and SetAxisX copies onto
        /// the chart.
        /// </summary>
        public void ResetTitleAxisX(int intChart)
        {
            try
            {
                ChartHolder[intChart].AxisX.ResetTitle();
            }
            catch (Exception e)
            {
                Error = "SetTitleAxisX:" + e.Message;
            }
        }

        /// <summary>
        /// Returns false for a disabled area or on any error. The holder computes the axis from the
        /// range, sample count and display width, and its AxisArray is kept for Plot. Area 0 also
        /// sets the indicator area's X range and the two indicator label spans, each one twentieth
        /// of the range: for a 0 to 100 axis the left label covers 0 to 5 and the right covers 95
        /// to 100. The holder's X title is copied onto the chart last.
        /// </summary>
        public bool SetAxisX(int intChartArea, int MaxX, int Samples)
        {
            try
            {
                AxisSettings axis;
                if (ChartHolder[intChartArea].DisplayType == ChartDisplayTypes.Disabled)
                {
                    return false;
                }
                ChannelAxisX_Range[intChartArea] = MaxX;
                axis = ChartHolder[intChartArea].AxisX.Calculate(MaxX, Samples, DisplayWidth, _MinDisplayWidth, true);
                XaxisArray[intChartArea] = axis.AxisArray;
                if (axis != null)
                {
                    Display.ChartAreas[intChartArea].AxisX.Maximum = axis.AxisMax;
                    Display.ChartAreas[intChartArea].AxisX.Minimum = axis.AxisMin;
                    Display.ChartAreas[intChartArea].AxisX.Interval = axis.MajorInterval;
                    Display.ChartAreas[intChartArea].AxisX.MajorGrid.Interval = axis.MajorInterval;
                    Display.ChartAreas[intChartArea].AxisX.MinorGrid.Interval = axis.MinorInterval;
                    Display.ChartAreas[intChartArea].AxisX.LabelStyle.Format = axis.Format;
                    if (intChartArea == 0)
                    {
                        _IndicatorMax = ChartHolder[intChartArea].AxisX.IndicatorMax;
                        _IndicatorMin = ChartHolder[intChartArea].AxisX.IndicatorMin;
                        Display.ChartAreas[4].AxisX.Maximum = axis.AxisMax;
                        Display.ChartAreas[4].AxisX.Minimum = axis.AxisMin;
                        float dbl = axis.AxisMax - axis.AxisMin;
                        float ff = dbl / 20;
                        Display.ChartAreas[4].AxisX.CustomLabels[IndLeft].FromPosition = axis.AxisMin;
                        Display.ChartAreas[4].AxisX.CustomLabels[IndLeft].ToPosition = axis.AxisMin + ff;
                        Display.ChartAreas[4].AxisX.CustomLabels[IndRight].FromPosition = axis.AxisMax - ff;
                        Display.ChartAreas[4].AxisX.CustomLabels[IndRight].ToPosition = axis.AxisMax;
                    }
                }
                Display.ChartAreas[intChartArea].AxisX.Title = ChartHolder[intChartArea].AxisX.Title;
                return true;
            }
            catch (Exception e)
            {
                string err = Error;
                Error = "UpdateChartSettings: " + e.Message + err;
                return false;
            }

        }

        /// <summary>
        /// Stores the alarms for all areas, then scales Y from the area's alarm range, Lo to Hi,
        /// and its target. If Reset has flagged the series manager, the distance flag is cleared,
        /// DisplayWidth drops to its minimum and the series restarts at the new axis crossing. The
        /// result is that of PaintAlarmLines. A disabled area returns false before any axis change,
        /// but only after Alarms has been replaced.
        /// </summary>
        public bool SetAxisY(int intChartArea, ScanAlarms alarms, bool RoundValues)
        {
            try
            {
                Alarms = alarms;
                if (ChartHolder[intChartArea].DisplayType == ChartDisplayTypes.Disabled)
                {
                    return false;
                }
                AxisSettings axis = ChartHolder[intChartArea].AxisY.Calculate(Alarms.Range[intChartArea].Hi, 0, 0, 0, RoundValues, Alarms.Range[intChartArea].Lo, Alarms.Target[intChartArea]);
                if (axis != null)
                {
                    Display.ChartAreas[intChartArea].AxisY.Maximum = axis.AxisMax;
                    Display.ChartAreas[intChartArea].AxisY.Minimum = axis.AxisMin;
                    Display.ChartAreas[intChartArea].AxisY.Interval = axis.MajorInterval;
                    Display.ChartAreas[intChartArea].AxisY.Crossing = axis.Crossing;
                    Display.ChartAreas[intChartArea].AxisY.LabelStyle.Format = axis.Format;
                }

                if (ChartHolder[intChartArea].SeriesGroup.Initialise)
                {
                    _ChartDistanceSet = false;
                    DisplayWidth = _MinDisplayWidth;
                    ResetSeries(intChartArea);
                }
                
                return PaintAlarmLines(intChartArea);
            }
            catch (Exception e)
            {
                string err = Error;
                Error = "UpdateChartSettings: " + e.Message + err;
                return false;
            }
        }

        /// <summary>
        /// Areas of 4 or more are ignored; the area's series manager must already exist.
        /// </summary>
        public void EnableHistory(int chartArea, bool enable, byte lineWidth)
        {
            if (chartArea < MaxNoOfCharts)
            {
                ChartHolder[chartArea].SeriesGroup.EnableHistory(enable, lineWidth);
            }
        }

        /// <summary>
        /// Sets the text of the two indicator labels whose spans SetAxisX places at the ends of the
        /// indicator axis. Passing false blanks both labels, whatever strings are given.
        /// </summary>
        public void SetIndicators(string strLeft = "", string strRight = "", bool blEnable = true)
        {
            if (blEnable)
            {
                Display.ChartAreas[4].AxisX.CustomLabels[IndLeft].Text = strLeft;
                Display.ChartAreas[4].AxisX.CustomLabels[IndRight].Text = strRight;
            }
            else
            {
                Display.ChartAreas[4].AxisX.CustomLabels[IndLeft].Text = string.Empty;
                Display.ChartAreas[4].AxisX.CustomLabels[IndRight].Text = string.Empty;
            }
        }

        /// <summary>
        /// Handles a pointer at pixel position eX, eY. Only a profile area whose values are not
        /// shown permanently, meaning its bit is clear in GeneralSettings.DisplayProfileValues,
        /// reacts. Its data-point annotations are removed, and if a data point was hit it is
        /// highlighted and true is returned.
        /// </summary>
        public bool IsDataPoint(int eX, int eY)
        {
            HitTestResult result = Display.HitTest(eX, eY);
            ChartAreaInfo chartInfo = GetChartAreaInfo(result);
            if (chartInfo.Area > -1 && (GeneralSettings.DisplayProfileValues & chartInfo.AreaMask) == 0 && (ChartType(chartInfo.Area) == (byte)ChartDataTypes.Profile))
            {
                ShowChartValues(false, chartInfo.Area);
                if (result.ChartElementType == ChartElementType.DataPoint)
                {
                    HitTestTextAnnotation(result);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Values are clipped to one unit beyond the current Y axis. With an axis from 0 to 10, 15
        /// becomes 11 and -3 becomes -1, so out-of-range samples sit just outside the plot. Both
        /// the clipped and the raw arrays go to the series manager while chart updates are
        /// suspended. A null array, or any exception, returns false without touching Error.
        /// </summary>
        public bool Plot(byte chartArea, object[] arrValues, int samples)
        {
            try
            {
                if (arrValues != null)
                {
                    ChannelYValue_Samples[chartArea] = samples;
                    double max = Display.ChartAreas[chartArea].AxisY.Maximum + 1;
                    double min = Display.ChartAreas[chartArea].AxisY.Minimum - 1;
                    object[] arr = RemoveOverFlow(arrValues, min, max);
                    // ResumeUpdates sits in finally, so a throwing PlotValues cannot leave the
                    // chart suspended.
                    Display.Series.SuspendUpdates();
                    try
                    {
                        ChartHolder[chartArea].SeriesGroup.PlotValues(XaxisArray[chartArea], arr, ChannelYValue_Samples[chartArea], arrValues);
                    }
                    finally
                    {
                        Display.Series.ResumeUpdates();
                    }
                    Display.Series.Invalidate();
                    return true;
                }
                return false;
            }
            catch 
            {
                //  ignore bad values.
                return false;
            }
        }

        /// <summary>
        /// Wraps a single value in a one-element array and uses the array overload.
        /// </summary>
        public bool Plot(byte chartArea, float fltValue, int samples)
        {
            object[] values = new object[] { fltValue };
            return Plot(chartArea, values, samples);
        }

        /// <summary>
        /// Removes every annotation whose name contains the given text as a substring. i advances
        /// only when nothing is removed, because RemoveAt shifts the next annotation into slot i.
        /// </summary>
        public bool RemoveAnnotations(string strAnnotName)
        {
            try
            {
                int i = 0;
                while (Display.Annotations.Count > i)
                {
                    if (Display.Annotations[i].Name.Contains(strAnnotName))
                    {
                        Display.Annotations.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                Error = "RemoveAnnotations:" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// A chartArea of 0xff means every area: the name filter becomes just DataPoint, which
        /// matches all data-point annotations, while 2 removes only names containing DataPoint2.
        /// When showing, annotations are then added for areas 0 to 2 whose DisplayProfileValues bit
        /// is set. Area 1 is considered only when the layout number is over 1, and area 2 only when
        /// it is over 3.
        /// </summary>
        public bool ShowChartValues(bool blShow = true, int chartArea = 0xff)
        {
            lock (LoclLoc)
            {
                try
                {
                    string strArea = chartArea < 0xff ? chartArea.ToString() : string.Empty;
                    RemoveAnnotations("DataPoint" + strArea);
                    ResetDataPointEdges();
                    if (blShow)
                    {
                        if ((GeneralSettings.DisplayProfileValues & 1) == 1)
                        {
                            AddAnnotations(0, ChannelYValue_Samples[0]);
                        }
                        if (ChartLayout > 1)
                        {
                            if ((GeneralSettings.DisplayProfileValues & 2) == 2)
                            {
                                AddAnnotations(1, ChannelYValue_Samples[1]);
                            }
                            if (ChartLayout > 3)
                            {
                                if ((GeneralSettings.DisplayProfileValues & 4) == 4)
                                {
                                    AddAnnotations(2, ChannelYValue_Samples[2]);
                                }
                            }
                        }
                    }
                    return true;
                }
                catch (Exception e)
                {
                    Error = "AddAnnotations:" + e.Message;
                    return false;
                }
            }
        }
        /// <summary>
        /// A border width of 2 marks a point as already highlighted, so a second hit on it adds no
        /// second annotation. Otherwise the point gets a white border and an annotation at the
        /// area's top layer height from GetLayersInfo.
        /// </summary>
        private bool HighlightSingleValue(HitTestResult result)
        {
            try
            {
                int pointIndx = result.PointIndex;
                string seriesName = result.Series.Name;
                int channel = Display.ChartAreas.IndexOf(result.ChartArea);
                if (Display.Series[seriesName].Points[pointIndx].BorderWidth != 2)
                {
                    AnnotationDetails layers = GetLayersInfo(channel);
                    Display.Series[result.Series.Name].Points[pointIndx].BorderColor = System.Drawing.Color.White;
                    Display.Series[result.Series.Name].Points[pointIndx].BorderWidth = 2;
                    ChartHolder[channel].SeriesGroup.AddAnnotation(layers.Ylayers[0], pointIndx, layers);
                }
                return true;
            }
            catch (Exception e)
            {
                Error = "HitTestTextAnnotation:" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Flags each existing series manager so that the next SetAxisY for that area restarts its
        /// series, and replaces the alarm counts with new ones.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < MaxNoOfCharts; i++)
            {
                if(ChartHolder[i].SeriesGroup != null)
                {
                    ChartHolder[i].SeriesGroup.Initialise = true;
                }
            }
            ResetAlarmCounts();
        }
        /// <summary>
        /// Restarts the area's series at the Y axis crossing that SetAxisY set, then clears the
        /// restart flag so later SetAxisY calls leave the series alone.
        /// </summary>
        public void ResetSeries(int intChartArea)
        {
            float target = (float)Display.ChartAreas[intChartArea].AxisY.Crossing;
            ChartHolder[intChartArea].SeriesGroup.Reset(1, target);
            ChartHolder[intChartArea].SeriesGroup.Initialise = false;
        }

        public void SetPrecision(int intChartArea, byte bytPrecision)
        {
            ChartHolder[intChartArea].SeriesGroup.SetPrecision(bytPrecision);
        }
        /// <summary>
        /// Forwards to whichever indicator method SetTracker chose; with no tracker the call does
        /// nothing. Always returns true.
        /// </summary>
        public bool SetMovementIndicator(double Xposition)
        {
            MovementIndicator(Xposition);
            return true;
        }

        public void SetTraceWidth(int intChartArea, int intWidth)
        {
            ChartHolder[intChartArea].SeriesGroup.SetTraceWidth(intWidth);
        }


        /// <summary>
        /// Each area starts with a 200-slot X array, which SetAxisX replaces.
        /// </summary>
        private void InitialiseArrays()
        {
            for (int i = 0; i < MaxNoOfCharts; i++)
            {
                XaxisArray[i] = new object[200];
                ChartHolder[i] = new ChartAreaHolder(Display, i, ChartDisplayTypes.Disabled, false);
            }
        }
        /// <summary>
        /// Gets the height table from SetTracker, then sizes and shows areas 0 to 2 for the current
        /// layout, with positions in percent of the chart. Example for layout 7 with tracker 2:
        /// each height is 31, area 1 sits at Y 31 and area 2 at Y 62, while area 0 keeps its Y.
        /// Area 3 is not touched, and a layout outside 1, 2, 3, 4 and 7 changes nothing but the
        /// tracker.
        /// </summary>
        private bool LayoutCharts() 
        {
            try
            {
            // Reset first, so the indicator stays inert unless SetTracker installs a line.
            MovementIndicator = MovementIndicatorNone;
            float[] arrSettings = SetTracker();
            switch (ChartLayout)
            {
                case 1:
                {
                    Display.ChartAreas[0].Position.Height = arrSettings[(int)ArrIndex.FullHeight];

                    Display.ChartAreas[0].Visible = true;
                    Display.ChartAreas[1].Visible = false;
                    Display.ChartAreas[2].Visible = false;

                    break;
                }
                case 2:
                {
                    Display.ChartAreas[1].Position.Height = arrSettings[(int)ArrIndex.FullHeight];
                    Display.ChartAreas[1].Position.Y = 0;

                    Display.ChartAreas[0].Visible = false;
                    Display.ChartAreas[1].Visible = true;
                    Display.ChartAreas[2].Visible = false;
                    break;
                }
                case 3:
                {
                    Display.ChartAreas[0].Position.Height = arrSettings[(int)ArrIndex.HalfHeight];
                    Display.ChartAreas[1].Position.Height = arrSettings[(int)ArrIndex.HalfHeight];
                    Display.ChartAreas[1].Position.Y = arrSettings[(int)ArrIndex.HalfHeight];
                    Display.ChartAreas[0].Visible = true;
                    Display.ChartAreas[1].Visible = true;
                    Display.ChartAreas[2].Visible = false;
                    break;
                }
                case 4:
                {
                    Display.ChartAreas[2].Position.Height = arrSettings[(int)ArrIndex.FullHeight];
                    Display.ChartAreas[2].Position.Y = 0;
                    Display.ChartAreas[0].Visible = false;
                    Display.ChartAreas[1].Visible = false;
                    Display.ChartAreas[2].Visible = true;
                    break;
                }
                case 7:
                {
                    Display.ChartAreas[0].Position.Height = arrSettings[(int)ArrIndex.ThirdHeight];
                    Display.ChartAreas[1].Position.Y = arrSettings[(int)ArrIndex.ThirdHeight];
                    Display.ChartAreas[1].Position.Height = arrSettings[(int)ArrIndex.ThirdHeight];
                    Display.ChartAreas[2].Position.Height = arrSettings[(int)ArrIndex.ThirdHeight];
                    Display.ChartAreas[2].Position.Y = arrSettings[(int)ArrIndex.Chart3Top];
                    Display.ChartAreas[0].Visible = true;
                    Display.ChartAreas[1].Visible = true;
                    Display.ChartAreas[2].Visible = true;
                    break;
                }
            }
            return true;
        }
            catch (Exception e)
            {
                Error = "Set bottom chart:" + e.Message;
                return false;
            }
        }

        #region Tracker
        /// <summary>
        /// Clears every annotation, including data-point labels, so the name checks below always
        /// find the names free and a fresh line is built on each call. Tracker 2 puts a thick green
        /// line on the indicator area's X axis, greys that area and returns the reduced heights.
        /// Tracker 1 makes the indicator area transparent, draws a thin purple line over area 0 and
        /// returns the full heights. Any other value leaves no line.
        /// </summary>
        private float[] SetTracker()
        {
            Display.Annotations.Clear();
            switch (_Tracker)
            {
                case 2:
                    {
                        if (Display.Annotations.IsUniqueName("GREEN1"))
                        {
                            VGreen = new VerticalLineAnnotation();
                            VGreen.AxisX = Display.ChartAreas[4].AxisX;
                            VGreen.AllowMoving = false;
                            VGreen.AllowSelecting = false;
                            VGreen.IsInfinitive = true;
                            VGreen.ClipToChartArea = Display.ChartAreas[4].Name;
                            VGreen.Name = "GREEN1";
                            VGreen.LineColor = System.Drawing.Color.Green;
                            VGreen.LineWidth = 8;
                            VGreen.X = 1;
                            Display.Annotations.Add(VGreen);
                        }
                        Display.ChartAreas[4].BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
                        Display.ChartAreas[4].BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
                        MovementIndicator = MovementIndicatorGreen;
                        return ProgressSettings;
                    }
                case 1:
                    {
                        Display.ChartAreas[4].BackColor = System.Drawing.Color.Transparent;
                        Display.ChartAreas[4].BorderColor = System.Drawing.Color.Transparent;
                        if (Display.Annotations.IsUniqueName("PURP1"))
                        {
                            VPurp = new VerticalLineAnnotation();
                            VPurp.AxisX = Display.ChartAreas[0].AxisX;
                            VPurp.AllowMoving = false;
                            VPurp.AllowSelecting = false;
                            VPurp.IsInfinitive = true;
                            VPurp.ClipToChartArea = Display.ChartAreas[0].Name;
                            VPurp.Name = "PURP1";
                            VPurp.LineColor = System.Drawing.Color.BlueViolet;
                            VPurp.LineWidth = 2;
                            VPurp.X = 1;
                            Display.Annotations.Add(VPurp);
                        }
                        MovementIndicator = MovementIndicatorPurple;
                        return NoProgressSettings;
                    }
                default: //None
                    {
                        Display.ChartAreas[4].BackColor = System.Drawing.Color.Transparent;
                        Display.ChartAreas[4].BorderColor = System.Drawing.Color.Transparent;
                        Display.Annotations.Clear();
                        return NoProgressSettings;
                    }
            }
        }
        /// <summary>
        /// Moves the line along the axis it is bound to, in that axis's units: area 0 for purple,
        /// the indicator area for green.
        /// </summary>
        private void MovementIndicatorPurple(double Xposition)
        {
            VPurp.X = Xposition;
        }
        private void MovementIndicatorGreen(double Xposition)
        {
            VGreen.X = Xposition;
        }
        /// <summary>
        /// Installed when no line exists, so calls through MovementIndicator have no effect.
        /// </summary>
        private void MovementIndicatorNone(double Xposition)
        {

        }

        #endregion

        #region AlarmLines
        /// <summary>
        /// Replaces the area's strip lines with four dashed alarm lines, one for each of Line[0] to
        /// Line[3], placed at the line's value and drawn in its colour at alpha 180 of 255. Needs
        /// Alarms, which SetAxisY sets. On failure the previous Error is appended to the new
        /// message.
        /// </summary>
        private bool PaintAlarmLines(int intChartArea)
        {
            string strP = string.Empty;
            try
            {
                Display.ChartAreas[intChartArea].AxisY.StripLines.Clear();

                for (int i = 0; i < 4; i++)
                {

                    System.Drawing.Color cLine = Alarms.Values[intChartArea].Line[i].Colour;
                    cLine = System.Drawing.Color.FromArgb(180, cLine.R, cLine.G, cLine.B);
                    strP = ":Setting target lines " + 1.ToString();
                    Display.ChartAreas[intChartArea].AxisY.StripLines.Add(new StripLine
                    {
                        BorderColor = cLine,
                        BorderWidth = GeneralSettings.AlarmLineWidth,
                        BorderDashStyle = ChartDashStyle.Dash,
                        IntervalOffset = Alarms.Values[intChartArea].Line[i].Value
                    });
                }
                return true;
            }
            catch (Exception e)
            {
                strP = Error;
                Error = "PaintAlarmLines:" + e.Message + " " + strP;
                return false;
            }
        }
         /// <summary>
         /// Returns the 1-based number of the highest set bit among bits 3 down to 1, or 0 if none
         /// of them is set; bit 0 is not tested. Example: 0b0110 gives 3, and 1 gives 0.
         /// </summary>
         private byte HighestShown(byte b)
        {
             for (int j = (MaxNoOfCharts - 1); j > 0; j--)
            {
                if (((1 << j) & b) == (1 << j))
                {
                    return (byte)(j+1);
                }
            }
            return 0;
        }
        #endregion

        /// <summary>
        /// Builds the layer heights for the area and lets its series manager place the value
        /// annotations; errors go to Error.
        /// </summary>
        private void AddAnnotations(int intChart, double bytNoOfZones)
        {
            try
            {
                AnnotationDetails layerPoints = GetLayersInfo(intChart);
                ChartHolder[intChart].SeriesGroup.AddAnnotations(layerPoints);
            }
            catch (Exception e)
            {
                Error = "AddAnnotations:" + e.Message;
            }
        }

        /// <summary>
        /// Places annotation rows at fractions of the area's Y range above its minimum, using
        /// higher fractions when fewer areas share the chart. Example: an axis from 10 to 60 in
        /// layout 1 gives rows at 57 and 54. Layout 4 matches no case, so Ylayers keeps whatever
        /// AnnotationDetails starts with.
        /// </summary>
        private AnnotationDetails GetLayersInfo(int intChart)
        {
            AnnotationDetails result = new AnnotationDetails();
            double min = Display.ChartAreas[intChart].AxisY.Minimum;
            double range = Display.ChartAreas[intChart].AxisY.Maximum - min;

            result.Minimum = Display.ChartAreas[intChart].AxisY.Minimum;
            result.Maximum = Display.ChartAreas[intChart].AxisY.Maximum;

            switch (ChartLayout)
            {
                case 1:
                    {
                        result.Ylayers[0] = range * 0.94 + min;
                        result.Ylayers[1] = range * 0.88 + min;
                        break;
                    }
                case 2:
                case 3:
                    {
                        result.Ylayers[0] = range * 0.92 + min;
                        result.Ylayers[1] = range * 0.80 + min;
                        break;
                    }
                case 7:
                    {
                        result.Ylayers[0] = range * 0.90 + min;
                        result.Ylayers[1] = range * 0.72 + min;
                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// Undoes highlights on the shown areas. Area 2 is handled only inside the area 1 branch,
        /// so only when the layout includes both areas 1 and 2 and the enabled mask includes area
        /// 2.
        /// </summary>
        private bool ResetDataPointEdges()
        {
            try
            {
                if ((ChartLayout & 1) == 1)
                {
                    ChartHolder[0].SeriesGroup.ResetDataPointEdges();
                }
                if ((ChartLayout & 2) == 2)
                {
                    ChartHolder[1].SeriesGroup.ResetDataPointEdges();
                    if ((ChartsEnabled & 4) == 4)
                    {
                        if ((ChartLayout & 4) == 4)
                        {
                            ChartHolder[2].SeriesGroup.ResetDataPointEdges();
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                Error = "ResetDataPointEdges:" + e.Message;
                return false;
            }
        }
 
        /// <summary>
        /// Returns a new array of the same length. Entries whose text parses as a double are
        /// clamped to the bounds, and in-range entries keep their original object; null or
        /// unparseable entries stay null. Parsing uses the current culture.
        /// </summary>
        private object[] RemoveOverFlow(object[] SourceArray, double dblMin, double dblMax)
        {
            object[] Destinationarray = new object[SourceArray.Length];
            for (int i = 0; i < SourceArray.Length; i++)
            {
                if (SourceArray[i] != null)
                {
                    double value;
                    if (double.TryParse(SourceArray[i].ToString(), out value))
                    {
                        if (value > dblMax)
                        {
                            Destinationarray[i] = dblMax;
                        }
                        else
                        {
                            if (value < dblMin)
                            {
                                Destinationarray[i] = dblMin;
                            }
                            else
                            {
                                Destinationarray[i] = SourceArray[i];
                            }
                        }
                    }
                    else //value not a double
                    {
                        Destinationarray[i] = null;
                    }
                }
            }
            return Destinationarray;
        }

        /// <summary>
        /// An extra guard around HighlightSingleValue, which already catches its own errors.
        /// </summary>
        private void HitTestTextAnnotation(HitTestResult result)
        {
            try
            {
                HighlightSingleValue(result);
            }
            catch (Exception e)
            {
                Error = "HitTestTextAnnotation " + e.Message;
            }
        }
        /// <summary>
        /// For each shown area among 0 to 2 that has a series manager, the points are recoloured
        /// against that area's alarm values, and its alarm count is updated through ref. Alarms
        /// must have been set by SetAxisY.
        /// </summary>
        private void SetColumnColor()
        {
            if ((ChartLayout & 1) == 1 && ChartHolder[0].SeriesGroup != null)
            {
                ChartHolder[0].SeriesGroup.CycleDataPoints(Alarms.Values[0], ref AlarmCounts[0]);
            }
            if ((ChartLayout & 2) == 2 && ChartHolder[1].SeriesGroup != null)
            {
                ChartHolder[1].SeriesGroup.CycleDataPoints(Alarms.Values[1], ref AlarmCounts[1]);
            }
            if ((ChartLayout & 4) == 4 && ChartHolder[2].SeriesGroup != null)
            {
                ChartHolder[2].SeriesGroup.CycleDataPoints(Alarms.Values[2], ref AlarmCounts[2]);
            }
        }

        /// <summary>
        /// Groups display types into profile or trend. An index past the holders, or any other type
        /// such as Disabled, gives Error.
        /// </summary>
        private byte ChartType(int channel)
        {
            if (channel >= ChartHolder.Length)
            {
                return (byte)ChartDataTypes.Error;
            }
            switch (ChartHolder[channel].DisplayType)
            {
                case ChartDisplayTypes.ProfileWithZones:
                case ChartDisplayTypes.ProfileWithDistance:
                    {
                        return (byte)ChartDataTypes.Profile;
                    }
                case ChartDisplayTypes.TrendWithTime:
                case ChartDisplayTypes.StaticSensorTrendWithTime:
                    {
                        return (byte)ChartDataTypes.Trend;
                    }
                default:
                    {
                        return (byte)ChartDataTypes.Error;
                    }
            }
        }

        /// <summary>
        /// Pairs the area index with its single-bit mask, for example area 2 with 4, for testing
        /// against GeneralSettings.DisplayProfileValues.
        /// </summary>
        private ChartAreaInfo GetChartAreaInfo(HitTestResult result)
        {
            int channel = Display.ChartAreas.IndexOf(result.ChartArea);
            byte mask = (byte)(1 << channel);
            return new ChartAreaInfo(channel, mask);
        }

        /// <summary>
        /// Creates three fresh counts, one for each of areas 0 to 2.
        /// </summary>
        private void ResetAlarmCounts()
        {
            for (int i = 0; i < (MaxNoOfCharts - 1); i++)
            {
                AlarmCounts[i] = new AlarmCount();
            }
        }

        /// <summary>
        /// Recolours the points first, then redraws value annotations for all shown areas, so the
        /// labels follow the current data.
        /// </summary>
        public void UpdateDisplay()
        {
            SetColumnColor();
            ShowChartValues();
        }

        /// <summary>
        /// Returns the layout after the current one without switching to it; assigning the result
        /// to ChartLayout makes the switch and moves the index. The index comes from the five-step
        /// cycle, so for a shorter cycle it may lie past the end and wrap. With mask 3 and layout 3
        /// the index is 3, so 4 wraps to 0 and layout 1 comes next.
        /// </summary>
        public byte GetNextChartDisplay()
        {
            int newIndex = ToggleChartIndex + 1;
            if (newIndex >= ToggleChartArray.Length)
            {
                newIndex = 0;
            }

            return ToggleChartArray[newIndex];
        }
    }
}
