using System;
using System.Drawing;
using System.ComponentModel;

using System.Windows.Forms;
using Steema.TeeChart.Editors;

namespace Steema.TeeChart
{
	/// <summary>
	/// Pen dialogue Button for .NET Framework Client Profile.
	/// </summary>
	[ToolboxBitmap(typeof(ButtonPen), "Images.ButtonPen.Client.bmp")]
	[Description("Pen dialogue Button for .NET Framework Client Profile.")]
	public class ButtonPen : Button
  {
    private Steema.TeeChart.Drawing.ChartPen pen;

    /// <summary>
    /// Button click default constructor.
    /// </summary>
		public ButtonPen()
      : this(null)
    {
    }

    /// <summary>
    /// Button click constructor assigning pen
    /// </summary>
    /// <param name="p">Pen to associate button with</param>
    public ButtonPen(Steema.TeeChart.Drawing.ChartPen p)
    {
      pen = p;
      FlatStyle = FlatStyle.Flat;
      Text = Texts.Border;
    }

    /// <summary>
    /// Pen associated with the button.
    /// </summary>
    [Browsable(false)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public Steema.TeeChart.Drawing.ChartPen Pen
    {
      get
      {
        return pen;
      }

      set
      {
        pen = value;

        if (object.ReferenceEquals( pen, value ))
          Invalidate();
      }
    }

    #region Private
    protected override void OnPaint(PaintEventArgs pe)
    {
      base.OnPaint(pe);
      if (pen != null)
      {
        var y = pe.ClipRectangle.Height / 2;
        // The sample is a 7-pixel stroke from x=3 to x=10, at half the clip rectangle's height. A
        // 24-pixel-high clip gives y=12.
        pe.Graphics.DrawLine(pen.DrawingPen, 3, y, 10, y);
      };
    }

    protected override void OnClick(System.EventArgs e)
    {
        // The chart is repainted only when the pen dialog reports a change and the pen belongs to
        // a chart.
        if ((pen != null) && (PenEditor.Edit(pen)))
          if (pen.Chart != null) pen.Chart.Invalidate();

		    // Click handlers run after the dialog has closed, so they see the edited pen.
		    base.OnClick(e);
        // Repaints the sample line in case the pen's style changed.
        Invalidate();
    }
    #endregion
  }

}
