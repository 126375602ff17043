/*
 * A WinForms editor that adds a SizeBy number box to the base animation editor's options tab and
 * binds it to an Expand animation. The shared setting flag stops the box's change handler from
 * writing back while InitializeEditor fills it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Steema.TeeChart.Animations;
using Steema.TeeChart.Animations.EasingFunctions;

namespace Steema.TeeChart.Editors.Animations
{
  public class ExpandEditor : BaseAnimationEditor
  {
    private IContainer components;
    private Label label4;
    private NumericUpDown udSizeBy;
    private Expand expand;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.label4 = new System.Windows.Forms.Label();
      this.udSizeBy = new System.Windows.Forms.NumericUpDown();
      this.tabControl1.SuspendLayout();
      this.tabPageOptions.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.udSizeBy)).BeginInit();
      this.SuspendLayout();
      // 
      // tabPageOptions
      // 
      this.tabPageOptions.Controls.Add(this.udSizeBy);
      this.tabPageOptions.Controls.Add(this.label4);
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(22, 48);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(42, 13);
      this.label4.TabIndex = 0;
      this.label4.Text = "SizeBy:";
      // 
      // udSizeBy
      // 
      this.udSizeBy.Location = new System.Drawing.Point(69, 46);
      this.udSizeBy.Name = "udSizeBy";
      this.udSizeBy.Size = new System.Drawing.Size(120, 20);
      this.udSizeBy.TabIndex = 1;
      this.udSizeBy.ValueChanged += new System.EventHandler(this.udSizeBy_ValueChanged);
      // 
      // ExpandEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(320, 284);
      this.Name = "ExpandEditor";
      this.Text = "ExpandEditor";
      this.tabControl1.ResumeLayout(false);
      this.tabPageOptions.ResumeLayout(false);
      this.tabPageOptions.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.udSizeBy)).EndInit();
      this.ResumeLayout(false);

    }

    public ExpandEditor()
    {
      InitializeComponent();
    }

    public ExpandEditor(Animation a)
      : this()
    {
      InitializeEditor(a, true);
    }

    protected override void InitializeEditor(Animation a, bool hasTrigger)
    {
      base.InitializeEditor(a, true);

      setting = true;
      // Throws InvalidCastException unless the animation is an Expand.
      expand = (Expand)a;

      // NumericUpDown throws if SizeBy lies outside its range, 0 to 100 by default.
      udSizeBy.Value = (decimal)expand.SizeBy;

      setting = false;
    }

    private void udSizeBy_ValueChanged(object sender, EventArgs e)
    {
      if (!setting)
      {
        // Fires on every change after loading.
        expand.SizeBy = (int)udSizeBy.Value;
      }
    }
  }
}
