/*
 * Editor form for a money-flow function, built on the CLV function editor. It hides the inherited
 * accumulate checkbox, lists the CMFStyle values in a combo box, and links the up/down colour
 * buttons and a pen button to the chosen style. The two-argument constructor binds the series and
 * its function, fills the volume choices, then selects the function's current style so the change
 * handler brings every control into line.
 */
namespace Steema.TeeChart.Editors
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Steema.TeeChart;
    using Steema.TeeChart.Functions;
    using Steema.TeeChart.Styles;

    public class MoneyFlowFunctionEditor : CLVFunctionEditor
    {
        private Label label2;
        private ComboBox CBFunctionStyle;
        private GroupBox groupBox1;
        private ButtonColor BDownColor;
        private ButtonColor BUpColor;
        private ButtonPen BPen;

        /// <summary>
        /// Builds the controls only; no series or function is bound here.
        /// </summary>
        public MoneyFlowFunctionEditor()
        {
            this.InitializeComponent();
        }

        public MoneyFlowFunctionEditor(Series s, ListBox list)
            : this()
        {
            this.series = s;
            // Throws unless the series' function is a MoneyFlowFunction. It must be set before the
            // style is selected below, because the change handler reads it.
            this.function = (MoneyFlowFunction)this.series.Function;

            // Inherited from CLVFunctionEditor; offers the entries of the given list box as volume
            // sources.
            this.FillCBVolume(list);

            EditorUtils.FillEnum(this.CBFunctionStyle, typeof(CMFStyle));
            // Setting SelectedItem raises SelectedIndexChanged, which writes the style back to the
            // function and enables the buttons.
            this.CBFunctionStyle.SelectedItem = ((MoneyFlowFunction)this.function).CMFStyle;
        }

        /// <summary>
        /// Runs on each style selection and sets the function's style, the colour buttons and the
        /// pen button from one index.
        /// </summary>
        private void CBFunctionStyleChanged()
        {
            // The up and down colours apply only to the first style.
            this.BUpColor.Enabled = this.CBFunctionStyle.SelectedIndex == 0;
            // Down follows up, so both colour buttons are always enabled or disabled together.
            this.BDownColor.Enabled = this.BUpColor.Enabled;

            ( (MoneyFlowFunction)this.function ).CMFStyle = (CMFStyle)this.CBFunctionStyle.SelectedItem;

            // Indices follow the order FillEnum listed CMFStyle values. Index 2, and any other
            // index, has no pen.
            switch (this.CBFunctionStyle.SelectedIndex)
            {
                case 1:
                    this.BPen.Enabled = true;
                    this.BPen.Pen = ( (MoneyFlowFunction)this.function ).AreaPen;
                    break;

                case 3:
                    this.BPen.Enabled = true;
                    this.BPen.Pen = ( (MoneyFlowFunction)this.function ).HistogramPen;
                    break;

                case 2:
                default:
                    this.BPen.Enabled = false;
                    break;
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// SetChildIndex(…, 0) is applied in turn, so the last control, BPen, ends up front-most in
        /// z-order.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.CBFunctionStyle = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.BDownColor = new ButtonColor();
            this.BUpColor = new ButtonColor();
            this.BPen = new ButtonPen();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // CBAccumulate
            // 
            this.CBAccumulate.Location = new System.Drawing.Point(95, 5);
            this.CBAccumulate.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(169, 19);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "&Function Style:";
            // 
            // CBFunctionStyle
            // 
            this.CBFunctionStyle.FormattingEnabled = true;
            this.CBFunctionStyle.Location = new System.Drawing.Point(169, 36);
            this.CBFunctionStyle.Name = "CBFunctionStyle";
            this.CBFunctionStyle.Size = new System.Drawing.Size(141, 21);
            this.CBFunctionStyle.TabIndex = 4;
            this.CBFunctionStyle.SelectedIndexChanged += new System.EventHandler(this.CBFunctionStyle_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(BDownColor);
            this.groupBox1.Controls.Add(BUpColor);
            this.groupBox1.Location = new System.Drawing.Point(12, 63);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(186, 45);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Colors:";
            // 
            // BDownColor
            // 
            this.BDownColor.Color = System.Drawing.Color.Empty;
            this.BDownColor.Location = new System.Drawing.Point(89, 16);
            this.BDownColor.Name = "BDownColor";
            this.BDownColor.Size = new System.Drawing.Size(77, 23);
            this.BDownColor.TabIndex = 1;
            this.BDownColor.Text = "&Down ";
            this.BDownColor.UseVisualStyleBackColor = true;
            // 
            // BUpColor
            // 
            this.BUpColor.Color = System.Drawing.Color.Empty;
            this.BUpColor.Location = new System.Drawing.Point(6, 16);
            this.BUpColor.Name = "BUpColor";
            this.BUpColor.Size = new System.Drawing.Size(77, 23);
            this.BUpColor.TabIndex = 0;
            this.BUpColor.Text = "&Up ";
            this.BUpColor.UseVisualStyleBackColor = true;
            // 
            // BPen
            // 
            this.BPen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BPen.Location = new System.Drawing.Point(204, 79);
            this.BPen.Name = "BPen";
            this.BPen.Size = new System.Drawing.Size(75, 23);
            this.BPen.TabIndex = 6;
            this.BPen.Text = "Pen";
            this.BPen.UseVisualStyleBackColor = true;
            // 
            // MoneyFlowFunctionEditor
            // 
            this.ClientSize = new System.Drawing.Size(322, 119);
            this.Controls.Add(this.BPen);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.CBFunctionStyle);
            this.Controls.Add(this.label2);
            this.Name = "MoneyFlowFunctionEditor";
            this.Text = "MoneyFlowFunctionEditor";
            this.Controls.SetChildIndex(this.CBAccumulate, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.CBFunctionStyle, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.BPen, 0);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Forwards the combo box event to CBFunctionStyleChanged.
        /// </summary>
        private void CBFunctionStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.CBFunctionStyleChanged();
        }
    }
}
