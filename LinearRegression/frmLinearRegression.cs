using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using DraroRio;
using System.Drawing;

namespace LinearRegression
{
    public partial class frmLinearRegression : Form
    {
        /// <summary>
        /// Minimum number of pairs to calculate
        /// </summary>
        const byte MIN_CAL_PAIRS = 2;
        #region Class variables

        /// <summary>
        /// Location to save xml data files. e.g. :My Documents
        /// </summary>
        string strPathName = string.Empty;

        /// <summary>
        /// Chart Minimum Lab Range
        /// </summary>
        double LabMin = Properties.Settings.Default.LabMin;

        /// <summary>
        /// Chart Maximum Lab Range
        /// </summary>
        double LabMax = Properties.Settings.Default.LabMax;

        /// <summary>
        /// Chart Minimum MCT Range
        /// </summary>
        double MCTmin = Properties.Settings.Default.MCTmin;

        /// <summary>
        /// Chart Maximum MCT Range
        /// </summary>
        double MCTmax = Properties.Settings.Default.MCTmax;

        /// <summary>
        /// Number format used to display values
        /// </summary>
        string Precision;

        /// <summary>
        /// Table bound to the readings grid
        /// </summary>
        DataTable dtReadings;

        /// <summary>
        /// Selected LAB,MCT reading pairs
        /// </summary>
        ReadingsList pairs1;
        #endregion

        #region Class Properties
        /// <summary>
        /// True = save offset False= save calibration
        /// </summary>
        public bool SaveOffset { get; private set; }

        private bool _CanBeSaved = false;
        /// <summary>
        /// True when correlating co-efficient calculated
        /// </summary>
        private bool CanBeSaved
        {
            get { return _CanBeSaved; }
            set
            {
                _CanBeSaved = value;
                // The Save button's enabled state always follows this flag.
                btnSave.Enabled = _CanBeSaved;
            }
        }
        private bool _LabMct_FiguresChanged = false;
        private bool LabMct_FiguresChanged
        {
            get
            {
                return _LabMct_FiguresChanged;
            }

            set
            {
                _LabMct_FiguresChanged = value;
            }
        }

        /// <summary>
        /// Calculated zero offset
        /// </summary>
        public float ZeroOffset { get; set; }

        /// <summary>
        /// Calculated new Zero
        /// </summary>
        public float NewZero { get; set; }

        /// <summary>
        /// Calculated new Span
        /// </summary>
        public float NewSpan { get; set; }

        /// <summary>
        /// Calculated correlation co-efficient
        /// </summary>
        public float CorelCoeff { get; set; }

        /// <summary>
        /// Calculated standard error
        /// </summary>
        public float StandErr { get; set; }

        /// <summary>
        /// True = save new readings to sensor
        /// </summary>
        public bool SaveSettings { get; private set; }

        /// <summary>
        /// String describing the calibration error if any found.
        /// </summary>
        public string CalibrationError { get; set; }

        private float _SourceZero;

        /// <summary>
        /// Source values from sensor which may need to be adjusted
        /// </summary>
        private float SourceZero
        {
            get { return _SourceZero; }
            set
            {
                _SourceZero = value;
                txtSourceZero.Text = value.ToString(Precision);
                labSourceZero.Text = value.ToString(Precision);
            }
        }
        float _SourceSpan;
        private float SourceSpan
        {
            get { return _SourceSpan; }
            set
            {
                _SourceSpan = value;
                txtSourceSpan.Text = value.ToString(Precision);
                labSourceSpan.Text = value.ToString(Precision);
            }
        }

        /// <summary>
        /// Displayed zero reading from sensor calibration data
        /// </summary>
        private float _MCTzero;
        private float MCTzero
        {
            get { return _MCTzero; }
            set
            {
                _MCTzero = value;
                labMCTzero.Text = value.ToString(Precision);
            }
        }
        /// <summary>
        /// Displayed span reading from sensor calibration data.
        /// </summary>
        private float _MCTspan;
        private float MCTspan
        {
            get { return _MCTspan; }
            set
            {
                _MCTspan = value;
                labMCTspan.Text = value.ToString(Precision);
            }
        }

        #endregion

