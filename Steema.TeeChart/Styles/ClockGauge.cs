/*
 * Turns a circular gauge into a live clock. The constructor reuses the inherited hand as the hour
 * hand, adds minute and second hands, and sets up a 360-degree dial from 1 to 13, which gives
 * twelve hour steps. A one-second WinForms timer calls DoTimer. DoTimer reads Time, writes the
 * hour, minute and second values into mandatory slots 0, 1 and 2, and repaints. Time follows
 * DateTime.Now until a caller assigns it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Steema.TeeChart.Styles
{
    /// <summary>
    /// A CircularGauge with hands (draw lines) indicating current date/time
    /// </summary>
	public class ClockGauge : CircularGauge
	{
		private Timer timer=new Timer();

        #region Public Constructors
		public ClockGauge() : this(null)
		{
		}

		public ClockGauge(Chart c) : base(c)
		{
			timer.Interval=1000;
			timer.Tick+=new EventHandler(TimerElapsed);
			
			Hour=Hand;
			Hour.Gradient.Visible=true;
			Hour.Gradient.StartColor=Color.Navy;
			Hour.Gradient.EndColor=Color.Black;
			Hour.Shadow.Color=Color.Silver;
			Hour.Gradient.UseMiddle=false;
			Hour.Shadow.Size=new Size(2,2);
			Hour.Shadow.Transparency=70;
			HandDistances[0]=60;
			HandOffsets[0]=20;
			Minute=AddHand(0.0);
			Minute.Gradient.Visible=true;
			Minute.Gradient.StartColor=Color.Navy;
			Minute.Gradient.EndColor=Color.Black;
			Minute.Shadow.Color=Color.Silver;
			Minute.Shadow.Transparency=70;
			Minute.Shadow.Size=new Size(2,2);
			HandOffsets[1]=20;
			Second=AddHand(0.0);
			Second.Gradient.Visible=true;
			Second.Gradient.StartColor=Color.Navy;
			Second.Gradient.EndColor=Color.Black;
			Second.Shadow.Color=Color.Silver;
			Second.Shadow.Transparency=70;
			Second.HorizSize=2;
			Second.Shadow.Size=new Size(2,2);

			// The range 1 to 13 covers twelve units over the full circle, so the hour values from
			// DoTimer land on the dial directly.
			TotalAngle=360;
			RotationAngle=210;
			Minimum=1;
			Maximum=13;
			RotateLabels=false;

			for(int t=0; t<ColorLines.Count; t++)
				ColorLines[t].Visible=false;

			mandatory[0]=0;
			
            FaceBrush.Gradient.Style.Visible = false;
			FaceBrush.Gradient.StartColor=Frame.MiddleBand.Gradient.StartColor;
			FaceBrush.Gradient.MiddleColor=Frame.MiddleBand.Gradient.MiddleColor;
			FaceBrush.Gradient.EndColor=Frame.MiddleBand.Gradient.EndColor;

			Center.HorizSize=10;
			Center.VertSize=10;
			Center.Shadow.Visible=false;
		}
        #endregion
       

		protected override void SetAxisOnce()
		{
			if (IsDefaultAxis())
			{
				Axis.Increment=1;
				Axis.MinorTickCount=4;
				Axis.Labels.Font.Color=Color.Black;
				Axis.Labels.Font.Bold=true;
				Axis.Labels.Font.Size=12;
			}
		}

		private DateTime time;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime Time
		{
			get
			{
				// While CustomTime is false, every read takes the current system time; assigning
				// Time fixes the clock at that value.
				if (!CustomTime)
					time=DateTime.Now;
				return time;
			}
			set
			{
				time=value;
				CustomTime=true;
				Repaint();
			}
		}
		
        /// <summary>
        /// Arabic or Roman labels
        /// </summary>
        public ClockStyles Style { get; set; }

		public bool CustomTime { get; set; }

		public GaugeSeriesPointer Hour { get; set; }

		public GaugeSeriesPointer Minute { get; set; }

		public GaugeSeriesPointer Second { get; set; }

		public override void PrepareForGallery(bool isEnabled)
		{
			base.PrepareForGallery(isEnabled);
			Axis.Visible=false;
			Center.VertSize=6;
			Center.HorizSize=6;
			Hour.HorizSize=4;
			Minute.HorizSize=4;
			Second.HorizSize=4;
			HandDistances[0]=100;
			HandDistances[1]=100;
			HandDistances[2]=80;
		}

		[Description("Gets descriptive text.")]
		public override string Description
		{
			get
			{
				return Texts.GalleryClockGauge;
			}
		}

		/// <summary>
		/// The Roman path indexes by the rounded value minus one, so a value of 1 reads
		/// RomanNumber[0], and values must round to 1 or more.
		/// </summary>
		protected override string GetLabel(double value)
		{
			if (Style==ClockStyles.Arabic)
				return base.GetLabel(value);
			else
				return Clock.RomanNumber[Utils.Round(value)-1];
		}

		/// <summary>
		/// The timer is stopped while the chart is swapped and is started only here, not in the
		/// constructor.
		/// </summary>
		protected override void SetChart(Chart c)
		{
			Timer.Stop();
			base.SetChart(c);
			Timer.Start();
		}

		[Description("")]
		public Timer Timer
		{
			get
			{
				return timer;
			}
		}

		/// <summary>
		/// Stopping before DoTimer and restarting afterward makes the next tick come a full
		/// interval after the repaint.
		/// </summary>
		private void TimerElapsed(object sender, EventArgs e)
		{
			Timer.Stop();
			DoTimer();
			Timer.Start();
		}

		protected virtual void DoTimer()
		{
			// The factor 0.2 scales 60 minutes or seconds onto 12 dial units. For example, at
			// 14:15:30 the second is 6, the minute is 3 + 6/60 = 3.1, and the hour is 2 + 3.1/12 ≈
			// 2.258.
			double r=0.2;
			mandatory[2]=(Time.Second)*r;
			mandatory[1]=(Time.Minute)*r+mandatory[2]/60;
			mandatory[0]=((Time.Hour>12)?Time.Hour-12:Time.Hour)+mandatory[1]/12;
			Repaint();
		}
	}
}
