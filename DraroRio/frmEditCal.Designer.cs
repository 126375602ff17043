using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DraroRio
{
    public partial class frmEditCal : ThreadSafeForm
    {
        #region Fields (3) 

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labTitle;
        private System.Windows.Forms.Label labCalNameTitle;
        private System.Windows.Forms.Label labZeroTitle;
        private System.Windows.Forms.Label labAlarmLoTitle;
        private System.Windows.Forms.Label labSpanTitle;
        private System.Windows.Forms.Label labAlarmHiTitle;
        private RadioButton radConst0;
        private RadioButton radConst1;
        private RadioButton radConst2;
        private Label labCalName;
        private Label labSpan;
        private Label labZero;
        private Label labAlarmHi;
        private Label labAlarmLo;
        private Label labCEFchange;
        private RadioButton radConst3;

        #endregion Fields 

        #region Methods (2) 

        // Protected Methods (1) 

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
        } //Dispose 

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEditCal));
            this.labTitle = new System.Windows.Forms.Label();
            this.labCalNameTitle = new System.Windows.Forms.Label();
            this.labZeroTitle = new System.Windows.Forms.Label();
            this.labAlarmLoTitle = new System.Windows.Forms.Label();
            this.labSpanTitle = new System.Windows.Forms.Label();
            this.labAlarmHiTitle = new System.Windows.Forms.Label();
            this.radConst0 = new System.Windows.Forms.RadioButton();
            this.radConst1 = new System.Windows.Forms.RadioButton();
            this.radConst2 = new System.Windows.Forms.RadioButton();
            this.labCalName = new System.Windows.Forms.Label();
            this.labSpan = new System.Windows.Forms.Label();
            this.labZero = new System.Windows.Forms.Label();
            this.labAlarmHi = new System.Windows.Forms.Label();
            this.labAlarmLo = new System.Windows.Forms.Label();
            this.labCEFchange = new System.Windows.Forms.Label();
            this.radConst3 = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            resources.ApplyResources(this.labTitle, "labTitle");
            this.labTitle.Name = "labTitle";
            // 
            // labCalNameTitle
            // 
            resources.ApplyResources(this.labCalNameTitle, "labCalNameTitle");
            this.labCalNameTitle.Name = "labCalNameTitle";
            // 
            // labZeroTitle
            // 
            resources.ApplyResources(this.labZeroTitle, "labZeroTitle");
            this.labZeroTitle.Name = "labZeroTitle";
            // 
            // labAlarmLoTitle
            // 
            resources.ApplyResources(this.labAlarmLoTitle, "labAlarmLoTitle");
            this.labAlarmLoTitle.Name = "labAlarmLoTitle";
            // 
            // labSpanTitle
            // 
            resources.ApplyResources(this.labSpanTitle, "labSpanTitle");
            this.labSpanTitle.Name = "labSpanTitle";
            // 
            // labAlarmHiTitle
            // 
            resources.ApplyResources(this.labAlarmHiTitle, "labAlarmHiTitle");
            this.labAlarmHiTitle.Name = "labAlarmHiTitle";
            // 
            // radConst0
            // 
            resources.ApplyResources(this.radConst0, "radConst0");
            this.radConst0.Checked = true;
            this.radConst0.Name = "radConst0";
            this.radConst0.TabStop = true;
            this.radConst0.UseVisualStyleBackColor = true;
            this.radConst0.CheckedChanged += new System.EventHandler(this.radConst_CheckedChanged);
            // 
            // radConst1
            // 
            resources.ApplyResources(this.radConst1, "radConst1");
            this.radConst1.Name = "radConst1";
            this.radConst1.UseVisualStyleBackColor = true;
            this.radConst1.CheckedChanged += new System.EventHandler(this.radConst_CheckedChanged);
            // 
            // radConst2
            // 
            resources.ApplyResources(this.radConst2, "radConst2");
            this.radConst2.Name = "radConst2";
            this.radConst2.UseVisualStyleBackColor = true;
            this.radConst2.CheckedChanged += new System.EventHandler(this.radConst_CheckedChanged);
            // 
            // labCalName
            // 
            resources.ApplyResources(this.labCalName, "labCalName");
            this.labCalName.ForeColor = System.Drawing.Color.DodgerBlue;
            this.labCalName.Name = "labCalName";
            this.labCalName.Click += new System.EventHandler(this.labCalName_Click);
            this.labCalName.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.labCalName.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // labSpan
            // 
            resources.ApplyResources(this.labSpan, "labSpan");
            this.labSpan.ForeColor = System.Drawing.Color.DodgerBlue;
            this.labSpan.Name = "labSpan";
            this.labSpan.Click += new System.EventHandler(this.labSpan_Click);
            this.labSpan.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.labSpan.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // labZero
            // 
            resources.ApplyResources(this.labZero, "labZero");
            this.labZero.ForeColor = System.Drawing.Color.DodgerBlue;
            this.labZero.Name = "labZero";
            this.labZero.Click += new System.EventHandler(this.labZero_Click);
            this.labZero.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.labZero.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // labAlarmHi
            // 
            resources.ApplyResources(this.labAlarmHi, "labAlarmHi");
            this.labAlarmHi.ForeColor = System.Drawing.Color.DodgerBlue;
            this.labAlarmHi.Name = "labAlarmHi";
            this.labAlarmHi.Click += new System.EventHandler(this.labAlarmHi_Click);
            this.labAlarmHi.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.labAlarmHi.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // labAlarmLo
            // 
            resources.ApplyResources(this.labAlarmLo, "labAlarmLo");
            this.labAlarmLo.ForeColor = System.Drawing.Color.DodgerBlue;
            this.labAlarmLo.Name = "labAlarmLo";
            this.labAlarmLo.Click += new System.EventHandler(this.labAlarmLo_Click);
            this.labAlarmLo.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.labAlarmLo.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // labCEF
            // 
            resources.ApplyResources(this.labCEFchange, "labCEFchange");
            this.labCEFchange.ForeColor = System.Drawing.Color.DodgerBlue;
            this.labCEFchange.Name = "labCEFchange";
            this.labCEFchange.Click += new System.EventHandler(this.labCEFchange_Click);
            this.labCEFchange.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.labCEFchange.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // radConst3
            // 
            resources.ApplyResources(this.radConst3, "radConst3");
            this.radConst3.Name = "radConst3";
            this.radConst3.UseVisualStyleBackColor = true;
            this.radConst3.CheckedChanged += new System.EventHandler(this.radConst_CheckedChanged);
            // 
            // frmEditCal
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CausesValidation = false;
            this.Controls.Add(this.radConst3);
            this.Controls.Add(this.labCEFchange);
            this.Controls.Add(this.labAlarmLo);
            this.Controls.Add(this.labAlarmHi);
            this.Controls.Add(this.labZero);
            this.Controls.Add(this.labSpan);
            this.Controls.Add(this.labCalName);
            this.Controls.Add(this.radConst2);
            this.Controls.Add(this.radConst1);
            this.Controls.Add(this.radConst0);
            this.Controls.Add(this.labAlarmHiTitle);
            this.Controls.Add(this.labSpanTitle);
            this.Controls.Add(this.labAlarmLoTitle);
            this.Controls.Add(this.labZeroTitle);
            this.Controls.Add(this.labCalNameTitle);
            this.Controls.Add(this.labTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmEditCal";
            this.Activated += new System.EventHandler(this.frmEditCal_Activated);
            this.Load += new System.EventHandler(this.frmEditCal_Load);
            this.VisibleChanged += new System.EventHandler(this.frmEditCal_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        } //InitializeComponent

        #endregion Methods 

    } //frmEditCal
}
