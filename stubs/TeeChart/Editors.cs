// Stand-in for the editor bases and helpers of the Steema TeeChart library (no package registry serves
// TeeChart) that 013's editors use: plain Windows Forms parts with only the members they use.
using System;
using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart.Animations;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Functions;
using Steema.TeeChart.Styles;

namespace Steema.TeeChart.Editors
{
	public static class ColorEditor
	{
		public static Color Choose(Color color)
		{
			using (ColorDialog dialog = new ColorDialog { Color = color })
				return dialog.ShowDialog() == DialogResult.OK ? dialog.Color : color;
		}
	}

	/// <summary>Edits a pen's colour; true when it changed.</summary>
	public static class PenEditor
	{
		public static bool Edit(ChartPen pen)
		{
			Color color = ColorEditor.Choose(pen.Color);
			if (color == pen.Color)
				return false;
			pen.Color = color;
			return true;
		}
	}

	public static class EditorUtils
	{
		public static void FillEnum(ComboBox combo, Type type)
		{
			combo.Items.Clear();
			foreach (object value in Enum.GetValues(type))
				combo.Items.Add(value);
		}
	}

	public class ButtonColor : Button
	{
		public Color Color { get; set; }
	}

	public class CLVFunctionEditor : Form
	{
		protected Series series;
		protected Function function;
		protected CheckBox CBAccumulate = new CheckBox();

		public CLVFunctionEditor()
		{
			Controls.Add(CBAccumulate);
		}

		// The CLV editor's volume choice did not come with the files.
		protected void FillCBVolume(ListBox list) { }
	}
}

namespace Steema.TeeChart.Editors.Animations
{
	public class BaseAnimationEditor : Form
	{
		protected TabControl tabControl1 = new TabControl();
		protected TabPage tabPageOptions = new TabPage();
		protected bool setting;

		public BaseAnimationEditor()
		{
			tabControl1.TabPages.Add(tabPageOptions);
			Controls.Add(tabControl1);
		}

		protected virtual void InitializeEditor(Animation a, bool hasTrigger) { }
	}
}
