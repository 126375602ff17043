using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DraroRio
{
    /// <summary>
    /// Shows the lines Assemblies.DisplayList gives it (the program's referenced assemblies).
    /// </summary>
    public class frmAssemblies : Form
    {
        public frmAssemblies(List<string> Lines)
        {
            ListBox lstLines = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true, Name = "lstLines" };
            lstLines.Items.AddRange(Lines.ToArray());
            Button btnClose = new Button { Text = "Close", Dock = DockStyle.Bottom, Height = 32, DialogResult = DialogResult.OK };
            Controls.Add(lstLines);
            Controls.Add(btnClose);
            AcceptButton = btnClose;
            Text = "Assemblies";
            ClientSize = new Size(560, 400);
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
