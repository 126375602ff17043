using System;
using System.Windows.Forms;

namespace DraroRio
{
    public partial class frmEEPROM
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEEPROM));
            this.labTitle = new System.Windows.Forms.Label();
            this.labReset = new System.Windows.Forms.Label();
            this.pbxReset = new System.Windows.Forms.PictureBox();
            this.labRestore = new System.Windows.Forms.Label();
            this.pbxRestore = new System.Windows.Forms.PictureBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbxReset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxRestore)).BeginInit();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            resources.ApplyResources(this.labTitle, "labTitle");
            this.labTitle.Name = "labTitle";
            // 
            // labReset
            // 
            resources.ApplyResources(this.labReset, "labReset");
            this.labReset.ForeColor = System.Drawing.Color.Black;
            this.labReset.Name = "labReset";
            this.labReset.Tag = "2";
            this.labReset.MouseDown += new System.Windows.Forms.MouseEventHandler(this.labReset_MouseDown);
            this.labReset.MouseUp += new System.Windows.Forms.MouseEventHandler(this.labReset_MouseUp);
            // 
            // pbxReset
            // 
            resources.ApplyResources(this.pbxReset, "pbxReset");
            this.pbxReset.Image = global::DraroRio.Properties.Resources.a4_54px_btn_Up__4_;
            this.pbxReset.Name = "pbxReset";
            this.pbxReset.TabStop = false;
            // 
            // labRestore
            // 
            resources.ApplyResources(this.labRestore, "labRestore");
            this.labRestore.ForeColor = System.Drawing.Color.Black;
            this.labRestore.Name = "labRestore";
            this.labRestore.Tag = "1";
            this.labRestore.MouseDown += new System.Windows.Forms.MouseEventHandler(this.labRestore_MouseDown);
            this.labRestore.MouseUp += new System.Windows.Forms.MouseEventHandler(this.labRestore_MouseUp);
            // 
            // pbxRestore
            // 
            resources.ApplyResources(this.pbxRestore, "pbxRestore");
            this.pbxRestore.Image = global::DraroRio.Properties.Resources.a4_54px_btn_Up__4_;
            this.pbxRestore.Name = "pbxRestore";
            this.pbxRestore.TabStop = false;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // frmEEPROM
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CausesValidation = false;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labReset);
            this.Controls.Add(this.pbxReset);
            this.Controls.Add(this.labRestore);
            this.Controls.Add(this.pbxRestore);
            this.Controls.Add(this.labTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmEEPROM";
            this.Activated += new System.EventHandler(this.frmSelectMenu1_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.pbxReset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxRestore)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Label labTitle;
        private System.Windows.Forms.Label labReset;
        private System.Windows.Forms.PictureBox pbxReset;
        private System.Windows.Forms.Label labRestore;
        private System.Windows.Forms.PictureBox pbxRestore;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
    }
}
