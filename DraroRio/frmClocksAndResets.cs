/*
 * Defines a borderless MDI child form with static labels whose text and layout come from the
 * form's resources. The two-argument constructor sets the sub-container as MDI parent and fills
 * it. On activation the form hides the sub-container's left and right arrows.
 */
using System;
using System.Windows.Forms;


namespace DraroRio
{
	/// <summary>
	/// Clocks And Resets Menu Item
	/// </summary>
	public class frmClocksAndResets : System.Windows.Forms.Form
	{
		frmContainer mn; 
		/// <summary>
		/// Assigned only by the two-argument constructor; the Activated handler calls through it.
		/// </summary>
		frmSubContainer sb;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label labTitle;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;

		public frmClocksAndResets()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Grandparent is kept in mn, but no code shown here reads it.
		/// </summary>
		public frmClocksAndResets(frmContainer Grandparent,frmSubContainer parent)
		{
			InitializeComponent();

            MdiParent = parent;
			mn = Grandparent;
			sb = parent;
			this.Dock = DockStyle.Fill;
		}

		/// <summary>
		/// Runs each time the form becomes active, so the arrows are hidden again after other pages
		/// turn them on.
		/// </summary>
		private void frmClocksAndResets_Activated(object sender, System.EventArgs e)
		{
			sb.ShowRightArrow(false, null);
			sb.ShowLeftArrow(false);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmClocksAndResets));
			this.labTitle = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			resources.ApplyResources(this.labTitle, "labTitle");
			this.labTitle.Name = "labTitle";
			resources.ApplyResources(this.label12, "label12");
			this.label12.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label12.Name = "label12";
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			resources.ApplyResources(this.label1, "label1");
			this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label1.Name = "label1";
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.CausesValidation = false;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label12);
			this.Controls.Add(this.label13);
			this.Controls.Add(this.labTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "frmClocksAndResets";
			this.Activated += new System.EventHandler(this.frmClocksAndResets_Activated);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
