using System;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;


namespace DraroRio.ChartManager
{
    public abstract class ChartManagerBase
    {
        public delegate void SingleChartEventHandler(int index);

        Chart Display;
        private int _NoVisible;

        public ChartManagerBase(Chart prmChart, int prmNoOfCharts, int prmNoVisible)
        {
            NoOfCharts = prmNoOfCharts;
            // Runs through the NoVisible setter before Display is assigned, so a constructor value
            // of 1 fires the event with index -1.
            NoVisible = prmNoVisible;
            Display = prmChart;
        }

        public int NoOfCharts { get; private set; }       // Permenant size of setting array

        public int NoVisible                // Desired visible size array
        {
            get { return _NoVisible; }
            
            private set
            {
                // The event fires only when the count crosses the value 1 in either direction,
                // e.g. 2 to 1 or 1 to 3, not 2 to 4.
                if (_NoVisible == 1 && value != 1 || _NoVisible != 1 && value == 1)
                {
                    // Assigned before firing so listeners and GetSingleVisibleIndex see the new
                    // count.
                    _NoVisible = value;
                    FireChartNumberChangedEvent();                    
                }
                _NoVisible = value;  
            }
   
        }

                /// <summary>
                /// Adds the name of the series to the top of each chart
                /// </summary>
                /// <param name="strChartName"></param>
                /// <param name="intChart">should contain value of the chart to add the title to</param>
                /// <param name="strRef">should contain "top" or "bottom" if system too offset charts should have titles above them as well as below them.</param>
                /// 
        public void AddAnnotationsTitle(string strChartName, int intChart, string strRef = "")
        {
            Title newTitle = new Title();

            // Any failure while building or adding the title is swallowed and the chart is left
            // without that title.
            try
            {
                newTitle.Name = ("Chart" + intChart.ToString() + "Title" + strRef);
                newTitle.Text = strChartName;
                newTitle.Font = new Font("Microsoft Sans Serif", GeneralSettings.FontSize, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
                newTitle.ForeColor = Color.FromArgb(GeneralSettings.ChartTitleColor);
                newTitle.DockingOffset = -1;

                Display.Titles.Add(newTitle);
                // The title is docked to the chart area named "Chart" plus the index, so area
                // names must follow that pattern.
                Display.Titles[newTitle.Name].DockedToChartArea = ("Chart" + intChart.ToString());

            }
            catch (Exception)
            {
                //  ignore - was accurring for the bottom chart title when there are 6 charts being displayed
            }
        }

        private SingleChartEventHandler _SingleChartTrigger;
        public event SingleChartEventHandler SingleChartTrigger
        {
            add
            {
                // A handler already in the invocation list is not added again, so each listener is
                // called at most once per change.
                if (_SingleChartTrigger == null || !_SingleChartTrigger.GetInvocationList().Contains(value))
                {
                    _SingleChartTrigger += value;
                }
            }
            remove
            {
                _SingleChartTrigger -= value;
            }
        }

        private void FireChartNumberChangedEvent()
        {
            // Copied to a local so a listener removed between the null check and the call does not
            // cause a null reference.
            SingleChartEventHandler readyEvent = _SingleChartTrigger;
            int i = GetSingleVisibleIndex();

            if (readyEvent != null)
            {           
                readyEvent(i);
            }
        }

        /// <summary>
        /// Returns the first visible chart area when exactly one chart is shown, otherwise -1;
        /// listeners get -1 when leaving single-chart mode.
        /// </summary>
        private int GetSingleVisibleIndex()
        {
            if (Display != null && NoVisible == 1)
            {
                for (int i = 0; i < Display.ChartAreas.Count; i++)
                {
                    if (Display.ChartAreas[i].Visible)
                    {
                        return i;
                    }                     
                }
            }
            return -1;
        }

     }
}
