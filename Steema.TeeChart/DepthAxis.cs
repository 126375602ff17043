using System.ComponentModel;
using System.Drawing.Drawing2D;

using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;

namespace Steema.TeeChart
{
	/// <summary>
	///  Z axis components.
	///  
	/// </summary>
	/// <remarks>The <b>Z</b> or <b>Depth axis</b> can render labels as
	/// series titles or as point labels. Test example "Multi Series" Labels menu.
	/// <para>
	/// By default, the Z axis is hidden. To show it, use:
	/// </para>
	/// <code> myChart.Axes.Depth.Visible=true;</code> 
	/// <para>
	/// As with the Bottom or X axis, labels for the Z axis are shown
	/// or hidden depending on the 
	/// <b>LabelsSeries</b> parameter.
	/// </para>
	/// <example>
	/// <code>myChart.Axes.Depth.LabelsSeries=LabelsSeries.Titles;</code>
	/// 
	/// <para>
	/// The Z axis is merely a 3D full version of a regular axis. As such,
	/// all the axis properties can be set in it. 
	/// </para> 
	/// One interesting property is the 
	/// <b>Visible</b>,
	/// <b>Maximum</b> and
	/// <b>Minimum</b> parameters.
	/// When in 3D mode, you can visually move the Z axis by hidding it using the 
	/// <b>Visible</b> parameter, and setting different values for <b>Maximum</b> and <b>Minimum</b>.
	/// <para>
	/// The Z axis is also some kind of a panel, as you can set it's <b>Width</b> parameter. This is a padding 
	/// in front of the 3D whole chart.
	/// </para>
	/// <para>
	/// The behaviour of the Z axis is slightly different from the X, Y or Y Right axes. It scoops into the series values
	/// in order to decide colors and squared-neighbourhood.
	/// </para>
	/// <para>
	/// IMPORTANT NOTE. From TeeChart Pro v7.0 onwards, the Depth axis property is obsolete. Use 
	/// <b>Chart.Axes.Depth</b> 
	/// and <b>Chart.Axes.DepthTop</b> properties.
	/// </para>
	/// </example>
	/// </remarks>
	/// 
	public class DepthAxis : Axis
	{
        /// <summary>
        /// Creates a new Depth axis.
        /// </summary>
        /// <param name="horiz">Axis is horizontal or Vertical</param>
        /// <param name="isOtherSide">Axis is placed on the other side</param>
        /// <param name="c">Reference to the Chart object</param>
		public DepthAxis(bool horiz, bool isOtherSide, Chart c): base(horiz,isOtherSide,c)
		{
            IsDepthAxis=true;

			// The field is set directly rather than through Visible, so the depth axis starts
			// hidden, matching DefaultValue(false) on Visible.
			bVisible=false;
			SetCalcPosValue();
		}

		private bool labelsAsTitles=true;

		[Description("Gets or sets whether label Text set as Series title or as point labels.")]
		[DefaultValue(true)]
		[Category("Axis")]
		public bool LabelsAsSeriesTitles
		{
			get{ return labelsAsTitles; }
			set{ SetBooleanProperty(ref labelsAsTitles, value); }
		}

		/// <summary>
		/// Shows or hides the axis.
		/// </summary>
		[Category("Axis"),
		Description("Show/hide Axis."),
		DefaultValue(false)]
		public new bool Visible
		{
			// Reads return the field set in the constructor, while writes go through the base
			// property.
			get { return bVisible; }
			set { base.Visible=value; }
		}

		protected override void SetInverted(bool Value)
		{
			base.SetInverted (Value);

			// Depth and DepthTop share one inverted state, and whichever one changes copies it to
			// the other. The field is written directly, so the other axis's SetInverted override
			// does not run.
			if (this==Chart.Axes.Depth)
                Chart.Axes.DepthTop.inverted=Inverted;    
			else
                Chart.Axes.Depth.inverted=Inverted;
		}

		/// <summary>
		/// Text labels are the default, including when there are no series or none is active. Any
		/// active series with Z values, or whose Z minimum differs from its maximum, switches the
		/// style to Value. For example, a single active series with no Z values, MinZValue 0 and
		/// MaxZValue 0 keeps Text.
		/// </summary>
		protected override AxisLabelStyle InternalCalcLabelStyle()
		{
			AxisLabelStyle result=AxisLabelStyle.Text;

			foreach(Series s in chart.series)
				if (s.bActive)
					if (s.HasZValues || s.MinZValue()!=s.MaxZValue())
					{
						result=AxisLabelStyle.Value;
					}
			
			return result;
		}
	}
}
