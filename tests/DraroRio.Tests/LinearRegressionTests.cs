using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LinearRegression;
using Xunit;

namespace DraroRio.Tests
{
    public class LinearRegressionTests
    {
        /// <summary>
        /// Answers the dialog's message boxes while it runs them modally: records each text and
        /// clicks the button named by Answer.
        /// </summary>
        class MessageBoxes : IDisposable
        {
            public readonly List<string> Texts = new List<string>();
            public string Answer = "OK";
            readonly Timer timer = new Timer { Interval = 50 };

            public MessageBoxes()
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (f.GetType().Name != "MessageBoxForm")
                            continue;
                        var text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        Texts.Add(text == null ? f.Text : (string)text.GetValue(f));
                        var button = f.Controls.OfType<Button>().FirstOrDefault(b => b.Text == Answer);
                        if (button != null)
                            button.PerformClick();
                        else
                            f.Close();
                    }
                };
                timer.Start();
            }

            public void Dispose() { timer.Stop(); timer.Dispose(); }
        }

        static T Find<T>(Form frm, string name) where T : Control
        {
            return (T)frm.Controls.Find(name, true).Single();
        }

        static frmLinearRegression Open(float zero, float span)
        {
            var frm = new frmLinearRegression(zero, span, Path.GetTempPath(), "Moisture", "K1", 3);
            frm.Show();
            Application.DoEvents(); // Shown sets up the readings grid
            return frm;
        }

        /// <summary>Types a value into a grid cell as a user does: select, edit, leave.</summary>
        static void Type(DataGridView grid, int row, int col, string text)
        {
            grid.CurrentCell = grid.Rows[row].Cells[col];
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
        }

        [Fact]
        public void Calculate_FitsTheLineThroughThePairsEnteredInTheGrid()
        {
            double[] lab = { 30, 10, 20, 40 };
            double[] mct = { 31.9, 11.2, 20.5, 40.6 };
            float zero = 1.5f, span = 12f;

            using (var boxes = new MessageBoxes { Answer = "No" })
            using (var frm = Open(zero, span))
            {
                var grid = Find<DataGridView>(frm, "custDgvReadings");
                for (int i = 0; i < lab.Length; i++)
                {
                    if (i >= 2)
                        Find<Button>(frm, "btnAddRow").PerformClick();
                    Type(grid, i, 0, lab[i].ToString());
                    Type(grid, i, 1, mct[i].ToString());
                }
                Find<Button>(frm, "btnCalculate").PerformClick();
                Assert.Empty(boxes.Texts);

                // Least squares of MCT on LAB, worked out here from the same pairs.
                int n = lab.Length;
                double mx = lab.Average(), my = mct.Average();
                double sxy = 0, sxx = 0, syy = 0;
                for (int i = 0; i < n; i++)
                {
                    sxy += (lab[i] - mx) * (mct[i] - my);
                    sxx += (lab[i] - mx) * (lab[i] - mx);
                    syy += (mct[i] - my) * (mct[i] - my);
                }
                double gain = sxy / sxx, offset = my - gain * mx;
                double r = sxy / Math.Sqrt(sxx * syy);
                double residuals = Enumerable.Range(0, n).Sum(i => Math.Pow(gain * lab[i] + offset - mct[i], 2));

                Assert.Equal(span / gain, frm.NewSpan, 3);
                Assert.Equal((zero - offset) / gain, frm.NewZero, 3);
                Assert.Equal(r, frm.CorelCoeff, 4);
                Assert.Equal(Math.Sqrt(residuals / (n - 2)), frm.StandErr, 3);
                Assert.Equal(zero - (my - mx), frm.ZeroOffset, 3);
                Assert.Equal(frm.NewZero.ToString("F3"), Find<Label>(frm, "labNewZero").Text);

                // Save hands the figures to the caller (declining to save the readings to a file).
                Find<Button>(frm, "btnSave").PerformClick();
                Assert.True(frm.SaveSettings);
                Assert.False(frm.SaveOffset);
                Assert.False(frm.Visible);
            }
        }

        [Fact]
        public void Calculate_RemovesAnEmptyRowAndFitsTheFilledPairs()
        {
            using (var boxes = new MessageBoxes())
            using (var frm = Open(0f, 10f))
            {
                var grid = Find<DataGridView>(frm, "custDgvReadings");
                for (int i = 0; i < 3; i++)
                {
                    if (i >= 2)
                        Find<Button>(frm, "btnAddRow").PerformClick();
                    Type(grid, i, 0, (10 * (i + 1)).ToString());
                    Type(grid, i, 1, (10 * (i + 1) + 1).ToString());
                }
                Find<Button>(frm, "btnAddRow").PerformClick();
                Assert.Equal(4 + 1, grid.Rows.Count);   // and the grid's new-row placeholder

                Find<Button>(frm, "btnCalculate").PerformClick();

                Assert.Empty(boxes.Texts);
                Assert.Equal(3 + 1, grid.Rows.Count);
                Assert.Equal(10f, frm.NewSpan, 3);    // MCT = LAB + 1: gain 1
                Assert.Equal(-1f, frm.NewZero, 3);
                Assert.True(Find<Button>(frm, "btnSave").Enabled);
            }
        }

        [Fact]
        public void Calculate_RefusesAnEmptyOrOnePairTable()
        {
            using (var boxes = new MessageBoxes())
            using (var frm = Open(1f, 10f))
            {
                var grid = Find<DataGridView>(frm, "custDgvReadings");
                var calculate = Find<Button>(frm, "btnCalculate");

                calculate.PerformClick();
                Type(grid, 0, 0, "5");
                Type(grid, 0, 1, "6");
                calculate.PerformClick();

                Assert.Equal(2, boxes.Texts.Count);
                Assert.Contains("Minium of valid pairs is", boxes.Texts[0]);
                Assert.Contains("2 : 0", boxes.Texts[0]);
                Assert.Contains("2 : 1", boxes.Texts[1]);
                Assert.Equal(0f, frm.NewSpan);
                Assert.False(Find<Button>(frm, "btnSave").Enabled);
            }
        }
    }
}