        #region Class Members
        /// <summary>
        /// Calculate and display the calibration values from the lab readings.
        /// </summary>
        private void DisplayCalculatedValues()
        {
            double CoeffR = 0;
            double GainB = 0;
            double OffsetA = 0;
            double Std_err = 0;
            double Offset_Value = 0;
            GetFormulaValues(ref pairs1, ref OffsetA, ref GainB, ref CoeffR, ref Std_err, ref Offset_Value);
            CorelCoeff = (float)CoeffR;

            StandErr = (float)Std_err;

            // New span is the source span divided by the fitted gain. With SourceSpan 1,
            // SourceZero 0, gain 2 and offset 0, NewSpan is 0.5 and NewZero is 0. A gain of 0
            // gives infinity here rather than an exception.
            NewSpan = (float)(SourceSpan / GainB);
            NewZero = (float)((SourceZero - OffsetA) / GainB);
            // Offset mode moves only the zero by the mean LAB/MCT difference and leaves the span
            // unchanged.
            ZeroOffset = (float)(SourceZero - Offset_Value);

            labR_Lab.Text = CoeffR.ToString(Precision);
            labStdErr.Text = Std_err.ToString(Precision);
            labCalSpan.Text = NewSpan.ToString(Precision);
            labCalZero.Text = NewZero.ToString(Precision);
            labZeroOffset.Text = ZeroOffset.ToString(Precision);

            // This must come after the five result properties are assigned, because it displays
            // NewSpan, NewZero and ZeroOffset.
            UpdateSaveFigures();
            UpdateChart(GainB, OffsetA);
            // Save is enabled last, once figures and chart reflect the current pairs. UpdateChart
            // handles its own exceptions, so this still runs if drawing fails.
            CanBeSaved = true;
        }

        private void UpdateSaveFigures()
        {
            if (SaveOffset)
            {
                labNewSpan.Visible = false;
                labNewSpanTitle.Visible = false;
                labNewZero.Text = ZeroOffset.ToString(Precision);
            }
            else
            {
                labNewSpan.Visible = true;
                labNewSpanTitle.Visible = true;
                labNewSpan.Text = NewSpan.ToString(Precision);
                labNewZero.Text = NewZero.ToString(Precision);
            }
        }

