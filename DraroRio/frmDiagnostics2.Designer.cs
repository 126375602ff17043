using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SettingsHandler;

namespace DraroRio
{
    public partial class frmDiagnostics2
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDiagnostics2));
            this.labTitle = new System.Windows.Forms.Label();
            this.panVCC = new System.Windows.Forms.Panel();
            this.labVCCfault = new System.Windows.Forms.Label();
            this.panHiSig = new System.Windows.Forms.Panel();
            this.labHiSig = new System.Windows.Forms.Label();
            this.panMotor = new System.Windows.Forms.Panel();
            this.labMotor = new System.Windows.Forms.Label();
            this.panVP = new System.Windows.Forms.Panel();
            this.labVPfault = new System.Windows.Forms.Label();
            this.panVN = new System.Windows.Forms.Panel();
            this.labVNfault = new System.Windows.Forms.Label();
            this.panDirtyWin = new System.Windows.Forms.Panel();
            this.labDirtyWin = new System.Windows.Forms.Label();
            this.panIntTemp = new System.Windows.Forms.Panel();
            this.labIntTemp = new System.Windows.Forms.Label();
            this.panDetector = new System.Windows.Forms.Panel();
            this.labDetector = new System.Windows.Forms.Label();
            this.panLoSig = new System.Windows.Forms.Panel();
            this.labLoSig = new System.Windows.Forms.Label();

            this.panVCC.SuspendLayout();
            this.panHiSig.SuspendLayout();
            this.panMotor.SuspendLayout();
            this.panVP.SuspendLayout();
            this.panVN.SuspendLayout();
            this.panDirtyWin.SuspendLayout();
            this.panIntTemp.SuspendLayout();
            this.panDetector.SuspendLayout();
            this.panLoSig.SuspendLayout();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            resources.ApplyResources(this.labTitle, "labTitle");
            this.labTitle.Name = "labTitle";
            // 
            // panVCC
            // 
            resources.ApplyResources(this.panVCC, "panVCC");
            this.panVCC.Controls.Add(this.labVCCfault);
            this.panVCC.Name = "panVCC";
            this.panVCC.Tag = "Green";
            // 
            // labVCCfault
            // 
            resources.ApplyResources(this.labVCCfault, "labVCCfault");
            this.labVCCfault.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.labVCCfault.ForeColor = System.Drawing.Color.White;
            this.labVCCfault.Name = "labVCCfault";
            // 
            // panHiSig
            // 
            resources.ApplyResources(this.panHiSig, "panHiSig");
            this.panHiSig.Controls.Add(this.labHiSig);
            this.panHiSig.Name = "panHiSig";
            this.panHiSig.Tag = "Green";
            // 
            // labHiSig
            // 
            resources.ApplyResources(this.labHiSig, "labHiSig");
            this.labHiSig.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.labHiSig.ForeColor = System.Drawing.Color.White;
            this.labHiSig.Name = "labHiSig";
            // 
            // panMotor
            // 
            resources.ApplyResources(this.panMotor, "panMotor");
            this.panMotor.Controls.Add(this.labMotor);
            this.panMotor.Name = "panMotor";
            this.panMotor.Tag = "Green";
            // 
            // labMotor
            // 
            resources.ApplyResources(this.labMotor, "labMotor");
            this.labMotor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.labMotor.ForeColor = System.Drawing.Color.White;
            this.labMotor.Name = "labMotor";
            // 
            // panVP
            // 
            resources.ApplyResources(this.panVP, "panVP");
            this.panVP.Controls.Add(this.labVPfault);
            this.panVP.Name = "panVP";
            this.panVP.Tag = "Green";
            // 
            // labVPfault
            // 
            resources.ApplyResources(this.labVPfault, "labVPfault");
            this.labVPfault.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.labVPfault.ForeColor = System.Drawing.Color.White;
            this.labVPfault.Name = "labVPfault";
            // 
            // panVN
            // 
            resources.ApplyResources(this.panVN, "panVN");
            this.panVN.Controls.Add(this.labVNfault);
            this.panVN.Name = "panVN";
            this.panVN.Tag = "Green";
            // 
            // labVNfault
            // 
            resources.ApplyResources(this.labVNfault, "labVNfault");
            this.labVNfault.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.labVNfault.ForeColor = System.Drawing.Color.White;
            this.labVNfault.Name = "labVNfault";
            // 
            // panDirtyWin
            // 
            resources.ApplyResources(this.panDirtyWin, "panDirtyWin");
            this.panDirtyWin.Controls.Add(this.labDirtyWin);
            this.panDirtyWin.Name = "panDirtyWin";
            this.panDirtyWin.Tag = "Green";
            // 
            // labDirtyWin
            // 
            resources.ApplyResources(this.labDirtyWin, "labDirtyWin");
            this.labDirtyWin.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.labDirtyWin.ForeColor = System.Drawing.Color.White;
            this.labDirtyWin.Name = "labDirtyWin";
            // 
            // panIntTemp
            // 
            resources.ApplyResources(this.panIntTemp, "panIntTemp");
            this.panIntTemp.Controls.Add(this.labIntTemp);
            this.panIntTemp.Name = "panIntTemp";
            this.panIntTemp.Tag = "Green";
            // 
            // labIntTemp
            // 
            resources.ApplyResources(this.labIntTemp, "labIntTemp");
            this.labIntTemp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.labIntTemp.ForeColor = System.Drawing.Color.White;
            this.labIntTemp.Name = "labIntTemp";
            // 
            // panDetector
            // 
            resources.ApplyResources(this.panDetector, "panDetector");
            this.panDetector.Controls.Add(this.labDetector);
            this.panDetector.Name = "panDetector";
            this.panDetector.Tag = "Green";
            // 
            // labDetector
            // 
            resources.ApplyResources(this.labDetector, "labDetector");
            this.labDetector.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.labDetector.ForeColor = System.Drawing.Color.White;
            this.labDetector.Name = "labDetector";
            // 
            // panLoSig
            // 
            resources.ApplyResources(this.panLoSig, "panLoSig");
            this.panLoSig.Controls.Add(this.labLoSig);
            this.panLoSig.Name = "panLoSig";
            this.panLoSig.Tag = "Green";
            // 
            // labLoSig
            // 
            resources.ApplyResources(this.labLoSig, "labLoSig");
            this.labLoSig.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.labLoSig.ForeColor = System.Drawing.Color.White;
            this.labLoSig.Name = "labLoSig";
            // 
            // frmDiagnostics2
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CausesValidation = false;
            this.Controls.Add(this.panVCC);
            this.Controls.Add(this.panHiSig);
            this.Controls.Add(this.panMotor);
            this.Controls.Add(this.panVP);
            this.Controls.Add(this.panVN);
            this.Controls.Add(this.panDirtyWin);
            this.Controls.Add(this.panIntTemp);
            this.Controls.Add(this.panDetector);
            this.Controls.Add(this.panLoSig);
            this.Controls.Add(this.labTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmDiagnostics2";
            this.Activated += new System.EventHandler(this.frmDiagnostics2_Activated);
            this.Load += new System.EventHandler(this.frmDiagnostics2_Load);
            this.VisibleChanged += new System.EventHandler(this.frmDiagnostics2_VisibleChanged);
            this.panVCC.ResumeLayout(false);
            this.panVCC.PerformLayout();
            this.panHiSig.ResumeLayout(false);
            this.panHiSig.PerformLayout();
            this.panMotor.ResumeLayout(false);
            this.panMotor.PerformLayout();
            this.panVP.ResumeLayout(false);
            this.panVP.PerformLayout();
            this.panVN.ResumeLayout(false);
            this.panVN.PerformLayout();
            this.panDirtyWin.ResumeLayout(false);
            this.panIntTemp.ResumeLayout(false);
            this.panIntTemp.PerformLayout();
            this.panDetector.ResumeLayout(false);
            this.panDetector.PerformLayout();
            this.panLoSig.ResumeLayout(false);
            this.panLoSig.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Label labTitle;
        private System.Windows.Forms.Panel panVCC;
        private System.Windows.Forms.Label labVCCfault;
        private System.Windows.Forms.Panel panHiSig;
        private System.Windows.Forms.Label labHiSig;
        private System.Windows.Forms.Panel panMotor;
        private System.Windows.Forms.Label labMotor;
        private System.Windows.Forms.Panel panVP;
        private System.Windows.Forms.Label labVPfault;
        private System.Windows.Forms.Panel panVN;
        private System.Windows.Forms.Label labVNfault;
        private System.Windows.Forms.Panel panDirtyWin;
        private System.Windows.Forms.Label labDirtyWin;
        private System.Windows.Forms.Panel panIntTemp;
        private System.Windows.Forms.Label labIntTemp;
        private System.Windows.Forms.Panel panDetector;
        private System.Windows.Forms.Label labDetector;
        private System.Windows.Forms.Panel panLoSig;
        private System.Windows.Forms.Label labLoSig;
    }
}
