/*
 * Tracks which of a Chart's areas, named "Chart0", "Chart1" and so on, are visible, and lays them
 * out again when that changes. SelectDeselect shows or hides one area, keeps NoVisible in step,
 * then calls ChartSize. ChartSize lets the chart place fewer than four areas itself, or pins four
 * into a fixed 2x2 grid. When NoVisible moves onto or off the value 1, the setter raises
 * SingleChartTrigger with the index of the one visible area, or -1. The class also adds docked
 * titles, rescales title fonts and draws dashed alarm lines on an area's Y axis.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;
using System.Linq;

namespace DraroRio
{
    public class ChartVisibiltyMonitor
    {
        public delegate void SingleChartEventHandler(int index);
        private SingleChartEventHandler _SingleChartTrigger;

        public event SingleChartEventHandler SingleChartTrigger        //Some functionality added if only one chart active.
        {
            add
            {
                // Adds the handler only if that delegate is not already in the invocation list, so
                // subscribing it twice still gives one call per event.
                if ((_SingleChartTrigger == null) || ((from s in _SingleChartTrigger.GetInvocationList() where s == value select s).FirstOrDefault() == null))
                {
                    _SingleChartTrigger += value;
                }
            }
            remove
            {
                _SingleChartTrigger -= value;
            }
        }

        //Properties
        public int NoOfCharts { get; private set; }

        private int _NoVisible;     //Tracks the number visable Charts
        public int NoVisible
        {
            get { return _NoVisible; }
            private set
            {
                // Fires only when the count crosses the value 1: 2 to 1 fires, 1 to 2 fires, 3 to
                // 2 does not. The field is set first so GetSingleVisibleIndex sees the new count.
                if (((_NoVisible == 1) && (value != 1)) || ((_NoVisible != 1) && (value == 1)))     //Fire if property values changed
                {
                    _NoVisible = value;
                    FireChartNumberChangedEvent();
                }
                _NoVisible = value;
            }
        }

        private string _Error = string.Empty;
        private Chart Display;        //Reference to the caller's chart

        public ChartVisibiltyMonitor(Chart prmChart, int prmNoOfCharts)
        {
            NoOfCharts = prmNoOfCharts;
            // No handler can be subscribed yet during construction, so this assignment raises
            // nothing, even for one chart.
            NoVisible = NoOfCharts;
            Display = prmChart;
        }

        /// <summary>
        /// Returns true when nothing changed: the last visible area is protected, the index is out
        /// of range, or an exception occurred. Returns false after a change. blOverride allows the
        /// last area to be hidden.
        /// </summary>
        public bool SelectDeselect(bool blSelect, int intIndex, bool blOverride = false)  //Checks if this is the last chart left
        {
            try
            {
                if ((blSelect == false) && (NoVisible == 1) && (blOverride == false)) { return true; }  //Prevent deselection of last chart

                if (intIndex < Display.ChartAreas.Count)
                {
                    // The earlier visibility decides whether the count moves, so selecting an area
                    // that is already visible leaves NoVisible unchanged.
                    bool blWasVisible = Display.ChartAreas["Chart" + intIndex].Visible;
                    Display.ChartAreas["Chart" + intIndex].Visible = blSelect;
                    if (blSelect)
                    {
                        // The count is clamped to 0..NoOfCharts, so repeated calls cannot push it
                        // out of range.
                        if ((!blWasVisible) && (NoVisible < NoOfCharts)) { NoVisible += 1;  }        //Increment No. visible charts                              
                    }
                    else
                    { if (blWasVisible && (NoVisible > 0)) { NoVisible -= 1; } }
                    
                    // Relayout always runs after a change. ChartSize addresses Chart0 to Chart3 by
                    // name, so all four areas must exist.
                    ChartSize(NoVisible);
                    return false;
                }
                
                return true;
            }
            catch (Exception)
            { return true; }
        }

        /// <summary>
        /// Gives the index of the first visible area only while the count is exactly 1. Otherwise,
        /// or with no chart, it gives -1.
        /// </summary>
        private int GetSingleVisibleIndex()
        {
            if ((Display != null) && (NoVisible == 1))
            {
                for (int intIdx = 0; intIdx < Display.ChartAreas.Count; intIdx++)
                {
                    if (Display.ChartAreas[intIdx].Visible) { return intIdx; }
                }
            }
            return -1;
        }

        public void AddAnnotationsTitle(string strChartName, int intChart, string strRef = "")  //STANDARD CHART  
        {
            try
            {
                System.Windows.Forms.DataVisualization.Charting.Title newTitle = new System.Windows.Forms.DataVisualization.Charting.Title();
                // The name follows the pattern Chart, index, "Title", strRef. strRef lets one area
                // carry several titles under distinct names.
                newTitle.Name = "Chart" + intChart.ToString() + "Title" + strRef;
                //TITLE NAME
                newTitle.Text = strChartName;
                newTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", GeneralSettings.FontSize, FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                newTitle.ForeColor = Color.FromArgb(DraroRio.GeneralSettings.ChartTitleColor);
                newTitle.DockingOffset = -1;
                Display.Titles.Add(newTitle);
                // Looks the title up by the name just given and docks it to its area. A duplicate
                // name or a missing area ends up in the empty catch.
                Display.Titles[newTitle.Name].DockedToChartArea = "Chart" + intChart.ToString();
            }
            catch (Exception) { }
        }

        public void ClearAnnotationTitles()
        {
            Display.Titles.Clear();
        }

        /// <summary>
        /// Scales each title's current size about two thirds of Min. Example: Min 9, ratio 1.5,
        /// size 12 gives min 6, then (12 - 6) * 1.5 + 6 = 15. A size below Min is first raised to
        /// Min, and the result is capped at Max. Repeated calls compound.
        /// </summary>
        public void ResizeChartFonts(float fltRatio,float Min, float Max = 1000.0f)        //Used to resize the header fonts automatically
        {
            foreach (System.Windows.Forms.DataVisualization.Charting.Title ChtTitle in Display.Titles)
            {
                float min = Min * 2 / 3;

                
                float Crnt = ChtTitle.Font.Size;
                if (Crnt < Min) { Crnt = Min; }                
                float New = ((Crnt - min) * fltRatio) + min;
                if (New > Max) { New = Max; }

                ChtTitle.Font = new Font(ChtTitle.Font.FontFamily.Name, New);
            }
        }

        private void ChartSize(int intNo)
        {
            int intIndex;
            // With fewer than four visible areas, areas 0 to 3 go back to automatic placement.
            if (intNo < 4) //less than 4 whether 3, 2 or 1, Rescale based upon Auto distribution
            {
                for (intIndex = 0; intIndex < 4; intIndex++)
                {
                    Display.ChartAreas["Chart" + intIndex].Position.Auto = true;
                }
            }
            else
            {
                // Positions are percentages of the chart. Columns sit at X 3 and 51.5, rows at Y 3
                // and 51.5, and each block is 45.5 square, so 3 + 45.5 = 48.5 leaves a 3-unit gap
                // and the far edge ends at 97.
                float[,] _chartLocation= new float [,] {{3f, 3f},{51.5f, 3f},{3f, 51.5f},{51.5f, 51.5f}};
                float blockSize = 45.5f;
                float _blockHeight = blockSize;
                float _blockWidth = blockSize;

                for (intIndex = 0; intIndex <= 3; intIndex++)
                {
                    Display.ChartAreas["Chart" + intIndex].Position.Auto = false;
                    Display.ChartAreas["Chart" + intIndex].Position.Height = _blockHeight;
                    Display.ChartAreas["Chart" + intIndex].Position.Width = _blockWidth;
                    Display.ChartAreas["Chart" + intIndex].Position.X = _chartLocation[intIndex, 0];
                    Display.ChartAreas["Chart" + intIndex].Position.Y = _chartLocation[intIndex, 1];
                }
            }
        }
        
        /// <summary>
        /// The area is looked up by the name "Chart" plus the index. IntervalOffset places the line
        /// at dblValue on that area's Y axis, and it is drawn as a 2-wide dashed border in clr.
        /// </summary>
        public void AddAlarmLine(sbyte sbytChartArea, double dblValue, Color clr)
        {
            StripLine striptLateralLimit = new StripLine();

            System.Windows.Forms.DataVisualization.Charting.ChartArea cha = Display.ChartAreas["Chart" + sbytChartArea];
            
            striptLateralLimit.BorderColor = clr;
            striptLateralLimit.BorderWidth = 2;
            striptLateralLimit.BorderDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            striptLateralLimit.IntervalOffset = dblValue;

            cha.AxisY.StripLines.Add(striptLateralLimit);   //Add line for alarm value.
        }

        private void FireChartNumberChangedEvent()
        {
            // Receives -1 when the count has just left 1, and the lone area's index when it has
            // just reached 1.
            if (_SingleChartTrigger != null) {_SingleChartTrigger(GetSingleVisibleIndex());  }           //One chart needs scaling no axis required
        }

    }
}
