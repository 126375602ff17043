/*
 * Provides a base for managing the chart series of one chart area: it plots capped values into a
 * main series and, optionally, the values from the previous call into a history series. It also
 * adds text annotations that show the uncapped values, and recolours points by alarm band.
 * PlotValues stores the uncapped array that AddAnnotations and AddAnnotation later read, so
 * annotations come after plotting. CycleDataPoints counts points per band into the caller's
 * AlarmCount and reports the worst band as translated text. Subclasses supply CreateSeries and
 * SetTraceWidth.
 */
using System;
using System.Windows.Forms.DataVisualization.Charting;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DraroRio.ChartManager
{
    /// <summary>
    /// Holds the pair of series a manager draws into, plus history settings; both series start null
    /// until a subclass assigns them.
    /// </summary>
    public class SeriesDetails
    {
        public SeriesDetails()
        {
            Main = null;
            History = null;
            HistoryEnable = false;
            HistoryLineWidth = 1;
        }

        public Series Main { get; set; }
        public Series History { get; set; }
        public Boolean HistoryEnable { get; set; }
        public byte HistoryLineWidth { get; set; }
    }

    public abstract class SeriesManager
    {
        protected int CurrentSamples;
        protected int AreaIndex;
        protected bool HistoryEnabled;
        /// <summary>
        /// Last uncapped array passed to PlotValues; it stays null until the first plot with a
        /// non-null Main series, and annotation calls do nothing while it is null.
        /// </summary>
        private object[] unCappedValues;
        /// <summary>
        /// Values drawn as the history trace on the next PlotValues call; it is sized to the sample
        /// count.
        /// </summary>
        private object[] HistoryValues;

        //Alarm text lookups
        private String strAlarm;
        private String strAlert;

        public SeriesManager(ChartAreaHolder chart)
        {
            SeriesInfo = new SeriesDetails();
            ChartHolder = chart;
            HistoryEnabled = false;
            HistoryValues = new Object[200];
            Initialise = true;
            CurrentSamples = 0;

            strAlarm = Language.Translate("Alarm");
            strAlert = Language.Translate("Alert");
        }

        public SeriesDetails SeriesInfo { get; set; }
        public Boolean Initialise { get; set; }
        protected ChartAreaHolder ChartHolder { get; set; }
        protected byte _Precision = 1;
        public byte Precision => _Precision; 

        protected abstract void CreateSeries();
        /// <summary>
        /// Always returns true; when Main is null nothing is plotted and the uncapped values are
        /// not stored.
        /// </summary>
        public virtual Boolean PlotValues(Object[] XaxisArray, Object[] CappedValues, int samples, Object[] unCappedValues)
        {
            //Populate values into main chart series
            if(SeriesInfo.Main != null)
            {
                this.unCappedValues = unCappedValues;
                // Reallocating on a sample-count change discards earlier history, so the next
                // history trace is drawn from an empty array.
                if(HistoryValues.Length!=samples)
                    HistoryValues = new object[samples];

                PlotSeries(SeriesInfo.Main.Points,XaxisArray,CappedValues,samples);

                if (HistoryEnabled)
                {
                    // History is plotted before the current values are copied in, so the history
                    // trace shows the previous call's values, one call behind the main trace.
                    PlotSeries(SeriesInfo.History.Points,XaxisArray,HistoryValues,samples);
                    if ((CappedValues.Length >= samples) && (HistoryValues.Length >= samples))
                        Array.Copy(CappedValues, HistoryValues, samples);
                }
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the collection from scratch with one point for each index below Samples that
        /// both arrays cover, e.g. Samples 10, X length 8, Y length 12 gives 8 points.
        /// </summary>
        void PlotSeries(DataPointCollection sPoints, Object[] XArray, Object[] YArray, int Samples)
        {
            sPoints.Clear();

            for (int i = 0; i < Samples; i++)
            {
                if ((XArray.Length > i) && (YArray.Length > i))
                   sPoints.AddXY(XArray[i], new Object[] { YArray[i] });
            }
        }

        //Reset the alarm data
        public virtual void Reset(int samples, float fltValue=0)
        {
            //Set series containing data as well
            SeriesInfo.Main.Points.Clear();
            // Leaves a single point at x = 0 so the series still holds one value after a reset.
            DataPoint dp = new DataPoint(0, fltValue);
            SeriesInfo.Main.Points.Add(dp);
            if (HistoryEnabled)
            {
                SeriesInfo.History.Points.Clear();
                DataPoint dp2 = new DataPoint(0, fltValue);
                SeriesInfo.History.Points.Add(dp2);
            }
        }

        //Add the annotations
        public virtual void AddAnnotations(AnnotationDetails AnnDetails)
        {
            if (null != unCappedValues)
            {
                for (int i = 0; i < SeriesInfo.Main.Points.Count; i++)
                {
                    // i & 1 alternates the two Y layers, so points 0, 2, 4 use Ylayers[0] and
                    // points 1, 3, 5 use Ylayers[1], staggering neighbouring labels.
                    AddAnnotation(AnnDetails.Ylayers[i & 1], i, AnnDetails);
                }
            }
        }

        /// <summary>
        /// sPoint indexes both the main series and the stored uncapped array.
        /// </summary>
        public virtual void AddAnnotation(double offset, int sPoint, AnnotationDetails AnnDetails)
        {
            if (unCappedValues != null)
            {
                System.Windows.Forms.DataVisualization.Charting.TextAnnotation ta = new System.Windows.Forms.DataVisualization.Charting.TextAnnotation();
                double dblActual = ObjToDouble(unCappedValues[sPoint]);
                //Reset points so not clipped by chart borders
                SeriesInfo.Main.Points[sPoint].YValues[0] = AdjustToRailsRails(dblActual,AnnDetails.Minimum,AnnDetails.Maximum);

                // The point's Y was clamped above, so the label anchors inside the chart while its
                // text still shows the real value.
                ta.AnchorDataPoint = SeriesInfo.Main.Points[sPoint];
                ta.Y = offset;
                // Precision sets the decimals, e.g. Precision 1 formats 12.345 as "12.3".
                ta.Text = dblActual.ToString("F" + Precision, System.Globalization.CultureInfo.CurrentCulture);
                ta.ForeColor = System.Drawing.Color.White;
                // The point index is padded to three digits, e.g. AreaIndex 2 and point 7 give
                // "DataPoint2007".
                ta.Name = "DataPoint" + AreaIndex.ToString() + sPoint.ToString("D3");
                ta.Font = new System.Drawing.Font("Arial", 12);
                ChartHolder.Chart.Annotations.Add(ta);
            }


        }

        /// <summary>
        /// Null or text that fails to parse in the current culture yields 0, because TryParse sets
        /// the out value to 0 on failure.
        /// </summary>
        double ObjToDouble(object obj)
        {
            double dblValue = 0.0F;
            if (obj != null)
            {
                double.TryParse(obj.ToString(), System.Globalization.NumberStyles.Number,System.Globalization.CultureInfo.CurrentCulture,out dblValue);
            }
            return (dblValue);
        }
        public virtual void ResetDataPointEdges()
        {
            foreach (DataPoint dp in SeriesInfo.Main.Points)
            {
                dp.BorderColor = Color.Black;
                dp.BorderWidth = 0;
            }
        }

        /// <summary>
        /// An index at or past the array length is ignored.
        /// </summary>
        public void SetHistoryValue(int index, Object value)
        {
            if (index < HistoryValues.Length)
                HistoryValues[index] = value;
        }

        enum AlarmState
        {
            OK = 0,
            Alert = 1,
            Alarm = 2
        }

        abstract public void SetTraceWidth(int Width);

        /// <summary>
        /// With no History series the flag is forced false, so PlotValues and Reset skip history.
        /// </summary>
        public void EnableHistory(bool enable, byte lineWidth)
        {
            HistoryEnabled= enable;
            if (SeriesInfo.History != null)
            {
                SeriesInfo.History.BorderWidth = lineWidth;
                SeriesInfo.History.Enabled = HistoryEnabled;
            }
            else
                HistoryEnabled = false;
        }

        /// <summary>
        /// Walks backwards so removing a series does not shift the ones not yet visited.
        /// </summary>
        protected void ClearSeries()
        {
            //Clear series from main chart containing stuff from this channel only
            for (int i = ChartHolder.Chart.Series.Count - 1; i >= 0; i--)
            {
                if (ChartHolder.Chart.Series[i].ChartArea == ChartHolder.Chart.ChartAreas[ChartHolder.AreaIndex].Name)
                {
                    ChartHolder.Chart.Series.Remove(ChartHolder.Chart.Series[i]);
                }
            }
        }

        /// <summary>
        /// Outside the band from min_W to max_W, a point counts as an alert when strictly between
        /// min_A and max_A, and as an alarm otherwise. With min_A 10, min_W 20, max_W 80, max_A 90:
        /// 50 is OK, 15 and 85 are alerts, 5 and 90 are alarms. Empty points are skipped and not
        /// counted.
        /// </summary>
        public void CycleDataPoints(Alarms alarms, ref AlarmCount monitor)
        {
            //get alarm bands
            double max_A = alarms.Line[0].Value;
            double max_W = alarms.Line[2].Value;
            double min_W = alarms.Line[3].Value;
            double min_A = alarms.Line[1].Value;

            //cycle through each data point and check for alarm/alert condition
            AlarmState iState = AlarmState.OK;
            double dblValue;
            foreach (DataPoint dp in SeriesInfo.Main.Points)
            {
                //if data exists in the series.
                if (!dp.IsEmpty)
                {
                    dblValue = dp.YValues[0];
                    // NaN becomes min_A - 1; when min_W is at least that value, the point counts
                    // as an alarm.
                    if(double.IsNaN(dblValue)) { dblValue = min_A-1; }
                    
                    //checks for alert or alarm condition (outside the warning band)
                    if( dblValue <= min_W || dblValue >= max_W)
                    {
                        //inside the alarm limits so only an alert
                        if (dblValue > min_A && dblValue < max_A)
                        {
                            monitor.Alert += 1;
                            //Alert linger state
                            if (dp.Color != StatusColours.Warning)
                            {
                                dp.Color = StatusColours.Warning;
                                dp.BackSecondaryColor = StatusColours.Warning2;
                            }

                            if (iState < AlarmState.Alert)
                                iState = AlarmState.Alert;
                        }
                        else
                        {
                            monitor.Alarm+= 1;
                            //Alarm linger
                            if (dp.Color != StatusColours.Alarm)
                            {
                                dp.Color = StatusColours.Alarm;
                                dp.BackSecondaryColor = StatusColours.Alarm2;
                            }
                            //set status so we can border the control
                            iState = AlarmState.Alarm;
                        }
                    }
                    else
                    {
                        //data point passes so reset back to green
                        monitor.Ok += 1;
                        if (dp.Color != StatusColours.Okay)
                        {
                            dp.Color = StatusColours.Okay;
                            dp.BackSecondaryColor = StatusColours.Okay2;
                        }
                    }
                }
            }        
            // iState only rises over the loop, so the worst band found is reported, and OK gives
            // an empty string.
            monitor.AlarmState = SetAlarmState(iState);    

        }

        public void SetPrecision(byte bytValue)
        {
            _Precision = bytValue;
        }

        /// <summary>
        /// Clamps to [Min, Max], e.g. with Min 0 and Max 100, 130 gives 100 and -5 gives 0.
        /// </summary>
        private double AdjustToRailsRails(double dblVal,double Min, double Max)
        {
            //Ensures points are displayed on chart with an annotation value
            double dblTmp;

            if (dblVal > Max)
            {
                dblTmp = Max;
            }
            else
            {
                if (dblVal < Min)
                {
                    dblTmp = Min;
                }
                else
                {
                    dblTmp = dblVal;
                }
            }
            return(dblTmp);
        }

        string SetAlarmState(AlarmState state)
        {
            String strResult = String.Empty;
            switch (state)
            {
                case AlarmState.Alarm:
                    strResult = strAlarm;
                    break;
                case AlarmState.Alert:
                    strResult = strAlert;
                    break;
            }
            return (strResult);
        }
    }
}
