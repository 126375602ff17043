/*
 * Keeps a fixed-length rolling window of the most recent readings and draws it as a single lime
 * line series. Each call to PlotValues takes only the first value, and that value must parse as a
 * float that is not NaN. Until the window is full, each value fills the next empty slot. After
 * that, every entry shifts one place left and the new value goes in the last slot. The whole
 * window is then bound again against the X array passed in. Reset rebuilds the window whenever the
 * sample count changes. It also clears the series down to one point.
 */
using System;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;


namespace DraroRio.ChartManager
{
    public class SeriesStaticSensorTrend : SeriesManager
    {
        Object[] Yarray;
        int EmptySampleIndex;
        public SeriesStaticSensorTrend(ChartAreaHolder chart) : base(chart)
        {
            this.AreaIndex = chart.AreaIndex;
            CreateSeries();

            // The buffer starts at 500 slots to match CurrentSamples, so a first call with 500
            // samples does not trigger a Reset.
            Yarray = new object[500];
            CurrentSamples = 500;
        }

        protected override void CreateSeries()
        {
            this.ClearSeries();
            this.CreateTrendSeries();
        }

        public override bool PlotValues(object[] XaxisArray, object[] arrValues, int samples, object[] unCappedValues)
        {
            try
            {
                float val = 0.0f;
                if (arrValues[0] == null)
                {
                    return false;
                }

                if (!(float.TryParse(arrValues[0].ToString(), out val)))
                {
                    return false;
                }

                if (float.IsNaN(val))
                {
                    return false;
                }

                if (samples > 0)
                {
                    if (CurrentSamples != samples)
                    {
                        // A change in the sample count throws away all buffered values and starts
                        // filling from slot 0 again.
                        Reset(samples);
                    }

                    if (EmptySampleIndex < samples)
                    {
                        Yarray[EmptySampleIndex] = val;
                        EmptySampleIndex++;
                    }
                    else
                    {
                        // In a full window of 3 holding a, b, c, a new value d is stored as b, c,
                        // d.
                        int arrayLenth = Yarray.Length;
                        int newArrayLenth = Yarray.Length - 1;
                        float[] newArray = new float[arrayLenth];

                        // The object slots are copied into a float array and then shifted back one
                        // place, which drops the oldest value in slot 0.
                        Array.Copy(Yarray, newArray, arrayLenth);
                        Array.Copy(newArray, 1, Yarray, 0, newArrayLenth);

                        Yarray[newArrayLenth] = val;
                    }


                    // The full buffer is bound each time, so slots that have not been filled yet
                    // are bound as well.
                    SeriesInfo.Main.Points.DataBindXY(XaxisArray, new[] { Yarray });
                    return true;
                }
                return false;
            }
            catch
            {
                // Any failure, such as an exception while binding, is reported as false, which is
                // the same result as an unusable value.
                return false;
            }
        }

        public override void Reset(int samples = 0, float fltValue = 0)
        {
            EmptySampleIndex = 0;
            Yarray = new object[samples];
            this.SeriesInfo.Main.Points.Clear();
            // After clearing, the series keeps one point at X 0 with the given value.
            DataPoint _Point = new DataPoint(0, fltValue);
            this.SeriesInfo.Main.Points.Add(_Point);
            CurrentSamples = samples;
        }

        public override void AddAnnotations(AnnotationDetails AnnDetails)
        {
            //NOT USED
        }
        
        public override void AddAnnotation(double offset, int sPoint, AnnotationDetails AnnDetails)
        {
            //NOT USED
        }
        
        public override void ResetDataPointEdges()
        {
            //NOT USED
        }
        
        public override void SetTraceWidth(int Width)
        {
            if (SeriesInfo.Main != null)
            {
                SeriesInfo.Main.BorderWidth = Width;
            }
        }
       // Create a new series at the end of the series array.
        private void CreateTrendSeries()
        {
            // The series starts with one placeholder point at (0, 0) and is placed in the chart
            // area found by AreaIndex.
            DataPoint _Point = new DataPoint(0, 0);
            Series _Series = new Series();
            _Series.BorderWidth = 2;
            _Series.ChartArea = this.ChartHolder.Chart.ChartAreas[AreaIndex].Name;
            _Series.ChartType = SeriesChartType.Line;
            _Series.Color = Color.Lime;
            _Series.Name = "Series" + this.AreaIndex + "_1";
            _Series.Points.Add(_Point);
            this.ChartHolder.Chart.Series.Add(_Series);
            SeriesInfo.Main = _Series;
        }
    }
}
