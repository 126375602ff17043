/*
 * Binds one chart-part animation to a form of controls and drives its playback. InitializeEditor
 * fills the combos from enum types, the listed easing-function instances, the chart's series and
 * the chart's axes, then selects each current value while the setting flag is raised. Each change
 * handler copies its control's value back to the animation, and most of them skip this while
 * setting is true. The Play, Pause and Stop buttons call Play, Pause, Continue and Stop on the
 * animation. They share the pause field with the End handler, so that the enabled states and icons
 * match the playback state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart.Animations;
using Steema.TeeChart.Animations.EasingFunctions;
using Steema.TeeChart.Styles;


namespace Steema.TeeChart.Editors.Animations
{
  public class ChartPartEditor : BaseAnimationEditor
  {
    private IContainer components;
    private Label label4;
    private ComboBox cbEasingMode;
    private Label label5;
    private ComboBox cbEasingFunction;
    private ComboBox cbFade;
    private Label label6;
    private ComboBox cbZoomStyle;
    private Label label8;
    private ComboBox cbTranslateStyle;
    private Label label7;
    private Button bStart;
    private Button bStop;
    private ImageList imageList1;
    private Button bPause;
    private ComboBox cbAxis;
    private Label label10;
    private ComboBox cbSeries;
    private Label label9;
    private CheckBox cbClip;
    private Label label11;
    private NumericUpDown udMaxZoom;
    private GroupBox groupBox1;
    private Label label13;
    private NumericUpDown udRotateMin;
    private Label label12;
    private NumericUpDown udRotateMax;
    /// <summary>
    /// The animation being edited, set only by InitializeEditor. Every handler writes to it, so an
    /// editor built with the parameterless constructor alone has nothing to write to.
    /// </summary>
    private ChartPartAnimation chartPart;
    /// <summary>
    /// True after an odd number of Pause clicks since the last StopStory. Both the End handler and
    /// the Pause button's mouse-leave icon read it.
    /// </summary>
    private bool pause;

    /// <summary>
    /// The components container owns imageList1, so disposing it here also releases the button
    /// icons.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartPartEditor));
      this.label4 = new System.Windows.Forms.Label();
      this.cbEasingFunction = new System.Windows.Forms.ComboBox();
      this.label5 = new System.Windows.Forms.Label();
      this.cbEasingMode = new System.Windows.Forms.ComboBox();
      this.cbFade = new System.Windows.Forms.ComboBox();
      this.label6 = new System.Windows.Forms.Label();
      this.cbTranslateStyle = new System.Windows.Forms.ComboBox();
      this.label7 = new System.Windows.Forms.Label();
      this.cbZoomStyle = new System.Windows.Forms.ComboBox();
      this.label8 = new System.Windows.Forms.Label();
      this.bStart = new System.Windows.Forms.Button();
      this.imageList1 = new System.Windows.Forms.ImageList(this.components);
      this.bPause = new System.Windows.Forms.Button();
      this.bStop = new System.Windows.Forms.Button();
      this.cbSeries = new System.Windows.Forms.ComboBox();
      this.label9 = new System.Windows.Forms.Label();
      this.cbAxis = new System.Windows.Forms.ComboBox();
      this.label10 = new System.Windows.Forms.Label();
      this.cbClip = new System.Windows.Forms.CheckBox();
      this.udMaxZoom = new System.Windows.Forms.NumericUpDown();
      this.label11 = new System.Windows.Forms.Label();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.label13 = new System.Windows.Forms.Label();
      this.udRotateMin = new System.Windows.Forms.NumericUpDown();
      this.label12 = new System.Windows.Forms.Label();
      this.udRotateMax = new System.Windows.Forms.NumericUpDown();
      this.tabControl1.SuspendLayout();
      this.tabPageOptions.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.udMaxZoom)).BeginInit();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.udRotateMin)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.udRotateMax)).BeginInit();
      this.SuspendLayout();
      // 
      // tabControl1
      // 
      this.tabControl1.Size = new System.Drawing.Size(333, 261);
      // 
      // tabPageOptions
      // 
      this.tabPageOptions.Controls.Add(this.groupBox1);
      this.tabPageOptions.Controls.Add(this.label11);
      this.tabPageOptions.Controls.Add(this.udMaxZoom);
      this.tabPageOptions.Controls.Add(this.cbClip);
      this.tabPageOptions.Controls.Add(this.cbAxis);
      this.tabPageOptions.Controls.Add(this.label10);
      this.tabPageOptions.Controls.Add(this.cbSeries);
      this.tabPageOptions.Controls.Add(this.label9);
      this.tabPageOptions.Controls.Add(this.bStop);
      this.tabPageOptions.Controls.Add(this.bPause);
      this.tabPageOptions.Controls.Add(this.bStart);
      this.tabPageOptions.Controls.Add(this.cbZoomStyle);
      this.tabPageOptions.Controls.Add(this.label8);
      this.tabPageOptions.Controls.Add(this.cbTranslateStyle);
      this.tabPageOptions.Controls.Add(this.label7);
      this.tabPageOptions.Controls.Add(this.cbFade);
      this.tabPageOptions.Controls.Add(this.label6);
      this.tabPageOptions.Controls.Add(this.cbEasingMode);
      this.tabPageOptions.Controls.Add(this.label5);
      this.tabPageOptions.Controls.Add(this.cbEasingFunction);
      this.tabPageOptions.Controls.Add(this.label4);
      this.tabPageOptions.Size = new System.Drawing.Size(325, 235);
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(9, 43);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(83, 13);
      this.label4.TabIndex = 0;
      this.label4.Text = "EasingFunction:";
      // 
      // cbEasingFunction
      // 
      this.cbEasingFunction.FormattingEnabled = true;
      this.cbEasingFunction.Location = new System.Drawing.Point(98, 40);
      this.cbEasingFunction.Name = "cbEasingFunction";
      this.cbEasingFunction.Size = new System.Drawing.Size(121, 21);
      this.cbEasingFunction.TabIndex = 1;
      this.cbEasingFunction.SelectedIndexChanged += new System.EventHandler(this.cbEasingFunction_SelectedIndexChanged);
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(23, 70);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(69, 13);
      this.label5.TabIndex = 2;
      this.label5.Text = "EasingMode:";
      // 
      // cbEasingMode
      // 
      this.cbEasingMode.FormattingEnabled = true;
      this.cbEasingMode.Location = new System.Drawing.Point(98, 67);
      this.cbEasingMode.Name = "cbEasingMode";
      this.cbEasingMode.Size = new System.Drawing.Size(121, 21);
      this.cbEasingMode.TabIndex = 3;
      this.cbEasingMode.SelectedIndexChanged += new System.EventHandler(this.cbEasingMode_SelectedIndexChanged);
      // 
      // cbFade
      // 
      this.cbFade.FormattingEnabled = true;
      this.cbFade.Location = new System.Drawing.Point(98, 94);
      this.cbFade.Name = "cbFade";
      this.cbFade.Size = new System.Drawing.Size(121, 21);
      this.cbFade.TabIndex = 5;
      this.cbFade.SelectedIndexChanged += new System.EventHandler(this.cbFade_SelectedIndexChanged);
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(58, 97);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(34, 13);
      this.label6.TabIndex = 4;
      this.label6.Text = "Fade:";
      // 
      // cbTranslateStyle
      // 
      this.cbTranslateStyle.FormattingEnabled = true;
      this.cbTranslateStyle.Location = new System.Drawing.Point(98, 121);
      this.cbTranslateStyle.Name = "cbTranslateStyle";
      this.cbTranslateStyle.Size = new System.Drawing.Size(121, 21);
      this.cbTranslateStyle.TabIndex = 7;
      this.cbTranslateStyle.SelectedIndexChanged += new System.EventHandler(this.cbTranslateStyle_SelectedIndexChanged);
      // 
      // label7
      // 
      this.label7.AutoSize = true;
      this.label7.Location = new System.Drawing.Point(15, 124);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(77, 13);
      this.label7.TabIndex = 6;
      this.label7.Text = "TranslateStyle:";
      // 
      // cbZoomStyle
      // 
      this.cbZoomStyle.FormattingEnabled = true;
      this.cbZoomStyle.Location = new System.Drawing.Point(98, 148);
      this.cbZoomStyle.Name = "cbZoomStyle";
      this.cbZoomStyle.Size = new System.Drawing.Size(121, 21);
      this.cbZoomStyle.TabIndex = 9;
      this.cbZoomStyle.SelectedIndexChanged += new System.EventHandler(this.cbZoomStyle_SelectedIndexChanged);
      // 
      // label8
      // 
      this.label8.AutoSize = true;
      this.label8.Location = new System.Drawing.Point(32, 151);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(60, 13);
      this.label8.TabIndex = 8;
      this.label8.Text = "ZoomStyle:";
      // 
      // bStart
      // 
      this.bStart.FlatAppearance.BorderSize = 0;
      this.bStart.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
      this.bStart.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
      this.bStart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.bStart.ImageKey = "Play Normal.png";
      this.bStart.ImageList = this.imageList1;
      this.bStart.Location = new System.Drawing.Point(5, 6);
      this.bStart.Name = "bStart";
      this.bStart.Size = new System.Drawing.Size(27, 23);
      this.bStart.TabIndex = 10;
      this.bStart.UseVisualStyleBackColor = false;
      this.bStart.Click += new System.EventHandler(this.bStart_Click);
      this.bStart.MouseEnter += new System.EventHandler(this.bStart_MouseEnter);
      this.bStart.MouseLeave += new System.EventHandler(this.bStart_MouseLeave);
      // 
      // imageList1
      // 
      this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
      this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList1.Images.SetKeyName(0, "Pause Disabled.png");
      this.imageList1.Images.SetKeyName(1, "Pause Hot.png");
      this.imageList1.Images.SetKeyName(2, "Pause Normal.png");
      this.imageList1.Images.SetKeyName(3, "Pause Pressed.png");
      this.imageList1.Images.SetKeyName(4, "Play Disabled.png");
      this.imageList1.Images.SetKeyName(5, "Play Hot.png");
      this.imageList1.Images.SetKeyName(6, "Play Normal.png");
      this.imageList1.Images.SetKeyName(7, "Play Pressed.png");
      this.imageList1.Images.SetKeyName(8, "Stop Disabled.png");
      this.imageList1.Images.SetKeyName(9, "Stop Hot.png");
      this.imageList1.Images.SetKeyName(10, "Stop Normal Blue.png");
      this.imageList1.Images.SetKeyName(11, "Stop Pressed Blue.png");
      // 
      // bPause
      // 
      this.bPause.Enabled = false;
      this.bPause.FlatAppearance.BorderSize = 0;
      this.bPause.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
      this.bPause.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
      this.bPause.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.bPause.ImageKey = "Pause Disabled.png";
      this.bPause.ImageList = this.imageList1;
      this.bPause.Location = new System.Drawing.Point(35, 6);
      this.bPause.Name = "bPause";
      this.bPause.Size = new System.Drawing.Size(27, 23);
      this.bPause.TabIndex = 11;
      this.bPause.UseVisualStyleBackColor = false;
      this.bPause.Click += new System.EventHandler(this.bPause_Click);
      this.bPause.MouseEnter += new System.EventHandler(this.bPause_MouseEnter);
      this.bPause.MouseLeave += new System.EventHandler(this.bPause_MouseLeave);
      // 
      // bStop
      // 
      this.bStop.Enabled = false;
      this.bStop.FlatAppearance.BorderSize = 0;
      this.bStop.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
      this.bStop.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
      this.bStop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.bStop.ImageKey = "Stop Disabled.png";
      this.bStop.ImageList = this.imageList1;
      this.bStop.Location = new System.Drawing.Point(64, 6);
      this.bStop.Name = "bStop";
      this.bStop.Size = new System.Drawing.Size(27, 23);
      this.bStop.TabIndex = 12;
      this.bStop.UseVisualStyleBackColor = false;
      this.bStop.Click += new System.EventHandler(this.bStop_Click);
      this.bStop.MouseEnter += new System.EventHandler(this.bStop_MouseEnter);
      this.bStop.MouseLeave += new System.EventHandler(this.bStop_MouseLeave);
      // 
      // cbSeries
      // 
      this.cbSeries.FormattingEnabled = true;
      this.cbSeries.Location = new System.Drawing.Point(98, 175);
      this.cbSeries.Name = "cbSeries";
      this.cbSeries.Size = new System.Drawing.Size(121, 21);
      this.cbSeries.TabIndex = 14;
      this.cbSeries.SelectedIndexChanged += new System.EventHandler(this.cbSeries_SelectedIndexChanged);
      // 
      // label9
      // 
      this.label9.AutoSize = true;
      this.label9.Location = new System.Drawing.Point(52, 178);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(39, 13);
      this.label9.TabIndex = 13;
      this.label9.Text = "Series:";
      // 
      // cbAxis
      // 
      this.cbAxis.FormattingEnabled = true;
      this.cbAxis.Location = new System.Drawing.Point(98, 203);
      this.cbAxis.Name = "cbAxis";
      this.cbAxis.Size = new System.Drawing.Size(121, 21);
      this.cbAxis.TabIndex = 11;
      this.cbAxis.SelectedIndexChanged += new System.EventHandler(this.cbAxis_SelectedIndexChanged);
      // 
      // label10
      // 
      this.label10.AutoSize = true;
      this.label10.Location = new System.Drawing.Point(58, 206);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(29, 13);
      this.label10.TabIndex = 10;
      this.label10.Text = "Axis:";
      // 
      // cbClip
      // 
      this.cbClip.AutoSize = true;
      this.cbClip.Location = new System.Drawing.Point(228, 10);
      this.cbClip.Name = "cbClip";
      this.cbClip.Size = new System.Drawing.Size(43, 17);
      this.cbClip.TabIndex = 15;
      this.cbClip.Text = "Clip";
      this.cbClip.UseVisualStyleBackColor = true;
      this.cbClip.CheckedChanged += new System.EventHandler(this.cbClip_CheckedChanged);
      // 
      // udMaxZoom
      // 
      this.udMaxZoom.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.udMaxZoom.Location = new System.Drawing.Point(245, 59);
      this.udMaxZoom.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
      this.udMaxZoom.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
      this.udMaxZoom.Name = "udMaxZoom";
      this.udMaxZoom.Size = new System.Drawing.Size(66, 20);
      this.udMaxZoom.TabIndex = 16;
      this.udMaxZoom.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
      this.udMaxZoom.ValueChanged += new System.EventHandler(this.udMaxZoom_ValueChanged);
      // 
      // label11
      // 
      this.label11.AutoSize = true;
      this.label11.Location = new System.Drawing.Point(225, 43);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(57, 13);
      this.label11.TabIndex = 17;
      this.label11.Text = "MaxZoom:";
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.label13);
      this.groupBox1.Controls.Add(this.udRotateMin);
      this.groupBox1.Controls.Add(this.label12);
      this.groupBox1.Controls.Add(this.udRotateMax);
      this.groupBox1.Location = new System.Drawing.Point(228, 83);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(91, 98);
      this.groupBox1.TabIndex = 18;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Rotate";
      // 
      // label13
      // 
      this.label13.AutoSize = true;
      this.label13.Location = new System.Drawing.Point(3, 57);
      this.label13.Name = "label13";
      this.label13.Size = new System.Drawing.Size(27, 13);
      this.label13.TabIndex = 21;
      this.label13.Text = "Min:";
      // 
      // udRotateMin
      // 
      this.udRotateMin.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.udRotateMin.Location = new System.Drawing.Point(23, 73);
      this.udRotateMin.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
      this.udRotateMin.Name = "udRotateMin";
      this.udRotateMin.Size = new System.Drawing.Size(66, 20);
      this.udRotateMin.TabIndex = 20;
      this.udRotateMin.ValueChanged += new System.EventHandler(this.udRotateMin_ValueChanged);
      // 
      // label12
      // 
      this.label12.AutoSize = true;
      this.label12.Location = new System.Drawing.Point(3, 18);
      this.label12.Name = "label12";
      this.label12.Size = new System.Drawing.Size(30, 13);
      this.label12.TabIndex = 19;
      this.label12.Text = "Max:";
      // 
      // udRotateMax
      // 
      this.udRotateMax.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.udRotateMax.Location = new System.Drawing.Point(23, 34);
      this.udRotateMax.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
      this.udRotateMax.Name = "udRotateMax";
      this.udRotateMax.Size = new System.Drawing.Size(66, 20);
      this.udRotateMax.TabIndex = 18;
      this.udRotateMax.ValueChanged += new System.EventHandler(this.udRotateMax_ValueChanged);
      // 
      // ChartPartEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.ClientSize = new System.Drawing.Size(333, 261);
      this.Name = "ChartPartEditor";
      this.tabControl1.ResumeLayout(false);
      this.tabPageOptions.ResumeLayout(false);
      this.tabPageOptions.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.udMaxZoom)).EndInit();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.udRotateMin)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.udRotateMax)).EndInit();
      this.ResumeLayout(false);
    }
    #endregion

    /// <summary>
    /// Builds the controls only. No animation is bound until InitializeEditor runs.
    /// </summary>
    public ChartPartEditor()
    {
      InitializeComponent();
    }

    public ChartPartEditor(Animation a)
      : this()
    {
      Text = "ChartPartAmination Editor";
      // Passing false here does not matter, because the override below ignores its hasTrigger
      // argument.
      InitializeEditor(a, false);
    }

    /// <summary>
    /// Whatever hasTrigger holds, the base call always receives false.
    /// </summary>
    protected override void InitializeEditor(Animation a, bool hasTrigger)
    {
      base.InitializeEditor(a, false);

      // Raised after the base call, so the selections made below do not reach the guarded
      // handlers.
      setting = true;
      chartPart = (ChartPartAnimation)a;

      // The enum handlers cast SelectedItem directly to the enum type, so these combos must hold
      // boxed enum values, not display strings.
      EditorUtils.FillEnum(cbEasingMode, typeof(EasingMode));
      EditorUtils.FillEnum(cbFade, typeof(TransformFade));
      EditorUtils.FillEnum(cbTranslateStyle, typeof(TransformTranslate));
      EditorUtils.FillEnum(cbZoomStyle, typeof(TransformZoom));

      List<EasingFunctionBase> ef = EasingFunctionBase.EasingFunctionClasses;
      // The combo holds the instances from EasingFunctionClasses, so picking one later assigns
      // that listed instance to the animation.
      cbEasingFunction.Items.AddRange(ef.ToArray());
      foreach (EasingFunctionBase easingFunction in ef)
      {
        // Matches by runtime type, not by reference, because the animation holds its own easing
        // instance. If no listed class matches, nothing is selected and the combo stays at index
        // -1.
        if (easingFunction.GetType().Equals(chartPart.EasingFunction.GetType()))
        {
          cbEasingFunction.SelectedIndex = ef.IndexOf(easingFunction);
          break;
        }
      }

      // These selections are matched against the enum items filled above.
      cbEasingMode.SelectedItem = chartPart.EasingMode;
      cbFade.SelectedItem = chartPart.Fade;
      cbTranslateStyle.SelectedItem = chartPart.TranslateStyle;
      cbZoomStyle.SelectedItem = chartPart.ZoomStyle;
      cbClip.Checked = chartPart.Clip;
      // NumericUpDown throws ArgumentOutOfRangeException when Value is outside Minimum..Maximum.
      // For this control that range is 100..10000, so a stored MaxZoom must fall inside it.
      udMaxZoom.Value = (decimal)chartPart.MaxZoom;
      // The rotate controls only accept 0..360, and the same range rule applies to RotateMax and
      // RotateMin.
      udRotateMax.Value = (decimal)(float)chartPart.RotateMax;
      udRotateMin.Value = (decimal)(float)chartPart.RotateMin;

      // Index 0 is always "None", so index 0 maps to a null Series and any index above 0 maps to a
      // real series.
      cbSeries.Items.Add("None");
      // Series are listed by display text. If two series share a name, the series handler maps
      // both entries to the first one.
      foreach (Series s in a.Chart.Series)
      {
        cbSeries.Items.Add(s.ToString());
      }

      // IndexOf returns -1 when the stored series' text is not in the list, and a SelectedIndex of
      // -1 shows no selection.
      if (chartPart.Series == null)
        cbSeries.SelectedIndex = 0;
      else
        cbSeries.SelectedIndex = cbSeries.Items.IndexOf(chartPart.Series.ToString());

      // The axis combo follows the same rule: index 0 is "None" and maps to a null Axis.
      cbAxis.Items.Add("None");
      // The listing order is Left, Right, Top, Bottom, Depth, DepthTop, then custom axes. The axis
      // handler matches by title in a different order, so the position of an entry does not decide
      // which axis it maps to.
      cbAxis.Items.Add(a.Chart.Axes.Left.TitleOrName());
      cbAxis.Items.Add(a.Chart.Axes.Right.TitleOrName());
      cbAxis.Items.Add(a.Chart.Axes.Top.TitleOrName());
      cbAxis.Items.Add(a.Chart.Axes.Bottom.TitleOrName());
      cbAxis.Items.Add(a.Chart.Axes.Depth.TitleOrName());
      cbAxis.Items.Add(a.Chart.Axes.DepthTop.TitleOrName());
      foreach (Axis axis in a.Chart.Axes.Custom)
        cbAxis.Items.Add(axis.TitleOrName());

      // The stored axis is looked up by ToString() while the entries hold TitleOrName(). The axis
      // is shown only when those texts are equal; otherwise the combo is left at -1.
      if (chartPart.Axis == null)
        cbAxis.SelectedIndex = 0;
      else
        cbAxis.SelectedIndex = cbAxis.Items.IndexOf(chartPart.Axis.ToString());
      
      // The handler is attached after the controls are filled, so the end of playback drives the
      // button state through StopStory.
      chartPart.End += new EventHandler<EventArgs>(chartPart_End);

      // Handlers that check this flag ignore the control changes made above. The series and axis
      // handlers do not check it and write their selection back while the editor is loading.
      setting = false;
    }

    /// <summary>
    /// The spinner keeps the value within 0..360. The value is converted to double and rounded
    /// before it is stored, and nothing here keeps it above or below RotateMin.
    /// </summary>
    private void udRotateMax_ValueChanged(object sender, EventArgs e)
    {
      if (!setting)
        chartPart.RotateMax = Utils.Round((double)udRotateMax.Value);
    }

    private void udRotateMin_ValueChanged(object sender, EventArgs e)
    {
      if (!setting)
        chartPart.RotateMin = Utils.Round((double)udRotateMin.Value);
    }

    /// <summary>
    /// Unlike the series and axis handlers, this one is guarded, so setting Checked during load
    /// does not write back.
    /// </summary>
    private void cbClip_CheckedChanged(object sender, EventArgs e)
    {
      if (!setting)
        chartPart.Clip = cbClip.Checked;
    }

    private void cbEasingFunction_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (!setting)
        chartPart.EasingFunction = (EasingFunctionBase)cbEasingFunction.SelectedItem;
    }

    private void cbEasingMode_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (!setting)
        chartPart.EasingMode = (EasingMode)cbEasingMode.SelectedItem;
    }

    private void cbFade_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (!setting)
        chartPart.Fade = (TransformFade)cbFade.SelectedItem;
    }

    private void cbTranslateStyle_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (!setting)
        chartPart.TranslateStyle = (TransformTranslate)cbTranslateStyle.SelectedItem;
    }

    private void cbZoomStyle_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (!setting)
        chartPart.ZoomStyle = (TransformZoom)cbZoomStyle.SelectedItem;
    }

    /// <summary>
    /// The designer range 100..10000 limits what can be stored here. The same range must hold for
    /// any value loaded into the spinner.
    /// </summary>
    private void udMaxZoom_ValueChanged(object sender, EventArgs e)
    {
      if (!setting)
        chartPart.MaxZoom = Utils.Round((double)udMaxZoom.Value);
    }

    /// <summary>
    /// Play is disabled while the animation runs, so the only ways back to the idle state are Stop
    /// and the End event. Both of these go through StopStory.
    /// </summary>
    private void bStart_Click(object sender, EventArgs e)
    {
      bStart.Enabled = false;
      bPause.Enabled = true;
      bStop.Enabled = true;

      bStart.ImageKey = "Play Pressed.png";
      bPause.ImageKey = "Pause Normal.png";
      bStop.ImageKey = "Stop Normal Blue.png";

      chartPart.Play();
    }

    /// <summary>
    /// Both branches leave the same buttons enabled. Only the Pause icon and the animation call
    /// differ: the first click pauses, the second continues, the third pauses again.
    /// </summary>
    private void bPause_Click(object sender, EventArgs e)
    {
      // A single button toggles between pausing and continuing, and this field records which state
      // is current.
      pause = !pause;
      if (pause)
      {
        bStart.Enabled = false;
        bPause.Enabled = true;
        bStop.Enabled = true;

        bStart.ImageKey = "Play Pressed.png";
        bPause.ImageKey = "Pause Pressed.png";
        bStop.ImageKey = "Stop Normal Blue.png";

        chartPart.Pause();
      }
      else
      {
        bStart.Enabled = false;
        bPause.Enabled = true;
        bStop.Enabled = true;

        bStart.ImageKey = "Play Pressed.png";
        bPause.ImageKey = "Pause Normal.png";
        bStop.ImageKey = "Stop Normal Blue.png";

        chartPart.Continue();
      }
    }

    /// <summary>
    /// After an End that arrives while paused, the user resets the buttons with Stop. Otherwise
    /// StopStory also calls Stop on the finished animation.
    /// </summary>
    private void chartPart_End(object sender, EventArgs e)
    {
      // An End event that arrives while paused leaves the buttons in their paused state.
      if (!pause)
        StopStory();
    }

    /// <summary>
    /// Returns the buttons to the idle state, where only Play is enabled, and stops the animation.
    /// </summary>
    private void StopStory()
    {
      // Clearing pause first means the next Pause click after a restart pauses rather than
      // continues.
      pause = false;
      bStart.Enabled = true;
      bPause.Enabled = false;
      bStop.Enabled = false;

      bStart.ImageKey = "Play Pressed.png";
      bPause.ImageKey = "Pause Disabled.png";
      bStop.ImageKey = "Stop Pressed Blue.png";

      // The buttons are updated before the animation is stopped.
      chartPart.Stop();
    }

    private void bStop_Click(object sender, EventArgs e)
    {
      StopStory();
    }

    /// <summary>
    /// Hover icons are cosmetic. MouseLeave always restores Play Normal, even after a click set
    /// Play Pressed.
    /// </summary>
    private void bStart_MouseEnter(object sender, EventArgs e)
    {
      bStart.ImageKey = "Play Hot.png";
    }

    private void bStart_MouseLeave(object sender, EventArgs e)
    {
      bStart.ImageKey = "Play Normal.png";
    }

    private void bPause_MouseEnter(object sender, EventArgs e)
    {
      bPause.ImageKey = "Pause Hot.png";
    }

    private void bPause_MouseLeave(object sender, EventArgs e)
    {
      // On mouse leave the icon is restored to match the current pause state, so a paused button
      // keeps its pressed look.
      if (pause)
        bPause.ImageKey = "Pause Pressed.png";
      else
        bPause.ImageKey = "Pause Normal.png";
    }

    private void bStop_MouseEnter(object sender, EventArgs e)
    {
      bStop.ImageKey = "Stop Hot.png";
    }

    /// <summary>
    /// Like Play, the Stop icon is reset to normal on leave, whatever state StopStory left it in.
    /// </summary>
    private void bStop_MouseLeave(object sender, EventArgs e)
    {
      bStop.ImageKey = "Stop Normal Blue.png";
    }

    private void cbSeries_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Any index above 0 is a real series. The series is found by comparing display text, and the
      // first series with equal text is taken.
      if (cbSeries.SelectedIndex > 0)
      {
        foreach (Series s in chartPart.Chart.Series)
        {
          // SelectedItem is the string added during load, so string Equals compares the text with
          // the series' current ToString().
          if (s.ToString().Equals(cbSeries.SelectedItem))
          {
            chartPart.Series = s;
            break;
          }
        }
      }
      else
        chartPart.Series = null;
    }

    private void cbAxis_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Index 0 is the None entry, and an empty selection (-1) also clears the axis.
      if (cbAxis.SelectedIndex > 0)
      {
        // The text is compared with the built-in axes in a fixed order. When two axes share a
        // title, the earlier one in this chain is chosen.
        if (((string)cbAxis.SelectedItem).Equals(chartPart.Chart.Axes.Left.TitleOrName()))
          chartPart.Axis = chartPart.Chart.Axes.Left;
        else if (((string)cbAxis.SelectedItem).Equals(chartPart.Chart.Axes.Top.TitleOrName()))
          chartPart.Axis = chartPart.Chart.Axes.Top;
        else if (((string)cbAxis.SelectedItem).Equals(chartPart.Chart.Axes.Right.TitleOrName()))
          chartPart.Axis = chartPart.Chart.Axes.Right;
        else if (((string)cbAxis.SelectedItem).Equals(chartPart.Chart.Axes.Bottom.TitleOrName()))
          chartPart.Axis = chartPart.Chart.Axes.Bottom;
        else if (((string)cbAxis.SelectedItem).Equals(chartPart.Chart.Axes.Depth.TitleOrName()))
          chartPart.Axis = chartPart.Chart.Axes.Depth;
        else if (((string)cbAxis.SelectedItem).Equals(chartPart.Chart.Axes.DepthTop.TitleOrName()))
          chartPart.Axis = chartPart.Chart.Axes.DepthTop;
        else if (chartPart.Chart.Axes.Count > 0)
        {
          // Custom axes are searched last and also matched by title. If nothing matches, the Axis
          // stays unchanged.
          foreach (Axis s in chartPart.Chart.Axes.Custom)
          {
            // A renamed custom axis no longer matches its old entry, so the stored Axis keeps its
            // previous value.
            if (s.TitleOrName().Equals(cbAxis.SelectedItem))
            {
              chartPart.Axis = s;
              break;
            }
          }
        }
      }
      else
        chartPart.Axis = null;
    }
  }
}
