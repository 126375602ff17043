namespace DraroRio
{
    partial class frmEngineering2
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEngineering2));
            this.labTitle = new System.Windows.Forms.Label();
            this.labEnterSetupTitle = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.pbxEEPROM = new System.Windows.Forms.PictureBox();
            this.pbxClocksAndResets = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbxEEPROM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxClocksAndResets)).BeginInit();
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
            // pbxEEPROM
            // 
            resources.ApplyResources(this.pbxEEPROM, "pbxEEPROM");
            this.pbxEEPROM.Name = "pbxEEPROM";
            this.pbxEEPROM.TabStop = false;
            this.pbxEEPROM.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbxEEPROM_MouseDown);
            this.pbxEEPROM.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.pbxEEPROM.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            this.pbxEEPROM.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbxEEPROM_MouseUp);
            // 
            // pbxClocksAndResets
            // 
            resources.ApplyResources(this.pbxClocksAndResets, "pbxClocksAndResets");
            this.pbxClocksAndResets.Name = "pbxClocksAndResets";
            this.pbxClocksAndResets.TabStop = false;
            this.pbxClocksAndResets.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbxClocksAndResets_MouseDown);
            this.pbxClocksAndResets.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.pbxClocksAndResets.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            this.pbxClocksAndResets.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbxClocksAndResets_MouseUp);
            // 
            // frmEngineering2
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CausesValidation = false;
            this.Controls.Add(this.label6);
            this.Controls.Add(this.pbxEEPROM);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pbxClocksAndResets);
            this.Controls.Add(this.labEnterSetupTitle);
            this.Controls.Add(this.labTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmEngineering2";
            this.Activated += new System.EventHandler(this.frmEngineering2_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.pbxEEPROM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxClocksAndResets)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labTitle;
        private System.Windows.Forms.PictureBox pbxClocksAndResets;
        private System.Windows.Forms.Label labEnterSetupTitle;
        private System.Windows.Forms.PictureBox pbxEEPROM;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label6;
    }
}
