/*
 * Keeps two rolling trend lines. Each is a DataTable of TrendSamples rows (x = 1..N, y = value)
 * bound to one chart Series, with a parallel array of time stamps used for the axis labels. The
 * constructor needs exactly two series; otherwise Valid stays false, Reset does nothing and
 * UpdateTrendValue returns false. UpdateTrendValue shifts a channel's values one row left, writes
 * the new value into the last row, then rebinds and labels each point with its HH:mm:ss time stamp
 * or a blank. Exceptions are caught and kept in Error.
 */
namespace DraroRio
{
    using System;
    using System.Data;
    using System.Windows.Forms.DataVisualization.Charting;

    public class ScanTrend
    {
        private const byte NO_OF_TRENDS = 2;

        private Series[] SeriesArray;
        public DataTable TrendValues1;
        public DataSet Trend;
        /// <summary>
        /// One row per trend channel and one column per sample slot; a null slot gets a blank axis
        /// label.
        /// </summary>
        private DateTime?[,] TrendXaxis = new DateTime?[2, 500];

        private string _Error = string.Empty;

        public bool Valid { get; private set; }

        public ScanTrend(params Series[] prmSeries)
        {
            Valid = false;
            Trend = new DataSet();

            // Exactly NO_OF_TRENDS series are required; with any other count no tables are built.
            if (prmSeries.Length == NO_OF_TRENDS)
            {
                SeriesArray = new Series[2];

                for (int Count = 0; Count < NO_OF_TRENDS; Count++)
                {                    
                    DataTable Tt = new DataTable();
                    Tt.Columns.Add("xValue", System.Type.GetType("System.Int32"));
                    Tt.Columns.Add("yValue", System.Type.GetType("System.Single"));

                    this.SeriesArray[Count] = prmSeries[Count];
                    this.Trend.Tables.Add(Tt);
                }

                this.Reset(255);
                Valid = true;
            }
        }

        /// <summary>
        /// Reading returns the stored message and then empties it, so each error is reported once.
        /// </summary>
        public string Error
        {
            get
            {
                string Output = _Error;
                _Error = string.Empty;
                return Output;
            }
            set { _Error = value; }
        }

        public void Reset(byte Channel)
        {
            if (this.Valid)
            {
                // 255 means every channel. Any other value is used directly as a table and series
                // index, so it must be 0 or 1.
                if (Channel == 255)
                {
                    Trend.Clear();
                    // Fills x = 1..TrendSamples with y = 0; for example, TrendSamples 3 gives
                    // (1,0), (2,0), (3,0).
                    for (int Count = 1; Count <= GeneralSettings.TrendSamples; Count++)
                    {
                        for (int Index = 0; Index < NO_OF_TRENDS; Index++)
                        {
                            Trend.Tables[Index].Rows.Add(Count, 0);
                            TrendXaxis[Index, Count] = null;
                        }
                    }

                    for (int Index = 0; Index < NO_OF_TRENDS; Index++)
                    {
                        this.SeriesArray[Index].Points.DataBind(this.Trend.Tables[Index].DefaultView, "xValue", "yValue", null);
                    }
                }
                else
                {
                    Trend.Tables[Channel].Clear();
                    for (int Count = 1; Count <= GeneralSettings.TrendSamples; Count++)
                    {
                        Trend.Tables[Channel].Rows.Add(Count, 0);
                        TrendXaxis[Channel, Count] = null;
                    }
                    this.SeriesArray[Channel].Points.DataBind(this.Trend.Tables[Channel].DefaultView, "xValue", "yValue", null);
                }
            }
        }

        public Boolean UpdateTrendValue(byte Channel, float fltAverage)
        {
            int Index, Index1;
            DataPoint xPoint;
            Boolean Output;

            if (this.Valid)
            {
                try
                {
                    if (GeneralSettings.TrendSamples > 0)
                    {
                        // When the row count no longer matches TrendSamples, the channel is
                        // rebuilt to the current length before shifting.
                        if (this.Trend.Tables[Channel].Rows.Count != GeneralSettings.TrendSamples)
                        {
                            this.Reset(Channel);
                        }

                        // Shifts left: row i takes row i+1's value and the oldest is dropped,
                        // while x stays 1..N. For example, values [a,b,c] with a new d end as
                        // [b,c,d].
                        for (Index = 0; Index < GeneralSettings.TrendSamples - 1; Index++)
                        {
                            this.Trend.Tables[Channel].Rows[Index][1] = this.Trend.Tables[Channel].Rows[Index + 1][1];
                            TrendXaxis[Channel, Index] = TrendXaxis[Channel, Index + 1];
                            if (this.SeriesArray[Channel].Points.Count < GeneralSettings.TrendSamples)
                            {
                                this.SeriesArray[Channel].Points.Add((double[])null);
                            }
                        }

                        this.Trend.Tables[Channel].Rows[GeneralSettings.TrendSamples - 1][1] = fltAverage;
                        TrendXaxis[Channel, GeneralSettings.TrendSamples - 1] = DateTime.Now;

                        // Rebinding replaces the series points with the table rows, so the labels
                        // have to be set after this step.
                        this.SeriesArray[Channel].Points.DataBind(this.Trend.Tables[Channel].DefaultView, "xValue", "yValue", null);

                        for (Index1 = 0; Index1 < this.SeriesArray[Channel].Points.Count; Index1++)
                        {
                            xPoint = this.SeriesArray[Channel].Points[Index1];
                            // The time stamps shift together with the values, so each point keeps
                            // the time its value arrived; slots not yet filled show a blank.
                            if (TrendXaxis[Channel, Index1].HasValue)
                            {
                                xPoint.AxisLabel = TimeStampString(TrendXaxis[Channel, Index1]);
                            }
                            else
                            {
                                xPoint.AxisLabel = " ";
                            }
                        }
                    }
                    Output = true;
                }
                catch (Exception ex)
                {
                    Error = "UpdateTrendValue:" + ex.Message;
                    Output = false;
                }
            }
            else
            {
                return false;
            }

            return Output;
        }

        /// <summary>
        /// Formats as 24-hour HH:mm:ss; null gives a single space, matching the blank labels above.
        /// </summary>
        private string TimeStampString(DateTime? dtN)
        {
            if (dtN.HasValue)
            {
                return dtN.Value.ToString("HH:mm:ss");
            }
            return " ";
        }
    }
}
