namespace DraroRio
{
    partial class frmAnalog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAnalog));
            this.labTitle = new System.Windows.Forms.Label();
            this.labEnterSetupTitle = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.pbxSensorIn = new System.Windows.Forms.PictureBox();
            this.pbxInterfaceOut = new System.Windows.Forms.PictureBox();
            this.pbxSensorOut = new System.Windows.Forms.PictureBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbxSensorIn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxInterfaceOut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxSensorOut)).BeginInit();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            resources.ApplyResources(this.labTitle, "labTitle");
            this.labTitle.Name = "labTitle";
            // 
            // labEnterSetupTitle
            // 
            resources.ApplyResources(this.labEnterSetupTitle, "labEnterSetupTitle");
            this.labEnterSetupTitle.Name = "labEnterSetupTitle";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // pbxSensorIn
            // 
            resources.ApplyResources(this.pbxSensorIn, "pbxSensorIn");
            this.pbxSensorIn.Name = "pbxSensorIn";
            this.pbxSensorIn.TabStop = false;
            this.pbxSensorIn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbxSensorIn_MouseDown);
            this.pbxSensorIn.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.pbxSensorIn.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            this.pbxSensorIn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbxSensorIn_MouseUp);
            // 
            // pbxInterfaceOut
            // 
            resources.ApplyResources(this.pbxInterfaceOut, "pbxInterfaceOut");
            this.pbxInterfaceOut.Name = "pbxInterfaceOut";
            this.pbxInterfaceOut.TabStop = false;
            this.pbxInterfaceOut.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbxInterfaceOut_MouseDown);
            this.pbxInterfaceOut.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.pbxInterfaceOut.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            this.pbxInterfaceOut.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbxInterfaceOut_MouseUp);
            // 
            // pbxSensorOut
            // 
            resources.ApplyResources(this.pbxSensorOut, "pbxSensorOut");
            this.pbxSensorOut.Name = "pbxSensorOut";
            this.pbxSensorOut.TabStop = false;
            this.pbxSensorOut.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbxSensorOut_MouseDown);
            this.pbxSensorOut.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.pbxSensorOut.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            this.pbxSensorOut.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbxSensorOut_MouseUp);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // frmAnalog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CausesValidation = false;
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.pbxSensorIn);
            this.Controls.Add(this.pbxInterfaceOut);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pbxSensorOut);
            this.Controls.Add(this.labEnterSetupTitle);
            this.Controls.Add(this.labTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmAnalog";
            this.Activated += new System.EventHandler(this.frmAnalog_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.pbxSensorIn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxInterfaceOut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxSensorOut)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labTitle;
        private System.Windows.Forms.PictureBox pbxSensorOut;
        private System.Windows.Forms.Label labEnterSetupTitle;
        private System.Windows.Forms.PictureBox pbxInterfaceOut;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pbxSensorIn;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
    }
}
