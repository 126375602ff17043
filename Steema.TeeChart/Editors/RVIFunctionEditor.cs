/*
 * Small form with a single pen button that edits an RVI function's signal pen.
 */
using System.Windows.Forms;
using Steema.TeeChart.Functions;

namespace Steema.TeeChart.Editors
{
  public class RVIFunctionEditor : Form
  {
    private ButtonPen buttonPen1;
    RVIFunction function;

    public RVIFunctionEditor(Function f)
    {
      // as yields null for any other function type.
      function = f as RVIFunction;
      InitializeComponent();

      // InitializeComponent must run first to create the button, and f must be an RVIFunction.
      buttonPen1.Pen = function.SignalPen;
    }

    private void InitializeComponent()
    {
        this.buttonPen1 = new Steema.TeeChart.ButtonPen();
        this.SuspendLayout();
        // 
        // buttonPen1
        // 
        this.buttonPen1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.buttonPen1.Location = new System.Drawing.Point(12, 12);
        this.buttonPen1.Name = "buttonPen1";
        this.buttonPen1.Size = new System.Drawing.Size(88, 23);
        this.buttonPen1.TabIndex = 0;
        this.buttonPen1.Text = "Signal Pen ...";
        this.buttonPen1.UseVisualStyleBackColor = true;
        // 
        // RVIFunctionEditor
        // 
        this.ClientSize = new System.Drawing.Size(200, 62);
        this.Controls.Add(this.buttonPen1);
        this.Name = "RVIFunctionEditor";
        this.ResumeLayout(false);

    }
  }
}
