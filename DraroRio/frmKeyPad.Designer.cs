namespace DraroRio
{
    partial class frmKeyPad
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmKeyPad));
            this.pbxC = new System.Windows.Forms.PictureBox();
            this.pbxLess = new System.Windows.Forms.PictureBox();
            this.pbxDot = new System.Windows.Forms.PictureBox();
            this.pbxMinus = new System.Windows.Forms.PictureBox();
            this.pbx0 = new System.Windows.Forms.PictureBox();
            this.pbx3 = new System.Windows.Forms.PictureBox();
            this.pbx2 = new System.Windows.Forms.PictureBox();
            this.pbx1 = new System.Windows.Forms.PictureBox();
            this.pbx6 = new System.Windows.Forms.PictureBox();
            this.pbx5 = new System.Windows.Forms.PictureBox();
            this.pbx4 = new System.Windows.Forms.PictureBox();
            this.pbx9 = new System.Windows.Forms.PictureBox();
            this.pbx8 = new System.Windows.Forms.PictureBox();
            this.pbx7 = new System.Windows.Forms.PictureBox();
            this.pbxENT = new System.Windows.Forms.PictureBox();
            this.lab7 = new System.Windows.Forms.Label();
            this.lab8 = new System.Windows.Forms.Label();
            this.lab9 = new System.Windows.Forms.Label();
            this.lab4 = new System.Windows.Forms.Label();
            this.lab5 = new System.Windows.Forms.Label();
            this.lab6 = new System.Windows.Forms.Label();
            this.lab1 = new System.Windows.Forms.Label();
            this.lab2 = new System.Windows.Forms.Label();
            this.lab3 = new System.Windows.Forms.Label();
            this.labLess = new System.Windows.Forms.Label();
            this.labC = new System.Windows.Forms.Label();
            this.labENT = new System.Windows.Forms.Label();
            this.lab0 = new System.Windows.Forms.Label();
            this.labDot = new System.Windows.Forms.Label();
            this.labMinus = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.labMinTitle = new System.Windows.Forms.Label();
            this.labMin = new System.Windows.Forms.Label();
            this.labMaxTitle = new System.Windows.Forms.Label();
            this.labMax = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbxC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxLess)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxDot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxMinus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbx0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbx3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbx2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbx1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbx6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbx5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbx4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbx9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbx8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbx7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxENT)).BeginInit();
            this.SuspendLayout();
            // 
            // pbxC
            // 
            this.pbxC.Image = global::DraroRio.Properties.Resources.a4_54px_btn_Up__4_;
            resources.ApplyResources(this.pbxC, "pbxC");
            this.pbxC.Name = "pbxC";
            this.pbxC.TabStop = false;
            // 
            // pbxLess
            // 
            this.pbxLess.Image = global::DraroRio.Properties.Resources.a4_54px_btn_Up__4_;
            resources.ApplyResources(this.pbxLess, "pbxLess");
            this.pbxLess.Name = "pbxLess";
            this.pbxLess.TabStop = false;
            // 
            // pbxDot
            // 
            this.pbxDot.Image = global::DraroRio.Properties.Resources.a4_54px_btn_Up__4_;
            resources.ApplyResources(this.pbxDot, "pbxDot");
            this.pbxDot.Name = "pbxDot";
            this.pbxDot.TabStop = false;
            // 
            // pbxMinus
            // 
            this.pbxMinus.Image = global::DraroRio.Properties.Resources.a4_54px_btn_Up__4_;
            resources.ApplyResources(this.pbxMinus, "pbxMinus");
            this.pbxMinus.Name = "pbxMinus";
            this.pbxMinus.TabStop = false;
            // 
            // pbx0
            // 
            this.pbx0.Image = global::DraroRio.Properties.Resources.a4_54px_btn_Up__4_;
            resources.ApplyResources(this.pbx0, "pbx0");
            this.pbx0.Name = "pbx0";
            this.pbx0.TabStop = false;
            // 
            // pbx3
            // 
            this.pbx3.Image = global::DraroRio.Properties.Resources.a4_54px_btn_Up__4_;
            resources.ApplyResources(this.pbx3, "pbx3");
            this.pbx3.Name = "pbx3";
            this.pbx3.TabStop = false;
            // 
            // pbx2
            // 
            this.pbx2.Image = global::DraroRio.Properties.Resources.a4_54px_btn_Up__4_;
            resources.ApplyResources(this.pbx2, "pbx2");
            this.pbx2.Name = "pbx2";
            this.pbx2.TabStop = false;
            // 
            // pbx1
            // 
            this.pbx1.Image = global::DraroRio.Properties.Resources.a4_54px_btn_Up__4_;
            resources.ApplyResources(this.pbx1, "pbx1");
            this.pbx1.Name = "pbx1";
            this.pbx1.TabStop = false;
            // 
            // pbx6
            // 
            this.pbx6.Image = global::DraroRio.Properties.Resources.a4_54px_btn_Up__4_;
            resources.ApplyResources(this.pbx6, "pbx6");
            this.pbx6.Name = "pbx6";
            this.pbx6.TabStop = false;
            // 
            // pbx5
            // 
            this.pbx5.Image = global::DraroRio.Properties.Resources.a4_54px_btn_Up__4_;
            resources.ApplyResources(this.pbx5, "pbx5");
            this.pbx5.Name = "pbx5";
            this.pbx5.TabStop = false;
            // 
            // pbx4
            // 
            this.pbx4.Image = global::DraroRio.Properties.Resources.a4_54px_btn_Up__4_;
            resources.ApplyResources(this.pbx4, "pbx4");
            this.pbx4.Name = "pbx4";
            this.pbx4.TabStop = false;
            // 
            // pbx9
            // 
            this.pbx9.Image = global::DraroRio.Properties.Resources.a4_54px_btn_Up__4_;
            resources.ApplyResources(this.pbx9, "pbx9");
            this.pbx9.Name = "pbx9";
            this.pbx9.TabStop = false;
            // 
            // pbx8
            // 
            this.pbx8.Image = global::DraroRio.Properties.Resources.a4_54px_btn_Up__4_;
            resources.ApplyResources(this.pbx8, "pbx8");
            this.pbx8.Name = "pbx8";
            this.pbx8.TabStop = false;
            // 
            // pbx7
            // 
            this.pbx7.Image = global::DraroRio.Properties.Resources.a4_54px_btn_Up__4_;
            resources.ApplyResources(this.pbx7, "pbx7");
            this.pbx7.Name = "pbx7";
            this.pbx7.TabStop = false;
            // 
            // pbxENT
            // 
            this.pbxENT.Image = global::DraroRio.Properties.Resources.a4_54px_btn_Up__4_;
            resources.ApplyResources(this.pbxENT, "pbxENT");
            this.pbxENT.Name = "pbxENT";
            this.pbxENT.TabStop = false;
            // 
            // lab7
            // 
            resources.ApplyResources(this.lab7, "lab7");
            this.lab7.ForeColor = System.Drawing.Color.Black;
            this.lab7.Name = "lab7";
            this.lab7.Tag = "7";
            this.lab7.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lab_MouseDown);
            this.lab7.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lab_MouseUp);
            // 
            // lab8
            // 
            resources.ApplyResources(this.lab8, "lab8");
            this.lab8.ForeColor = System.Drawing.Color.Black;
            this.lab8.Name = "lab8";
            this.lab8.Tag = "8";
            this.lab8.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lab_MouseDown);
            this.lab8.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lab_MouseUp);
            // 
            // lab9
            // 
            resources.ApplyResources(this.lab9, "lab9");
            this.lab9.ForeColor = System.Drawing.Color.Black;
            this.lab9.Name = "lab9";
            this.lab9.Tag = "9";
            this.lab9.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lab_MouseDown);
            this.lab9.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lab_MouseUp);
            // 
            // lab4
            // 
            resources.ApplyResources(this.lab4, "lab4");
            this.lab4.ForeColor = System.Drawing.Color.Black;
            this.lab4.Name = "lab4";
            this.lab4.Tag = "4";
            this.lab4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lab_MouseDown);
            this.lab4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lab_MouseUp);
            // 
            // lab5
            // 
            resources.ApplyResources(this.lab5, "lab5");
            this.lab5.ForeColor = System.Drawing.Color.Black;
            this.lab5.Name = "lab5";
            this.lab5.Tag = "5";
            this.lab5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lab_MouseDown);
            this.lab5.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lab_MouseUp);
            // 
            // lab6
            // 
            resources.ApplyResources(this.lab6, "lab6");
            this.lab6.ForeColor = System.Drawing.Color.Black;
            this.lab6.Name = "lab6";
            this.lab6.Tag = "6";
            this.lab6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lab_MouseDown);
            this.lab6.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lab_MouseUp);
            // 
            // lab1
            // 
            resources.ApplyResources(this.lab1, "lab1");
            this.lab1.ForeColor = System.Drawing.Color.Black;
            this.lab1.Name = "lab1";
            this.lab1.Tag = "1";
            this.lab1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lab_MouseDown);
            this.lab1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lab_MouseUp);
            // 
            // lab2
            // 
            resources.ApplyResources(this.lab2, "lab2");
            this.lab2.ForeColor = System.Drawing.Color.Black;
            this.lab2.Name = "lab2";
            this.lab2.Tag = "2";
            this.lab2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lab_MouseDown);
            this.lab2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lab_MouseUp);
            // 
            // lab3
            // 
            resources.ApplyResources(this.lab3, "lab3");
            this.lab3.ForeColor = System.Drawing.Color.Black;
            this.lab3.Name = "lab3";
            this.lab3.Tag = "3";
            this.lab3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lab_MouseDown);
            this.lab3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lab_MouseUp);
            // 
            // labLess
            // 
            resources.ApplyResources(this.labLess, "labLess");
            this.labLess.ForeColor = System.Drawing.Color.Black;
            this.labLess.Name = "labLess";
            this.labLess.Tag = "<";
            this.labLess.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lab_MouseDown);
            this.labLess.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lab_MouseUp);
            // 
            // labC
            // 
            resources.ApplyResources(this.labC, "labC");
            this.labC.ForeColor = System.Drawing.Color.Black;
            this.labC.Name = "labC";
            this.labC.Tag = "C";
            this.labC.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lab_MouseDown);
            this.labC.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lab_MouseUp);
            // 
            // labENT
            // 
            resources.ApplyResources(this.labENT, "labENT");
            this.labENT.ForeColor = System.Drawing.Color.Black;
            this.labENT.Name = "labENT";
            this.labENT.Tag = "ENT";
            this.labENT.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lab_MouseDown);
            this.labENT.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lab_MouseUp);
            // 
            // lab0
            // 
            resources.ApplyResources(this.lab0, "lab0");
            this.lab0.ForeColor = System.Drawing.Color.Black;
            this.lab0.Name = "lab0";
            this.lab0.Tag = "0";
            this.lab0.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lab_MouseDown);
            this.lab0.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lab_MouseUp);
            // 
            // labDot
            // 
            resources.ApplyResources(this.labDot, "labDot");
            this.labDot.ForeColor = System.Drawing.Color.Black;
            this.labDot.Name = "labDot";
            this.labDot.Tag = ".";
            this.labDot.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lab_MouseDown);
            this.labDot.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lab_MouseUp);
            // 
            // labMinus
            // 
            resources.ApplyResources(this.labMinus, "labMinus");
            this.labMinus.ForeColor = System.Drawing.Color.Black;
            this.labMinus.Name = "labMinus";
            this.labMinus.Tag = "-";
            this.labMinus.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lab_MouseDown);
            this.labMinus.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lab_MouseUp);
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPassword_KeyDown);
            // 
            // labMinTitle
            // 
            resources.ApplyResources(this.labMinTitle, "labMinTitle");
            this.labMinTitle.Name = "labMinTitle";
            // 
            // labMin
            // 
            resources.ApplyResources(this.labMin, "labMin");
            this.labMin.Name = "labMin";
            // 
            // labMaxTitle
            // 
            resources.ApplyResources(this.labMaxTitle, "labMaxTitle");
            this.labMaxTitle.Name = "labMaxTitle";
            // 
            // labMax
            // 
            resources.ApplyResources(this.labMax, "labMax");
            this.labMax.Name = "labMax";
            // 
            // frmKeyPad
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ControlBox = false;
            this.Controls.Add(this.labMax);
            this.Controls.Add(this.labMaxTitle);
            this.Controls.Add(this.labMin);
            this.Controls.Add(this.labMinTitle);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.labMinus);
            this.Controls.Add(this.labDot);
            this.Controls.Add(this.lab0);
            this.Controls.Add(this.labENT);
            this.Controls.Add(this.labC);
            this.Controls.Add(this.labLess);
            this.Controls.Add(this.lab3);
            this.Controls.Add(this.lab2);
            this.Controls.Add(this.lab1);
            this.Controls.Add(this.lab6);
            this.Controls.Add(this.lab5);
            this.Controls.Add(this.lab4);
            this.Controls.Add(this.lab9);
            this.Controls.Add(this.lab8);
            this.Controls.Add(this.lab7);
            this.Controls.Add(this.pbxENT);
            this.Controls.Add(this.pbxC);
            this.Controls.Add(this.pbxLess);
            this.Controls.Add(this.pbxDot);
            this.Controls.Add(this.pbxMinus);
            this.Controls.Add(this.pbx0);
            this.Controls.Add(this.pbx3);
            this.Controls.Add(this.pbx2);
            this.Controls.Add(this.pbx1);
            this.Controls.Add(this.pbx6);
            this.Controls.Add(this.pbx5);
            this.Controls.Add(this.pbx4);
            this.Controls.Add(this.pbx9);
            this.Controls.Add(this.pbx8);
            this.Controls.Add(this.pbx7);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "frmKeyPad";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Activated += new System.EventHandler(this.frmKeyPad_Activated);
            this.Load += new System.EventHandler(this.frmKeyPad_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbxC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxLess)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxDot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxMinus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbx0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbx3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbx2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbx1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbx6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbx5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbx4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbx9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbx8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbx7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxENT)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pbx7;
        private System.Windows.Forms.PictureBox pbx8;
        private System.Windows.Forms.PictureBox pbx9;
        private System.Windows.Forms.PictureBox pbx6;
        private System.Windows.Forms.PictureBox pbx5;
        private System.Windows.Forms.PictureBox pbx4;
        private System.Windows.Forms.PictureBox pbx3;
        private System.Windows.Forms.PictureBox pbx2;
        private System.Windows.Forms.PictureBox pbx1;
        private System.Windows.Forms.PictureBox pbxDot;
        private System.Windows.Forms.PictureBox pbxMinus;
        private System.Windows.Forms.PictureBox pbx0;
        private System.Windows.Forms.PictureBox pbxC;
        private System.Windows.Forms.PictureBox pbxLess;
        private System.Windows.Forms.PictureBox pbxENT;
        private System.Windows.Forms.Label lab7;
        private System.Windows.Forms.Label lab8;
        private System.Windows.Forms.Label lab9;
        private System.Windows.Forms.Label lab4;
        private System.Windows.Forms.Label lab5;
        private System.Windows.Forms.Label lab6;
        private System.Windows.Forms.Label lab1;
        private System.Windows.Forms.Label lab2;
        private System.Windows.Forms.Label lab3;
        private System.Windows.Forms.Label labLess;
        private System.Windows.Forms.Label labC;
        private System.Windows.Forms.Label labENT;
        private System.Windows.Forms.Label lab0;
        private System.Windows.Forms.Label labDot;
        private System.Windows.Forms.Label labMinus;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label labMinTitle;
        private System.Windows.Forms.Label labMin;
        private System.Windows.Forms.Label labMaxTitle;
        private System.Windows.Forms.Label labMax;
    }
}
