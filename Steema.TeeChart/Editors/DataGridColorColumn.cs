/*
 * A DataGrid column style that paints each cell in the color parsed from the cell's hex string and
 * draws that string right-aligned over it. A left press then release inside the top-left
 * ControlSize area of the same cell in this column opens ColorEditor.Choose, and the chosen color
 * is written back to the row as hex. Mouse handlers are attached when the column joins a grid with
 * a table style, and they track the pressed cell in m_depressedBounds between press and release.
 * Abort, Commit and Edit do nothing, so the chooser is the only way this column changes values.
 */
using System;

using System.Drawing;
using System.Windows.Forms;

using Steema.TeeChart.Drawing;

namespace Steema.TeeChart.Editors
{
	public class DataGridColorColumn : DataGridColumnStyle
	{
		/// <summary>
		/// Size of the clickable area anchored at each cell's top-left corner; the default 75x24
		/// also sets the column width and preferred row height.
		/// </summary>
		private Size m_controlSize;
      	/// <summary>
      	/// Bounds of the cell where a qualifying press landed; Rectangle.Empty means no press is
      	/// pending.
      	/// </summary>
      	private Rectangle m_depressedBounds;
	    private Chart chart;
       
        public DataGridColorColumn()
        {
          this.ControlSize = new Size(75,24);
          Width = GetPreferredSize(null, null).Width; //requires ControlSize be set
        }

        public void setChart(Chart aChart)
        {
          chart = aChart;
        }

        public Size ControlSize
		{
			get
			{
				return this.m_controlSize;
			}
			set
			{
				this.m_controlSize = value;
			}
		}

        protected override void SetDataGridInColumn(DataGrid value)
        {
            base.SetDataGridInColumn (value);
            // The handlers subscribe to the whole grid's mouse events, so each one must filter for
            // hits on this column.
            if (this.DataGridTableStyle!=null)
            {
              this.DataGridTableStyle.DataGrid.MouseDown+= new MouseEventHandler(this.DataGrid_MouseDown);
              this.DataGridTableStyle.DataGrid.MouseUp+=new MouseEventHandler(this.DataGrid_MouseUp);
            }
        }

        /// <summary>
        /// Fills the entire cell with the parsed color, then draws the raw value right-aligned and
        /// vertically centered in the grid's font.
        /// </summary>
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
          StringFormat format = new StringFormat();
          format.Alignment = StringAlignment.Far;
          format.LineAlignment = StringAlignment.Center;
          format.FormatFlags = StringFormatFlags.DirectionRightToLeft | StringFormatFlags.FitBlackBox;

          var br = new ChartBrush
                          {
                              Color = Utils.HexToColor(GetColumnValueAtRow(source, rowNum).ToString())
                          };
          g.FillRectangle(br.DrawingBrush, bounds);

          g.DrawString(GetColumnValueAtRow(source, rowNum).ToString(), this.DataGridTableStyle.DataGrid.Font, foreBrush, bounds, format);
        }


        private void DataGrid_MouseDown(object sender, MouseEventArgs e)
        {
            DataGrid.HitTestInfo hti = this.DataGridTableStyle.DataGrid.HitTest(e.X, e.Y);                     
            
			// Only a left-button press on a cell whose column style is this instance counts.
			if(e.Button == MouseButtons.Left && hti.Type == DataGrid.HitTestType.Cell && 
					this.DataGridTableStyle.GridColumnStyles[hti.Column] == this)
			{		
				Rectangle ptDown = new Rectangle(e.X, e.Y, 1, 1);
				Rectangle cellBounds = this.DataGridTableStyle.DataGrid.GetCellBounds(hti.Row, hti.Column);
				Rectangle controlBounds = GetControlBounds(cellBounds);
				// Example: a cell at (100,40) with the default size gives control bounds
				// (100,40,75,24), so a press at x=170 hits and one at x=180 misses.
				if(ptDown.IntersectsWith(controlBounds))
				{
					m_depressedBounds = cellBounds;
					this.DataGridTableStyle.DataGrid.Invalidate(cellBounds);					
				}
			}
	    }

        private Rectangle GetControlBounds(Rectangle cellBounds)
		{
            return new Rectangle(cellBounds.X, cellBounds.Y, ControlSize.Width, ControlSize.Height);
		}

        private void DataGrid_MouseUp(object sender, MouseEventArgs e)
        {
            DataGrid.HitTestInfo hti = this.DataGridTableStyle.DataGrid.HitTest(e.X, e.Y);
            
            // Acts only when a press was recorded by DataGrid_MouseDown.
            if(!m_depressedBounds.Equals(Rectangle.Empty))
			{
				Rectangle r = this.DataGridTableStyle.DataGrid.GetCellBounds(hti.Row, hti.Column);
				// The release must land in the same cell as the press.
				if(m_depressedBounds.Equals(r))
				{                                     
					Rectangle ptUp = new Rectangle(e.X, e.Y, 1, 1);
					Rectangle controlBounds = GetControlBounds(r);
					// Row above -1 keeps the release on a data row.
					if(ptUp.IntersectsWith(controlBounds) && hti.Row > -1)
					{
						object o = this.DataGridTableStyle.DataGrid.DataSource;
						string s = this.DataGridTableStyle.DataGrid.DataMember;
						
						CurrencyManager cm = (CurrencyManager)this.DataGridTableStyle.DataGrid.BindingContext[o, s];
						// Cell values are expected to be hex color strings, as written back below.
						string value = (string)GetColumnValueAtRow(cm, hti.Row);
                        var cb = new ChartBrush
                                     {
                                         Color = Utils.HexToColor(value)
                                     };
						cb.Color = ColorEditor.Choose(cb.Color);
						SetColumnValueAtRow (cm, hti.Row, Utils.ColorToHex(cb.Color));

                        //force currency manager to fire change events
                        DataGridTableStyle.DataGrid.CurrentRowIndex--;
                        DataGridTableStyle.DataGrid.CurrentRowIndex++;
					}
				}
				// The pressed state is cleared and the cell repainted after every tracked release,
				// whether or not the chooser opened.
				m_depressedBounds = Rectangle.Empty;	
				this.DataGridTableStyle.DataGrid.Invalidate(r);
			}
		}

		protected override void Abort(int rowNum)
		{
		}

		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			return true;
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
		}
		 
		protected override int GetMinimumHeight()
		{		
			// Minimum and preferred heights both come from ControlSize.Height.
			return GetPreferredHeight(null, null);
		}

		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return ControlSize.Height;			
		}

		protected override Size GetPreferredSize(Graphics g, object value)
		{
      int x0, y0;
        x0 = ControlSize.Width;
        y0 = ControlSize.Height;
      return new Size(x0, y0);
		}

		//Anything below here is just to get us to inherit from the abstract class properly		
      protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
      {
        // Both short Paint overloads end in the full overload with white background, black text
        // and alignToRight false.
        Paint(g, bounds, source, rowNum, false);
      }
      
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
		{
			Paint(g, bounds, source, rowNum, Brushes.White, Brushes.Black, false);
		}
		
	}
}