        private void UpdateChart(double gain, double offset)
        {
            try
            {
                // Ranges are reset from settings or the data first, then only widened below. With
                // autoscale on the limits equal the data extremes, so none of the four tests is
                // true and the axes fit the points exactly.
                CheckScaling();
                if (pairs1.MaxY > MCTmax)
                    MCTmax = Math.Ceiling(pairs1.MaxY + 2);
                if (pairs1.MinY < MCTmin)
                    MCTmin = Math.Ceiling(pairs1.MinY - 2);
                if (pairs1.MaxX > LabMax)
                    LabMax = Math.Ceiling(pairs1.MaxX + 2);
                if (pairs1.MinX < LabMin)
                    LabMin = Math.Ceiling(pairs1.MinX - 2);

                chartReg.ChartAreas[0].AxisY.Maximum = MCTmax;
                chartReg.ChartAreas[0].AxisY.Minimum = MCTmin;
                chartReg.ChartAreas[0].AxisX.Maximum = LabMax;
                chartReg.ChartAreas[0].AxisX.Minimum = LabMin;

                // These series names must match the ones created in the designer.
                chartReg.Series["LAB_MCT"].Points.Clear();
                chartReg.Series["GradLine"].Points.Clear();

                foreach (ReadingPair calrd in pairs1)
                    chartReg.Series["LAB_MCT"].Points.AddXY(calrd.x, calrd.y);

                double YVal;
                // The fitted line is sampled at whole-number LAB values from 0 up to MaxX+2. MaxX
                // 7.5 gives X = 0 to 9. Nothing is drawn for negative LAB values.
                for (int XVal = 0; XVal <= pairs1.MaxX + 2; XVal++)
                {
                    YVal = gain * XVal + offset;
                    chartReg.Series["GradLine"].Points.AddXY(XVal, YVal);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Calculates gradient and Y intercept (Gain and Offset) by the least square method for
        /// LAB readings=x MCT readings=y
        /// Also gets the correlation coefficient and standard error.
        /// </summary>
        /// <param name="locPairs">List of LAB,MCT value pairs</param>
        /// <param name="OffsetA">Y intercept</param>
        /// <param name="GainB">Gradient</param>
        /// <param name="CoeffR">Correlation  coefficient</param>
        /// <param name="std_err">Standard error</param>
        /// <param name="Offset_Value">Average difference between LAB and MCT</param>
        private void GetFormulaValues(ref ReadingsList locPairs, ref double OffsetA, ref double GainB, ref double CoeffR, ref double std_err, ref double Offset_Value)
        {
            double sum_x = 0;
            double sum_y = 0;
            double sum_x2 = 0;
            double sum_y2 = 0;
            double sum_xy = 0;
            double sum_std_err = 0;
            double calc_std_err = 0;
            double sum_xOffset = 0;

            foreach (ReadingPair loc in locPairs)
            {
                sum_x += loc.x;
                sum_y += loc.y;
                sum_x2 += loc.xSquared;
                sum_y2 += loc.ySquared;
                sum_xy += loc.xy;
                sum_xOffset += loc.Difference;
            }

            double xym = (double)locPairs.Count * sum_xy;
            double xMym = sum_x * sum_y;
            double SLxx = (double)locPairs.Count * sum_x2 - Math.Pow(sum_x, 2.0);
            double SLyy = (double)locPairs.Count * sum_y2 - Math.Pow(sum_y, 2.0);
            // This is the mean of ReadingPair.Difference over all included pairs. It is cast
            // through float, so it carries only float precision.
            Offset_Value = (float)(sum_xOffset / locPairs.Count);
            // Pearson correlation r = (nΣxy − ΣxΣy) / (√(nΣx² − (Σx)²) · √(nΣy² − (Σy)²)). For the
            // pairs (1,2), (2,4), (3,6): n=3, Σx=6, Σy=12, Σx²=14, Σy²=56, Σxy=28, so xym=84,
            // xMym=72, SLxx=6, SLyy=24 and r = 12/12 = 1. If every MCT value is the same, SLyy is
            // 0 and r becomes NaN; double division does not throw.
            CoeffR = (xym - xMym) / (Math.Sqrt(SLxx) * Math.Sqrt(SLyy));
            // Least-squares slope = (nΣxy − ΣxΣy) / SLxx. For the pairs above this is 12/6 = 2. If
            // every LAB value is the same, SLxx is 0 and the gain becomes infinity or NaN rather
            // than raising an exception.
            GainB = (xym - xMym) / SLxx;
            // The intercept is (Σy − gain·Σx)/n. For the pairs above it is (12 − 2·6)/3 = 0.
            OffsetA = (sum_y - GainB * sum_x) / (double)locPairs.Count;

            foreach (ReadingPair loc in locPairs)
            {
                calc_std_err = Math.Pow(GainB * loc.x + OffsetA - loc.y, 2.0);
                sum_std_err = sum_std_err + calc_std_err;
            }
            // The divisor is n−2 degrees of freedom. With exactly two pairs n−2 would be 0, so n−1
            // is used instead. The line passes through both points, so the sum is about 0 in that
            // case. Callers only get here with at least two pairs.
            int DivideBy = locPairs.Count <= 2 ? locPairs.Count - 1 : locPairs.Count - 2;
            // This is the square root of the residual sum of squares divided by the degrees of
            // freedom, in MCT units.
            std_err = Math.Sqrt(sum_std_err / DivideBy);
        }
        #endregion

        #region Events 

        /// <summary>
        ///Initialises the sensor calibration form.
        /// </summary>
        /// <param name="prmZero">float containing MCT zero reading</param>
        /// <param name="prmSpan">float MCT span reading</param>
        /// <param name="prmSavePath">Path to save readings</param>
        /// <param name="prmCalName">Name of Calibration Coefficient</param>
        /// <param name="prmConstName">Name of Calibration Constant</param>
        /// <param name="prmPrecision">Precision to calculate Default=2</param>
        public frmLinearRegression(float prmZero, float prmSpan, string prmSavePath,
                                   string prmCalName = "", string prmConstName = "", int prmPrecision = 2)
        {
            InitializeComponent();

            if (prmCalName.Length > 0)
                labCalTitle.Visible = true;
            if (prmConstName.Length > 0)
                labConstTitle.Visible = true;
            labCal.Text = prmCalName;
            labConst.Text = prmConstName;
            this.MCTzero = prmZero;
            this.MCTspan = prmSpan;
            this.SourceZero = prmZero;
            this.SourceSpan = prmSpan;
            Precision = "F" + prmPrecision.ToString();
            SaveSettings = false;
            CalibrationError = string.Empty;
            strPathName = prmSavePath;
            // The designer already checks radCal, so no CheckedChanged event fires here.
            // SaveOffset keeps its default false, which matches calibration mode.
            radCal.Checked = true; //Calibration mode default
        }

        /// <summary>
        /// Set up the readings grid once the form is shown
        /// </summary>
        /// <param name="sender">Object invoking method</param>
        /// <param name="e">Event Args</param>
        private void frmLinearRegression_Shown(object sender, EventArgs e)
        {
            SetUpGrid();
        }

        /// <summary>
        /// Catch close and cancel button
        /// </summary>
        /// <param name="sender">Object invoking method</param>
        /// <param name="e">Event Args</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            SaveSettings = false;
            this.Close();
        }
        #region Calibration Data Grid

        /// <summary>
        /// Calulate new figures from nominated values in datagrid
        /// </summary>
        private void CalculateNewSettings()
        {
            try
            {
                pairs1 = new ReadingsList();
                for (int rw = 0; rw < custDgvReadings.Rows.Count; rw++)
                {
                    // Rows whose X column holds "X" are left out of the fit. Rows with an empty X
                    // column are included.
                    if (custDgvReadings.Rows[rw].Cells["X"].Value.ToString() != "X")
                    {
                        ReadingPair rdng = new ReadingPair(
                            float.Parse(custDgvReadings.Rows[rw].Cells["LAB"].Value.ToString(), System.Globalization.NumberStyles.Number),
                            float.Parse(custDgvReadings.Rows[rw].Cells["MCT"].Value.ToString(), System.Globalization.NumberStyles.Number)
                            );
                        pairs1.Add(rdng);
                    }
                }

                // At least two included pairs are required. Marking rows with X can drop a filled
                // grid below this even after btnCalculate's filled-row check passed.
                if (pairs1.Count > 1)
                    DisplayCalculatedValues();
                else
                    MessageBox.Show(Language.Translate("Must be at least 2 pairs of readings selected."));
            }
            catch (Exception ex)
            {
                MessageBox.Show("CalculateNewSettings:" + ex.Message);
            }
        }

        /// <summary>
        /// Puts LAB readings in order, marks MCT values out of order in yellow
        /// and values that are not numbers in orange.
        /// </summary>
        /// <returns>0->no sorting errors<br/>
        /// 2->inconsistent values</returns>
        private int SortLab()
        {
            double prev;
            double curr;
            DeselctCells();

            //Sort by first column i.e. LAB
            custDgvReadings.Sort(custDgvReadings.Columns[0], ListSortDirection.Ascending);

            // Rows[0] must exist. btnCalculate only calls this after at least MIN_CAL_PAIRS rows
            // were counted as filled.
            if (!double.TryParse(custDgvReadings.Rows[0].Cells[1].Value.ToString(), out prev))
            {
                return 2;
            }
            // Starting one below the first MCT value means row 0 always passes the increasing
            // test.
            prev--;
            for (int i = 0; i < custDgvReadings.Rows.Count; i++)
            {
                if (double.TryParse(custDgvReadings.Rows[i].Cells[1].Value.ToString(), out curr))
                {
                    // MCT must rise strictly with LAB. An equal or lower value is only highlighted
                    // in yellow; the method still returns 0 and calculation proceeds.
                    if (curr > prev)
                        prev = curr;
                    else
                    {
                        prev = curr;
                        custDgvReadings.Rows[i].Cells[1].Style.BackColor = Color.Yellow;
                    }
                }
                else
                {
                    custDgvReadings.Rows[i].Cells[1].Style.BackColor = Color.Orange;
                    // This stops at the first non-numeric MCT cell, so later cells are not checked
                    // or coloured.
                    return 2;
                }
            }

            return 0;
        }
        /// <summary>
        /// Method to check that lab readings and corresponding MCT readings 
        /// have been filled in. Method may also delete empty rows.
        /// </summary>
        /// <param name="Delete">Delete empty rows if true</param>
        /// <returns>Number of filled rows</returns>
        private int CheckFilledRows(bool Delete = false)
        {
            int filled = 0;
            // A copy of the rows, as empty ones may be removed from the grid meanwhile.
            foreach (DataGridViewRow row in new System.Collections.ArrayList(custDgvReadings.Rows))
            {
                if (RowFilled(row)) // All cells have an entry
                {
                    filled++;
                }
                else if (Delete)
                    if (custDgvReadings.Rows.Count > MIN_CAL_PAIRS)
                        ((DataRowView)row.DataBoundItem).Delete();   // from the bound table: Mono's Rows.Remove leaves it there
            }
            return filled;
        }
        private bool RowFilled(DataGridViewRow rwLoc)
        {
            try
            {
                // The last column (the X flag) is skipped, because an included row legitimately
                // has it empty.
                for (int j = 0; j < rwLoc.Cells.Count - 1; j++)
                {
                    if (rwLoc.Cells[j].Value != null)
                    {
                        // A DBNull cell converts to an empty string, so cleared or rejected values
                        // count as unfilled.
                        if (String.IsNullOrWhiteSpace(rwLoc.Cells[j].Value.ToString()))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("RowFilled" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Remove current calibratin row with MCT value
        /// </summary>
        /// <param name="sender">Object invoking calibration</param>
        /// <param name="e">Event args</param>
        private void btnRemoveRow_Click(object sender, EventArgs e)
        {
            RemoveCalRow(false);
        }

        /// <summary>
        /// Clear selection in the calibration data grid
        /// </summary>
        private void DeselctCells()
        {
            custDgvReadings.ClearSelection();
            custDgvReadings.CurrentCell = null;
        }
        private void custDgvReadings_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // This clears the yellow or orange marking from SortLab once the user enters the cell.
            custDgvReadings[e.ColumnIndex, e.RowIndex].Style.BackColor = Color.Empty;
        }
        private void RemoveCalRow(bool blVerbose = true)
        {
            try
            {
                // Save is disabled, and the readings flagged as changed, before the user confirms.
                // Cancelling the prompt leaves them that way.
                CanBeSaved = false;
                LabMct_FiguresChanged = true;
                DataGridViewRow rw = custDgvReadings.CurrentRow;
                if (rw != null)
                {
                    if (!rw.IsNewRow)
                    {
                        if (rw.Index > -1)
                        {
                            // Removal is refused at two rows or fewer, keeping MIN_CAL_PAIRS rows.
                            if (custDgvReadings.Rows.Count > MIN_CAL_PAIRS)
                            {
                                DialogResult dr = MessageBox.Show(Language.Translate("Remove this row?"), Language.Translate("Remove data row"), MessageBoxButtons.OKCancel);
                                if (DialogResult.OK == dr)
                                    custDgvReadings.Rows.Remove(rw);
                            }
                            else if (blVerbose)
                            {
                                MessageBox.Show(Language.Translate("Minium of valid pairs is") + MIN_CAL_PAIRS.ToString());
                            }
                        }
                        else if (blVerbose)
                            MessageBox.Show(Language.Translate("No row selected"));
                    }
                }
                else if (blVerbose)
                    MessageBox.Show(Language.Translate("No row selected"));
            }
            catch (Exception ex)
            {
                MessageBox.Show("RemoveCalRow: " + ex.Message);
            }
        }
        private void SetUpGrid()
        {
            // Clearing the binding and columns first lets the grid be rebuilt without duplicating
            // columns.
            custDgvReadings.DataSource = null;
            custDgvReadings.Columns.Clear();

            //Set up data grid columns, lab, sensor, valid 
            dtReadings = new DataTable();
            // The column order LAB, MCT, X is relied on by index elsewhere: SortLab uses Cells[1],
            // CellClick uses column 2, CellValidating uses columns below 2, RowFilled skips the
            // last column, and ValidCalTable checks double, double, string.
            dtReadings.Columns.Add("LAB", typeof(double));
            dtReadings.Columns.Add("MCT", typeof(double));
            dtReadings.Columns.Add("X", typeof(string));

            //Prepopulate with 2 empty rows, before binding: Mono's grid misses the first row
            //added to an empty bound table.
            for (int i = 0; i < MIN_CAL_PAIRS; i++)
                dtReadings.Rows.Add();

            custDgvReadings.DataSource = dtReadings;
            custDgvReadings.Columns["X"].ReadOnly = true;

            custDgvReadings.Columns["LAB"].Width = 95;
            custDgvReadings.Columns["MCT"].Width = 95;
            custDgvReadings.Columns["X"].Width = 25;
        }

        /// <summary>
        /// Method called when Add figures button clicked. 
        /// Adds additional row for lab and MCT readings
        /// </summary>
        /// <param name="sender">Object invoking event</param>
        /// <param name="e">Event args</param>
        private void btnAddRow_Click(object sender, EventArgs e)
        {
            try
            {
                // The grid is capped at 20 rows.
                if (custDgvReadings.Rows.Count < 20)
                {
                    CanBeSaved = false;
                    LabMct_FiguresChanged = true;
                    // A row is added only when every existing row is complete, so the user never
                    // has more than one blank row.
                    if (CheckFilledRows(false) == dtReadings.Rows.Count) //all rows filled
                    {
                        dtReadings.Rows.Add();
                    }
                }
                else
                {
                    MessageBox.Show(Language.Translate("Max number of value pairs is 20!"));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("btnAddRow: " + ex.Message);
            }
        }

        private void btnCalculate_Click(object sender, EventArgs e)
        {
            try
            {
                // The new-row placeholder is turned off so it is neither counted as unfilled nor
                // removed. The finally block always turns it back on.
                custDgvReadings.AllowUserToAddRows = false;
                int filled = CheckFilledRows(true);
                if (filled < MIN_CAL_PAIRS)
                {
                    CanBeSaved = false;

                    MessageBox.Show(Language.Translate("Minium of valid pairs is") + MIN_CAL_PAIRS + " : " + filled + " " + Language.Translate("pairs are valid."));
                }
                else
                {
                    // SortLab returns only 0 or 2 in the code shown.
                    switch (SortLab())
                    {
                        case 0:
                        case 1:
                            CalculateNewSettings();
                            break;
                        case 2:
                            MessageBox.Show(Language.Translate("Not all the figures are numbers!"));
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("btnCalculate_Click:" + ex.Message);
            }
            finally
            {
                custDgvReadings.AllowUserToAddRows = true;
            }
        }

        /// <summary>
        /// Handle load button clicked, load previously saved data to data grid
        /// </summary>
        /// <param name="sender">Object responsible for invoking</param>
        /// <param name="e">Event Args </param>
        private void btnLoadFigures_Click(object sender, EventArgs e)
        {
            DialogResult dlgres = MessageBox.Show(Language.Translate("Load calibration readings?"), Language.Translate("Load calibrations"), MessageBoxButtons.OKCancel);
            if (DialogResult.OK == dlgres)
            {
                string strCalPath = "";
                OpenFileDialog ofDlg = new OpenFileDialog();
                try
                {
                    ofDlg.Filter = "XML Files | *.xml";

                    DialogResult res = ofDlg.ShowDialog();
                    if (res == DialogResult.OK)
                    {
                        strCalPath = ofDlg.FileName;

                        DataTable dt = new DataTable();
                        if (ExportData.Export.LoadDataTable(ref dt, strCalPath))
                        {
                            if (ValidCalTable(dt))
                            {
                                ExportData.Export.CopyTable(dt, ref dtReadings);
                                // Loaded figures match a file on disk, so btnSave_Click will not
                                // ask to save them.
                                LabMct_FiguresChanged = false;
                            }
                            else
                            {
                                MessageBox.Show(Language.Translate("Incorrect table format"));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Loading xml file " + ex.Message);
                }
            }

        }

        /// <summary>
        /// Determined if the data table is a valid calibration table.
        /// </summary>
        /// <param name="dt">Data Table to test</param>
        /// <returns>True if valid table</returns>
        private bool ValidCalTable(DataTable dt)
        {
            try
            {
                // The layout must match SetUpGrid (double, double, string) before the loaded rows
                // are copied into dtReadings.
                if (dt.Columns.Count != 3)
                    return false;
                if (dt.Columns[0].DataType != typeof(double))
                    return false;
                if (dt.Columns[1].DataType != typeof(double))
                    return false;
                if (dt.Columns[2].DataType != typeof(string))
                    return false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        ///Handle save button clicked, save current figures data grid
        ///to file.
        /// </summary>
        /// <param name="sender">Object responsible for invoking</param>
        /// <param name="e">Event Args</param>
        private void btnSaveFigures_Click(object sender, EventArgs e)
        {
            SaveReadings();
        }
        /// <summary>
        /// Handle action when cell clicked in calibration data grid
        /// </summary>
        /// <param name="sender">Object invoking event</param>
        /// <param name="e">Event args</param>
        private void custDgvReadings_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            byte cellInclude = 2; // Third column
            if (e.ColumnIndex == cellInclude && e.RowIndex >= 0)
            {
                DataGridViewRow rw = custDgvReadings.Rows[e.RowIndex];
                // Only complete rows can be toggled in or out of the fit.
                if (RowFilled(rw))
                {
                    if (rw.Cells[cellInclude].Value.ToString() != "X")
                        rw.Cells[cellInclude].Value = "X";
                    else
                        rw.Cells[cellInclude].Value = string.Empty;
                }
            }
        }
        /// <summary>
        /// Handle event when data typed into the calibraiton data grid
        /// Validates that only numbers are entered
        /// </summary>
        /// <param name="sender">Object invoking method</param>
        /// <param name="e">Event Menu</param>
        private void custDgvReadings_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            double value = 0;
            try
            {
                // Validation runs whenever a cell loses focus, even without an edit, so merely
                // moving through the grid disables Save until the next calculation.
                CanBeSaved = false;
                if (e.ColumnIndex < 2)
                {
                    if (e.FormattedValue.ToString().Length > 0)
                    {
                        if (!double.TryParse(Convert.ToString(e.FormattedValue), out value))
                        {
                            // A non-number is cleared and the edit cancelled, keeping focus on the
                            // cell. An empty entry is accepted here and later counted as unfilled.
                            custDgvReadings.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = DBNull.Value;
                            e.Cancel = true;
                        }
                    }

                }
            }
            catch
                (Exception ex)
            {
                MessageBox.Show("dgvReadings_CellValidating:" + ex.Message);
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Handle event when row header clicked, 
        /// which means remove the corresponding row
        /// </summary>
        /// <param name="sender">Object invoking method</param>
        /// <param name="e">Event menu</param>
        private void custDgvReadings_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            RemoveCalRow(false);
        }
        private void custDgvReadings_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            LabMct_FiguresChanged = true;
        }
        /// <summary>
        /// Handles event when source zero is typed, where it validates
        /// whether it is a number.
        /// </summary>
        /// <param name="sender">Object which is raising the event</param>
        /// <param name="e">Event data</param>
        private void txtSourceZero_Validating(object sender, CancelEventArgs e)
        {
            float value = 0;
            // Cancelling keeps focus in the box until it holds a number in the current culture. A
            // valid value goes through the setter, which reformats both the box and the label.
            if (float.TryParse(txtSourceZero.Text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture, out value))
            {
                SourceZero = value;
            }
            else
                e.Cancel = true;
        }
        /// <summary>
        /// Handles event when source span is typed, where it validates
        /// whether it is a number.
        /// </summary>
        /// <param name="sender">Object which is raising the event</param>
        /// <param name="e">Event data</param>
        private void txtSourceSpan_Validating(object sender, CancelEventArgs e)
        {
            float value = 0;
            if (float.TryParse(txtSourceSpan.Text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture, out value))
            {
                SourceSpan = value;
            }
            else
                e.Cancel = true;
        }

        /// <summary>
        /// Handle event when Calibration button  is checked
        /// </summary>
        /// <param name="sender">Object invoking event</param>
        /// <param name="e">Event arguments</param>
        private void radCal_CheckedChanged(object sender, EventArgs e)
        {
            // Only radCal is wired, but it also fires when selecting radOffset unchecks it, so
            // both choices pass through here.
            if (radCal.Checked)
            {
                SaveOffset = false;
            }
            else
            {
                SaveOffset = true;
            }
            UpdateSaveFigures();
        }

        /// <summary>
        /// Validate that the MCT minimum chart range is a double
        /// </summary>
        /// <param name="sender">Object invoking event</param>
        /// <param name="e">Event arguments</param>
        private void txtMCTmin_Validating(object sender, CancelEventArgs e)
        {
            // TryParse writes 0 to MCTmin on failure, so the stored setting is reloaded. The box
            // is always rewritten in the display format.
            if (double.TryParse(txtMCTmin.Text, out MCTmin))
            {
                chartReg.ChartAreas[0].AxisY.Minimum = MCTmin;
            }
            else
                MCTmin = Properties.Settings.Default.MCTmin;
            txtMCTmin.Text = MCTmin.ToString(Precision);
        }
        /// <summary>
        /// Validate that the MCT maximum chart range is a double
        /// </summary>
        /// <param name="sender">Object invoking event</param>
        /// <param name="e">Event arguments</param>
        private void txtMCTmax_Validating(object sender, CancelEventArgs e)
        {
            if (double.TryParse(txtMCTmax.Text, out MCTmax))
            {
                chartReg.ChartAreas[0].AxisY.Maximum = MCTmax;
            }
            else
                MCTmax = Properties.Settings.Default.MCTmax;
            txtMCTmax.Text = MCTmax.ToString(Precision);
        }
        /// <summary>
        /// Validate that the LAB minimum chart range is a double
        /// </summary>
        /// <param name="sender">Object invoking event</param>
        /// <param name="e">Event arguments</param>
        private void txtLabMin_Validating(object sender, CancelEventArgs e)
        {
            if (double.TryParse(txtLabMin.Text, out LabMin))
            {
                chartReg.ChartAreas[0].AxisX.Minimum = LabMin;
            }
            else
                LabMin = 0;
            txtLabMin.Text = LabMin.ToString(Precision);
        }
        /// <summary>
        /// Validate that the LAB maximum chart range is a double
        /// </summary>
        /// <param name="sender">Object invoking event</param>
        /// <param name="e">Event arguments</param>
        private void txtLabMax_Validating(object sender, CancelEventArgs e)
        {
            if (double.TryParse(txtLabMax.Text, out LabMax))
            {
                chartReg.ChartAreas[0].AxisX.Maximum = LabMax;
            }
            else
                LabMax = Properties.Settings.Default.LabMax;
            txtLabMax.Text = LabMax.ToString(Precision);
        }
        /// <summary>
        /// Initialise the chart scaling
        /// </summary>
        /// <param name="sender">Object invoking event</param>
        /// <param name="e">Event arguments</param>
        private void frmLinearRegression_Load(object sender, EventArgs e)
        {
            txtLabMax.Text = LabMax.ToString(Precision);
            txtLabMin.Text = LabMin.ToString(Precision);
            txtMCTmax.Text = MCTmax.ToString(Precision);
            txtMCTmin.Text = MCTmin.ToString(Precision);
            chkAutoScale.Checked = Properties.Settings.Default.AutoScale;
        }

        /// <summary>
        /// Scale charts correctly when selecting autoscale check box.
        /// </summary>
        private void CheckScaling()
        {
            // AutoScale is read from settings, which chkAutoScale_CheckedChanged keeps in step
            // with the check box.
            if (Properties.Settings.Default.AutoScale)
            {
                LabMax = pairs1.MaxX;
                MCTmax = pairs1.MaxY;
                LabMin = pairs1.MinX;
                MCTmin = pairs1.MinY;
            }
            else
            {
                // Fixed scaling takes the stored settings, not values typed in the range boxes.
                // Those reach the settings only through FormClosing.
                LabMin = Properties.Settings.Default.LabMin;
                LabMax = Properties.Settings.Default.LabMax;
                MCTmin = Properties.Settings.Default.MCTmin;
                MCTmax = Properties.Settings.Default.MCTmax;
            }
        }
        /// <summary>
        /// Save the chart ranges to the settings when the form closes.
        /// </summary>
        /// <param name="sender">Class invoking</param>
        /// <param name="e">Class arguments</param>
        private void frmLinearRegression_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Ranges widened or set from the data by the last chart update are persisted too.
                Properties.Settings.Default.LabMax = LabMax;
                Properties.Settings.Default.LabMin = LabMin;
                Properties.Settings.Default.MCTmax = MCTmax;
                Properties.Settings.Default.MCTmin = MCTmin;
                Properties.Settings.Default.Save();
            }
            catch (Exception ex)
            {
                MessageBox.Show("frmLinearRegression_FormClosing:" + ex.Message);
            }
        }

        private void tabControl1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Suppressing Return stops it reaching the focused control. Moving focus forward
                // runs the Validating handlers of the box being left.
                e.SuppressKeyPress = true;
                SelectNextControl(this.ActiveControl, true, true, true, true);
            }
        }

        private void chkAutoScale_CheckedChanged(object sender, EventArgs e)
        {
            grpScale.Enabled = !chkAutoScale.Checked;
            // The setting changes in memory at once but is persisted only by Settings.Save in
            // FormClosing.
            Properties.Settings.Default.AutoScale = chkAutoScale.Checked;
            // Load sets the check box from settings, which can raise this event before any pairs
            // exist. The null check covers that case.
            if (CanBeSaved && pairs1 != null && pairs1.Count > 1)
                DisplayCalculatedValues();
        }
        private void btnSave_Click(object sender, EventArgs e)
        {
            //Check if calibration readings need to be saved
            if (LabMct_FiguresChanged)
            {
                DialogResult drFiguresDlg = MessageBox.Show(Language.Translate("Save readings to file Y/N?"),
                        Language.Translate("Save readings"), MessageBoxButtons.YesNo);
                if (drFiguresDlg == DialogResult.Yes)
                {
                    SaveReadings();
                }
            }

            bool blRedo = true; // save to sensor (Yes) 
            //Check if calculations match sensor readings
            if (SourceSpan != MCTspan || SourceZero != MCTzero)
            {

                DialogResult dlg = MessageBox.Show(Language.Translate("The source readings are no longer the same as the MCT readings. Would you like to save the calculated readings to the MCT anyway? Y/N?"),
                    Language.Translate("Save Calibrations"), MessageBoxButtons.YesNo);
                if (DialogResult.No == dlg)
                    blRedo = false;

            }
            if (blRedo)
            { //Save values to sensor
                // SaveSettings is set only on this path. Cancel, closing the form, and answering
                // No all leave it false.
                SaveSettings = true;
                // The form is hidden, not closed, so FormClosing does not run here. The caller
                // reads SaveSettings and the result properties afterwards.
                this.Hide();
            }
        }

        /// <summary>
        /// Save current readings into an xml file
        /// </summary>
        private void SaveReadings()
        {
            try
            {
                string filename = "Calibrations.XML";
                string strPath = ExportData.Browser.GetSavePath(ref strPathName, ref filename, "XML Files | *.xml", false, true);
                if (strPath.Length > 0)
                {
                    dtReadings.TableName = "Calibrations";
                    // SaveDataTable is given strPathName and filename after GetSavePath, which
                    // receives both by ref.
                    if (ExportData.Export.SaveDataTable(dtReadings, strPathName, filename))
                        MessageBox.Show(Language.Translate("Calibrations Saved"));
                }

                LabMct_FiguresChanged = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("SaveReadings:" + ex.Message);
            }
        }
        #endregion
        #endregion
    }
}
