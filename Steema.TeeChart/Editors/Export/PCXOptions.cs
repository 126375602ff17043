using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Steema.TeeChart.Editors.Export
{
	public class PCXOptions : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;

		public PCXOptions()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			// Managed components are released only on an explicit Dispose call, not when called
			// from the finalizer.
			if( disposing )
			{
				// Nothing here assigns components, so it stays null and this check skips disposal.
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
			// 
			// PCXOptions
			//
			this.ClientSize = new System.Drawing.Size(212, 176);
			this.Name = "PCXOptions";
		}
		#endregion
	}
}
