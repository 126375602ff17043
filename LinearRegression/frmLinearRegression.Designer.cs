namespace LinearRegression
{
    partial class frmLinearRegression
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLinearRegression));
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
            this.btnSave = new System.Windows.Forms.Button();
            this.labRlab = new System.Windows.Forms.Label();
            this.labR_Lab = new System.Windows.Forms.Label();
            this.labNewZeroTitle = new System.Windows.Forms.Label();
            this.labNewZero = new System.Windows.Forms.Label();
            this.labNewSpanTitle = new System.Windows.Forms.Label();
            this.labNewSpan = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.labStdLab = new System.Windows.Forms.Label();
            this.labStdErr = new System.Windows.Forms.Label();
            this.chartReg = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.btnRemoveRow = new System.Windows.Forms.Button();
            this.btnCalculate = new System.Windows.Forms.Button();
            this.btnAddRow = new System.Windows.Forms.Button();
            this.labOrgZerolab = new System.Windows.Forms.Label();
            this.labOrgZero = new System.Windows.Forms.Label();
            this.labOrgSpanlab = new System.Windows.Forms.Label();
            this.labOrgSpan = new System.Windows.Forms.Label();
            this.btnSaveFigures = new System.Windows.Forms.Button();
            this.btnLoadFigures = new System.Windows.Forms.Button();
            this.txtSourceZero = new System.Windows.Forms.TextBox();
            this.txtSourceSpan = new System.Windows.Forms.TextBox();
            this.radCal = new System.Windows.Forms.RadioButton();
            this.radOffset = new System.Windows.Forms.RadioButton();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabChart = new System.Windows.Forms.TabPage();
            this.tabStats = new System.Windows.Forms.TabPage();
            this.chkAutoScale = new System.Windows.Forms.CheckBox();
            this.grpScale = new System.Windows.Forms.GroupBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.txtLabMin = new System.Windows.Forms.TextBox();
            this.txtLabMax = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.txtMCTmax = new System.Windows.Forms.TextBox();
            this.txtMCTmin = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labMCTzero = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.labMCTspan = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.labSourceZero = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.labSourceSpan = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labZeroOffset = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.labCalZero = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.labCalSpan = new System.Windows.Forms.Label();
            this.labCalTitle = new System.Windows.Forms.Label();
            this.labConstTitle = new System.Windows.Forms.Label();
            this.labCal = new System.Windows.Forms.Label();
            this.labConst = new System.Windows.Forms.Label();
            this.custDgvReadings = new CustomGridView.CustomDGV();
            ((System.ComponentModel.ISupportInitialize)(this.chartReg)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabChart.SuspendLayout();
            this.tabStats.SuspendLayout();
            this.grpScale.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.custDgvReadings)).BeginInit();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // labRlab
            // 
            resources.ApplyResources(this.labRlab, "labRlab");
            this.labRlab.Name = "labRlab";
            // 
            // labR_Lab
            // 
            resources.ApplyResources(this.labR_Lab, "labR_Lab");
            this.labR_Lab.Name = "labR_Lab";
            // 
            // labNewZeroTitle
            // 
            resources.ApplyResources(this.labNewZeroTitle, "labNewZeroTitle");
            this.labNewZeroTitle.Name = "labNewZeroTitle";
            // 
            // labNewZero
            // 
            resources.ApplyResources(this.labNewZero, "labNewZero");
            this.labNewZero.Name = "labNewZero";
            // 
            // labNewSpanTitle
            // 
            resources.ApplyResources(this.labNewSpanTitle, "labNewSpanTitle");
            this.labNewSpanTitle.Name = "labNewSpanTitle";
            // 
            // labNewSpan
            // 
            resources.ApplyResources(this.labNewSpan, "labNewSpan");
            this.labNewSpan.Name = "labNewSpan";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // labStdLab
            // 
            resources.ApplyResources(this.labStdLab, "labStdLab");
            this.labStdLab.Name = "labStdLab";
            // 
            // labStdErr
            // 
            resources.ApplyResources(this.labStdErr, "labStdErr");
            this.labStdErr.Name = "labStdErr";
            // 
            // chartReg
            // 
            resources.ApplyResources(this.chartReg, "chartReg");
            chartArea1.AxisX.Interval = 1D;
            chartArea1.AxisX.Maximum = 20D;
            chartArea1.AxisX.Title = "LAB";
            chartArea1.AxisY.Interval = 1D;
            chartArea1.AxisY.Maximum = 20D;
            chartArea1.AxisY.TextOrientation = System.Windows.Forms.DataVisualization.Charting.TextOrientation.Stacked;
            chartArea1.AxisY.Title = "MCT";
            chartArea1.Name = "ChartArea1";
            this.chartReg.ChartAreas.Add(chartArea1);
            legend1.Name = "Legend1";
            this.chartReg.Legends.Add(legend1);
            this.chartReg.Name = "chartReg";
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Point;
            series1.Color = System.Drawing.Color.DarkBlue;
            series1.Legend = "Legend1";
            series1.MarkerSize = 8;
            series1.Name = "LAB_MCT";
            series2.BorderWidth = 3;
            series2.ChartArea = "ChartArea1";
            series2.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series2.Color = System.Drawing.Color.Lime;
            series2.Legend = "Legend1";
            series2.Name = "GradLine";
            this.chartReg.Series.Add(series1);
            this.chartReg.Series.Add(series2);
            // 
            // btnRemoveRow
            // 
            resources.ApplyResources(this.btnRemoveRow, "btnRemoveRow");
            this.btnRemoveRow.BackColor = System.Drawing.Color.Red;
            this.btnRemoveRow.Name = "btnRemoveRow";
            this.btnRemoveRow.UseVisualStyleBackColor = false;
            this.btnRemoveRow.Click += new System.EventHandler(this.btnRemoveRow_Click);
            // 
            // btnCalculate
            // 
            resources.ApplyResources(this.btnCalculate, "btnCalculate");
            this.btnCalculate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.btnCalculate.Name = "btnCalculate";
            this.btnCalculate.UseVisualStyleBackColor = false;
            this.btnCalculate.Click += new System.EventHandler(this.btnCalculate_Click);
            // 
            // btnAddRow
            // 
            resources.ApplyResources(this.btnAddRow, "btnAddRow");
            this.btnAddRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btnAddRow.Name = "btnAddRow";
            this.btnAddRow.UseVisualStyleBackColor = false;
            this.btnAddRow.Click += new System.EventHandler(this.btnAddRow_Click);
            // 
            // labOrgZerolab
            // 
            resources.ApplyResources(this.labOrgZerolab, "labOrgZerolab");
            this.labOrgZerolab.Name = "labOrgZerolab";
            // 
            // labOrgZero
            // 
            resources.ApplyResources(this.labOrgZero, "labOrgZero");
            this.labOrgZero.Name = "labOrgZero";
            // 
            // labOrgSpanlab
            // 
            resources.ApplyResources(this.labOrgSpanlab, "labOrgSpanlab");
            this.labOrgSpanlab.Name = "labOrgSpanlab";
            // 
            // labOrgSpan
            // 
            resources.ApplyResources(this.labOrgSpan, "labOrgSpan");
            this.labOrgSpan.Name = "labOrgSpan";
            // 
            // btnSaveFigures
            // 
            resources.ApplyResources(this.btnSaveFigures, "btnSaveFigures");
            this.btnSaveFigures.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnSaveFigures.Name = "btnSaveFigures";
            this.btnSaveFigures.UseVisualStyleBackColor = false;
            this.btnSaveFigures.Click += new System.EventHandler(this.btnSaveFigures_Click);
            // 
            // btnLoadFigures
            // 
            resources.ApplyResources(this.btnLoadFigures, "btnLoadFigures");
            this.btnLoadFigures.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnLoadFigures.Name = "btnLoadFigures";
            this.btnLoadFigures.UseVisualStyleBackColor = false;
            this.btnLoadFigures.Click += new System.EventHandler(this.btnLoadFigures_Click);
            // 
            // txtSourceZero
            // 
            resources.ApplyResources(this.txtSourceZero, "txtSourceZero");
            this.txtSourceZero.Name = "txtSourceZero";
            this.txtSourceZero.Validating += new System.ComponentModel.CancelEventHandler(this.txtSourceZero_Validating);
            // 
            // txtSourceSpan
            // 
            resources.ApplyResources(this.txtSourceSpan, "txtSourceSpan");
            this.txtSourceSpan.Name = "txtSourceSpan";
            this.txtSourceSpan.Validating += new System.ComponentModel.CancelEventHandler(this.txtSourceSpan_Validating);
            // 
            // radCal
            // 
            resources.ApplyResources(this.radCal, "radCal");
            this.radCal.Checked = true;
            this.radCal.Name = "radCal";
            this.radCal.TabStop = true;
            this.radCal.UseVisualStyleBackColor = true;
            this.radCal.CheckedChanged += new System.EventHandler(this.radCal_CheckedChanged);
            // 
            // radOffset
            // 
            resources.ApplyResources(this.radOffset, "radOffset");
            this.radOffset.Name = "radOffset";
            this.radOffset.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabChart);
            this.tabControl1.Controls.Add(this.tabStats);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabControl1_KeyDown);
            // 
            // tabChart
            // 
            resources.ApplyResources(this.tabChart, "tabChart");
            this.tabChart.BackColor = System.Drawing.SystemColors.Control;
            this.tabChart.Controls.Add(this.chartReg);
            this.tabChart.Name = "tabChart";
            // 
            // tabStats
            // 
            resources.ApplyResources(this.tabStats, "tabStats");
            this.tabStats.BackColor = System.Drawing.SystemColors.Control;
            this.tabStats.Controls.Add(this.chkAutoScale);
            this.tabStats.Controls.Add(this.grpScale);
            this.tabStats.Controls.Add(this.label1);
            this.tabStats.Controls.Add(this.labMCTzero);
            this.tabStats.Controls.Add(this.label5);
            this.tabStats.Controls.Add(this.labMCTspan);
            this.tabStats.Controls.Add(this.label11);
            this.tabStats.Controls.Add(this.labSourceZero);
            this.tabStats.Controls.Add(this.label14);
            this.tabStats.Controls.Add(this.labSourceSpan);
            this.tabStats.Controls.Add(this.groupBox1);
            this.tabStats.Controls.Add(this.label2);
            this.tabStats.Controls.Add(this.labZeroOffset);
            this.tabStats.Controls.Add(this.label4);
            this.tabStats.Controls.Add(this.labCalZero);
            this.tabStats.Controls.Add(this.label7);
            this.tabStats.Controls.Add(this.labCalSpan);
            this.tabStats.Controls.Add(this.labRlab);
            this.tabStats.Controls.Add(this.labR_Lab);
            this.tabStats.Controls.Add(this.labStdLab);
            this.tabStats.Controls.Add(this.labStdErr);
            this.tabStats.Name = "tabStats";
            // 
            // chkAutoScale
            // 
            resources.ApplyResources(this.chkAutoScale, "chkAutoScale");
            this.chkAutoScale.Name = "chkAutoScale";
            this.chkAutoScale.UseVisualStyleBackColor = true;
            this.chkAutoScale.CheckedChanged += new System.EventHandler(this.chkAutoScale_CheckedChanged);
            // 
            // grpScale
            // 
            resources.ApplyResources(this.grpScale, "grpScale");
            this.grpScale.Controls.Add(this.label16);
            this.grpScale.Controls.Add(this.label17);
            this.grpScale.Controls.Add(this.txtLabMin);
            this.grpScale.Controls.Add(this.txtLabMax);
            this.grpScale.Controls.Add(this.label19);
            this.grpScale.Controls.Add(this.label18);
            this.grpScale.Controls.Add(this.txtMCTmax);
            this.grpScale.Controls.Add(this.txtMCTmin);
            this.grpScale.Name = "grpScale";
            this.grpScale.TabStop = false;
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // txtLabMin
            // 
            resources.ApplyResources(this.txtLabMin, "txtLabMin");
            this.txtLabMin.Name = "txtLabMin";
            this.txtLabMin.Validating += new System.ComponentModel.CancelEventHandler(this.txtLabMin_Validating);
            // 
            // txtLabMax
            // 
            resources.ApplyResources(this.txtLabMax, "txtLabMax");
            this.txtLabMax.Name = "txtLabMax";
            this.txtLabMax.Validating += new System.ComponentModel.CancelEventHandler(this.txtLabMax_Validating);
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // txtMCTmax
            // 
            resources.ApplyResources(this.txtMCTmax, "txtMCTmax");
            this.txtMCTmax.Name = "txtMCTmax";
            this.txtMCTmax.Validating += new System.ComponentModel.CancelEventHandler(this.txtMCTmax_Validating);
            // 
            // txtMCTmin
            // 
            resources.ApplyResources(this.txtMCTmin, "txtMCTmin");
            this.txtMCTmin.Name = "txtMCTmin";
            this.txtMCTmin.Validating += new System.ComponentModel.CancelEventHandler(this.txtMCTmin_Validating);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labMCTzero
            // 
            resources.ApplyResources(this.labMCTzero, "labMCTzero");
            this.labMCTzero.Name = "labMCTzero";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // labMCTspan
            // 
            resources.ApplyResources(this.labMCTspan, "labMCTspan");
            this.labMCTspan.Name = "labMCTspan";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // labSourceZero
            // 
            resources.ApplyResources(this.labSourceZero, "labSourceZero");
            this.labSourceZero.Name = "labSourceZero";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // labSourceSpan
            // 
            resources.ApplyResources(this.labSourceSpan, "labSourceSpan");
            this.labSourceSpan.Name = "labSourceSpan";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.radCal);
            this.groupBox1.Controls.Add(this.radOffset);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // labZeroOffset
            // 
            resources.ApplyResources(this.labZeroOffset, "labZeroOffset");
            this.labZeroOffset.Name = "labZeroOffset";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // labCalZero
            // 
            resources.ApplyResources(this.labCalZero, "labCalZero");
            this.labCalZero.Name = "labCalZero";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // labCalSpan
            // 
            resources.ApplyResources(this.labCalSpan, "labCalSpan");
            this.labCalSpan.Name = "labCalSpan";
            // 
            // labCalTitle
            // 
            resources.ApplyResources(this.labCalTitle, "labCalTitle");
            this.labCalTitle.Name = "labCalTitle";
            // 
            // labConstTitle
            // 
            resources.ApplyResources(this.labConstTitle, "labConstTitle");
            this.labConstTitle.Name = "labConstTitle";
            // 
            // labCal
            // 
            resources.ApplyResources(this.labCal, "labCal");
            this.labCal.Name = "labCal";
            // 
            // labConst
            // 
            resources.ApplyResources(this.labConst, "labConst");
            this.labConst.Name = "labConst";
            // 
            // custDgvReadings
            // 
            resources.ApplyResources(this.custDgvReadings, "custDgvReadings");
            this.custDgvReadings.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.custDgvReadings.Name = "custDgvReadings";
            this.custDgvReadings.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.custDgvReadings_CellClick);
            this.custDgvReadings.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.custDgvReadings_CellEnter);
            this.custDgvReadings.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.custDgvReadings_CellValidating);
            this.custDgvReadings.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.custDgvReadings_CellValueChanged);
            this.custDgvReadings.RowHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.custDgvReadings_RowHeaderMouseClick);
            // 
            // frmLinearRegression
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.custDgvReadings);
            this.Controls.Add(this.labConst);
            this.Controls.Add(this.labCal);
            this.Controls.Add(this.labConstTitle);
            this.Controls.Add(this.labCalTitle);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.txtSourceSpan);
            this.Controls.Add(this.txtSourceZero);
            this.Controls.Add(this.btnSaveFigures);
            this.Controls.Add(this.btnLoadFigures);
            this.Controls.Add(this.labOrgZerolab);
            this.Controls.Add(this.labOrgZero);
            this.Controls.Add(this.labOrgSpanlab);
            this.Controls.Add(this.labOrgSpan);
            this.Controls.Add(this.btnRemoveRow);
            this.Controls.Add(this.btnCalculate);
            this.Controls.Add(this.btnAddRow);
            this.Controls.Add(this.labNewZeroTitle);
            this.Controls.Add(this.labNewZero);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.labNewSpanTitle);
            this.Controls.Add(this.labNewSpan);
            this.MinimizeBox = false;
            this.Name = "frmLinearRegression";
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmLinearRegression_FormClosing);
            this.Load += new System.EventHandler(this.frmLinearRegression_Load);
            this.Shown += new System.EventHandler(this.frmLinearRegression_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.chartReg)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabChart.ResumeLayout(false);
            this.tabStats.ResumeLayout(false);
            this.tabStats.PerformLayout();
            this.grpScale.ResumeLayout(false);
            this.grpScale.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.custDgvReadings)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label labRlab;
        private System.Windows.Forms.Label labR_Lab;
        private System.Windows.Forms.Label labNewZeroTitle;
        private System.Windows.Forms.Label labNewZero;
        private System.Windows.Forms.Label labNewSpanTitle;
        private System.Windows.Forms.Label labNewSpan;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label labStdLab;
        private System.Windows.Forms.Label labStdErr;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartReg;
        private System.Windows.Forms.Button btnRemoveRow;
        private System.Windows.Forms.Button btnCalculate;
        private System.Windows.Forms.Button btnAddRow;
        private System.Windows.Forms.Label labOrgZerolab;
        private System.Windows.Forms.Label labOrgZero;
        private System.Windows.Forms.Label labOrgSpanlab;
        private System.Windows.Forms.Label labOrgSpan;
        private System.Windows.Forms.Button btnSaveFigures;
        private System.Windows.Forms.Button btnLoadFigures;
        private System.Windows.Forms.TextBox txtSourceZero;
        private System.Windows.Forms.TextBox txtSourceSpan;
        private System.Windows.Forms.RadioButton radCal;
        private System.Windows.Forms.RadioButton radOffset;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabChart;
        private System.Windows.Forms.TabPage tabStats;
        private System.Windows.Forms.TextBox txtMCTmax;
        private System.Windows.Forms.TextBox txtMCTmin;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox txtLabMax;
        private System.Windows.Forms.TextBox txtLabMin;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label labSourceZero;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label labSourceSpan;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labZeroOffset;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label labCalZero;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label labCalSpan;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labMCTzero;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label labMCTspan;
        private System.Windows.Forms.Label labCalTitle;
        private System.Windows.Forms.Label labConstTitle;
        private System.Windows.Forms.Label labCal;
        private System.Windows.Forms.Label labConst;
        private CustomGridView.CustomDGV custDgvReadings;
        private System.Windows.Forms.CheckBox chkAutoScale;
        private System.Windows.Forms.GroupBox grpScale;
    }
}
