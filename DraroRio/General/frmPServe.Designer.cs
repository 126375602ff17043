namespace DraroRio.General
{
    partial class frmPServe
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPServe));
            this.radServer = new System.Windows.Forms.RadioButton();
            this.radClient = new System.Windows.Forms.RadioButton();
            this.radDisable = new System.Windows.Forms.RadioButton();
            this.txtTcpEnd = new System.Windows.Forms.TextBox();
            this.txtTcpStart = new System.Windows.Forms.TextBox();
            this.txtUDP = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.grpUDP = new System.Windows.Forms.GroupBox();
            this.chkLogDiscovery = new System.Windows.Forms.CheckBox();
            this.grpTCP = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbNetworkAdaptor = new System.Windows.Forms.ComboBox();
            this.labNetworkAdaptor = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.grpUDP.SuspendLayout();
            this.grpTCP.SuspendLayout();
            this.SuspendLayout();
            // 
            // radServer
            // 
            resources.ApplyResources(this.radServer, "radServer");
            this.radServer.Name = "radServer";
            this.radServer.TabStop = true;
            this.radServer.UseVisualStyleBackColor = true;
            this.radServer.CheckedChanged += new System.EventHandler(this.radServer_CheckedChanged);
            this.radServer.Click += new System.EventHandler(this.radServer_Click);
            // 
            // radClient
            // 
            resources.ApplyResources(this.radClient, "radClient");
            this.radClient.Name = "radClient";
            this.radClient.TabStop = true;
            this.radClient.UseVisualStyleBackColor = true;
            this.radClient.CheckedChanged += new System.EventHandler(this.radClient_CheckedChanged);
            this.radClient.Click += new System.EventHandler(this.radClient_Click);
            // 
            // radDisable
            // 
            resources.ApplyResources(this.radDisable, "radDisable");
            this.radDisable.Name = "radDisable";
            this.radDisable.UseVisualStyleBackColor = true;
            this.radDisable.CheckedChanged += new System.EventHandler(this.radDisable_CheckedChanged);
            this.radDisable.Click += new System.EventHandler(this.radDisable_Click);
            // 
            // txtTcpEnd
            // 
            resources.ApplyResources(this.txtTcpEnd, "txtTcpEnd");
            this.txtTcpEnd.Name = "txtTcpEnd";
            this.txtTcpEnd.Validating += new System.ComponentModel.CancelEventHandler(this.txtTcpEnd_Validating);
            // 
            // txtTcpStart
            // 
            resources.ApplyResources(this.txtTcpStart, "txtTcpStart");
            this.txtTcpStart.Name = "txtTcpStart";
            this.txtTcpStart.Validating += new System.ComponentModel.CancelEventHandler(this.txtTcpStart_Validating);
            // 
            // txtUDP
            // 
            resources.ApplyResources(this.txtUDP, "txtUDP");
            this.txtUDP.Name = "txtUDP";
            this.txtUDP.Validating += new System.ComponentModel.CancelEventHandler(this.txtUDP_Validating);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // grpUDP
            // 
            resources.ApplyResources(this.grpUDP, "grpUDP");
            this.grpUDP.Controls.Add(this.chkLogDiscovery);
            this.grpUDP.Controls.Add(this.txtUDP);
            this.grpUDP.Controls.Add(this.label4);
            this.grpUDP.Name = "grpUDP";
            this.grpUDP.TabStop = false;
            // 
            // chkLogDiscovery
            // 
            resources.ApplyResources(this.chkLogDiscovery, "chkLogDiscovery");
            this.chkLogDiscovery.Name = "chkLogDiscovery";
            this.chkLogDiscovery.UseVisualStyleBackColor = true;
            this.chkLogDiscovery.Click += new System.EventHandler(this.chkLogDiscovery_Click);
            // 
            // grpTCP
            // 
            resources.ApplyResources(this.grpTCP, "grpTCP");
            this.grpTCP.Controls.Add(this.label5);
            this.grpTCP.Controls.Add(this.label2);
            this.grpTCP.Controls.Add(this.cmbNetworkAdaptor);
            this.grpTCP.Controls.Add(this.labNetworkAdaptor);
            this.grpTCP.Controls.Add(this.label1);
            this.grpTCP.Controls.Add(this.txtTcpEnd);
            this.grpTCP.Controls.Add(this.label3);
            this.grpTCP.Controls.Add(this.txtTcpStart);
            this.grpTCP.Name = "grpTCP";
            this.grpTCP.TabStop = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cmbNetworkAdaptor
            // 
            resources.ApplyResources(this.cmbNetworkAdaptor, "cmbNetworkAdaptor");
            this.cmbNetworkAdaptor.FormattingEnabled = true;
            this.cmbNetworkAdaptor.Name = "cmbNetworkAdaptor";
            this.cmbNetworkAdaptor.SelectedIndexChanged += new System.EventHandler(this.cmbNetworkAdaptor_SelectedIndexChanged);
            // 
            // labNetworkAdaptor
            // 
            resources.ApplyResources(this.labNetworkAdaptor, "labNetworkAdaptor");
            this.labNetworkAdaptor.Name = "labNetworkAdaptor";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmPServe
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.grpTCP);
            this.Controls.Add(this.grpUDP);
            this.Controls.Add(this.radDisable);
            this.Controls.Add(this.radClient);
            this.Controls.Add(this.radServer);
            this.Name = "frmPServe";
            this.Load += new System.EventHandler(this.frmPServe_Load);
            this.grpUDP.ResumeLayout(false);
            this.grpUDP.PerformLayout();
            this.grpTCP.ResumeLayout(false);
            this.grpTCP.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton radServer;
        private System.Windows.Forms.RadioButton radClient;
        private System.Windows.Forms.RadioButton radDisable;
        private System.Windows.Forms.TextBox txtTcpEnd;
        private System.Windows.Forms.TextBox txtTcpStart;
        private System.Windows.Forms.TextBox txtUDP;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox grpUDP;
        private System.Windows.Forms.GroupBox grpTCP;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.CheckBox chkLogDiscovery;
        private System.Windows.Forms.ComboBox cmbNetworkAdaptor;
        private System.Windows.Forms.Label labNetworkAdaptor;
        private System.Windows.Forms.Label label5;
    }
}
