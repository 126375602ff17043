/*
 * Shows the comms log files found under the configured comms log folder in a read-only grid, and
 * lets the user copy or delete the selected files, compact the comms database, and edit the comms
 * retention days. When the form is shown, the retention box is filled and LoadCommsHistory builds
 * a ComsLogManager, fills dtList on a wait window and binds it to the grid. Delete and save read
 * each file's path from that grid, so they rely on ComMgr having been created by that load.
 * Compacting runs on a BackgroundWorker, with the progress form held in frmProg until the worker
 * completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DraroRio;

using WaitWindow;
using DraroRio.Logging;

namespace DraroRio.Reports.CommsReports
{
  public class frmCommsReport : ThreadSafeForm
  {
    #region Designer

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button btnSave;
    private System.Windows.Forms.Button btnClose;
    private System.Windows.Forms.Button btnDelete;
    private System.Windows.Forms.Button btnCompact;
    private System.Windows.Forms.DataGridView dgvComms;
    private System.Windows.Forms.Label labRetentionDays;
    private System.Windows.Forms.TextBox txtCommsRetention;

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCommsReport));
      this.btnSave = new System.Windows.Forms.Button();
      this.btnClose = new System.Windows.Forms.Button();
      this.btnDelete = new System.Windows.Forms.Button();
      this.btnCompact = new System.Windows.Forms.Button();
      this.dgvComms = new System.Windows.Forms.DataGridView();
      this.labRetentionDays = new System.Windows.Forms.Label();
      this.txtCommsRetention = new System.Windows.Forms.TextBox();
      ((System.ComponentModel.ISupportInitialize)(this.dgvComms)).BeginInit();
      this.SuspendLayout();
      //
      // btnSave
      //
      resources.ApplyResources(this.btnSave, "btnSave");
      this.btnSave.Name = "btnSave";
      this.btnSave.UseVisualStyleBackColor = true;
      this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
      //
      // btnClose
      //
      resources.ApplyResources(this.btnClose, "btnClose");
      this.btnClose.Name = "btnClose";
      this.btnClose.UseVisualStyleBackColor = true;
      this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
      //
      // btnDelete
      //
      resources.ApplyResources(this.btnDelete, "btnDelete");
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.UseVisualStyleBackColor = true;
      this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
      //
      // btnCompact
      //
      resources.ApplyResources(this.btnCompact, "btnCompact");
      this.btnCompact.Name = "btnCompact";
      this.btnCompact.UseVisualStyleBackColor = true;
      this.btnCompact.Click += new System.EventHandler(this.btnCompact_Click);
      //
      // dgvComms
      //
      this.dgvComms.AllowUserToAddRows = false;
      this.dgvComms.AllowUserToDeleteRows = false;
      this.dgvComms.AllowUserToOrderColumns = true;
      resources.ApplyResources(this.dgvComms, "dgvComms");
      this.dgvComms.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dgvComms.Name = "dgvComms";
      this.dgvComms.ReadOnly = true;
      this.dgvComms.RowHeadersVisible = false;
      this.dgvComms.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      //
      // labRetentionDays
      //
      resources.ApplyResources(this.labRetentionDays, "labRetentionDays");
      this.labRetentionDays.Name = "labRetentionDays";
      //
      // txtCommsRetention
      //
      resources.ApplyResources(this.txtCommsRetention, "txtCommsRetention");
      this.txtCommsRetention.Name = "txtCommsRetention";
      this.txtCommsRetention.Validating += new System.ComponentModel.CancelEventHandler(this.txtCommsRetention_Validating);
      //
      // frmCommsReport
      //
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ControlBox = false;
      this.Controls.Add(this.txtCommsRetention);
      this.Controls.Add(this.labRetentionDays);
      this.Controls.Add(this.dgvComms);
      this.Controls.Add(this.btnCompact);
      this.Controls.Add(this.btnDelete);
      this.Controls.Add(this.btnClose);
      this.Controls.Add(this.btnSave);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmCommsReport";
      this.Shown += new System.EventHandler(this.frmCommsReport_Shown);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmCommsReport_KeyDown);
      ((System.ComponentModel.ISupportInitialize)(this.dgvComms)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    #region Fields

    /// <summary>
    /// Created anew on each load; its FieldName values are the grid column names used to read the
    /// hidden path and file name cells.
    /// </summary>
    private ComsLogManager ComMgr;
    private List<CommsDetailsClass> CommsDetails;
    private CommsInterface CommsUnit;
    private frmProgress frmProg;
    private frmContainer mn;

    private DataTable dtList = new DataTable();
    /// <summary>
    /// Allowed range for the retention days box, from 5 to 30.
    /// </summary>
    private ClassDef.MinMax RetentionDaysLimits = new ClassDef.MinMax(5f, 30f);
    private string strFail = Language.Translate("Error saving Log file");
    private string strSuccess = Language.Translate("Log file saved");

    private enum BackGroundOp
    {
      Compact,
      DeleteSingle
    }

    #endregion

    #region Constructors

    public frmCommsReport(frmContainer Parent)
    {
      // Touch screen mode is applied after InitializeComponent so that the controls already exist.
      InitializeComponent();
      if (GeneralSettings.TouchScreenMode)
      {
        new TouchScreenMode(this);
      }

      mn = Parent;

      // Picks the connected unit at the active comms index.
      CommsUnit = ConnectedUnits.Items.Index(weldaRix.CommsCommonSettings.ActiveIndex);
    }

    #endregion

    #region Public methods

    #endregion

    #region Non - Public methods

    /// <summary>
    /// Grid column index that is sized to its displayed cells once the list is bound.
    /// </summary>
    private int DateColumn = 2;

    // Clicked on close button
    private void btnClose_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    // Compact database
    private void btnCompact_Click(object sender, EventArgs e)
    {
      string Desc = Language.Translate("Compacting database");
      CreateBackGroundOperation(Desc);
    }

    // Delete comms files of selected rows
    private void btnDelete_Click(object sender, EventArgs e)
    {
      if (MessageBox.Show("Delete Comms data. Y/N?", "Delete",MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
	    {
        DeleteFiles();
      }
    }

    // Save selected log files to a user selected folder
    // User can choose a file extension
    private void btnSave_Click(object sender, EventArgs e)
    {
      SaveFiles();
    }

    // Delete selected comms files
    private void DeleteFiles()
    {
      string FullPathName = string.Empty;

      try
      {
        if (dgvComms.SelectedRows.Count > 0)
        {
          int FilesDeleted = 0;
          // Each path comes from the hidden FullPath column, which still holds its value while not
          // visible.
          foreach (DataGridViewRow dr in dgvComms.SelectedRows)
          {
            // Construct full path and name of log file
            FullPathName = dr.Cells[ComMgr.FieldName(ComsLogManager.enComsLogField.FullPath)].Value.ToString(); ;

            // Paths that no longer exist are skipped and not counted, so with three rows selected
            // and one file missing the message reads 2 files deleted.
            if (File.Exists(FullPathName))
            {
              File.Delete(FullPathName);
              FilesDeleted++;
            }
          }

          MessageBox.Show(FilesDeleted + " files deleted");
          LoadCommsHistory();
        }
      }
      catch (Exception ex)
      {
        // FullPathName is declared outside the try so the message names the file that failed.
        // Files deleted before the failure stay deleted, and the list is not reloaded on this
        // path.
        MessageBox.Show("Error deleting " + FullPathName + Environment.NewLine + ex.Message);
      }
    }

    // Copy selected log files and save to a user selected folder
    private void SaveFiles()
    {
      string OutputFileName = string.Empty;
      string FullPathName = string.Empty;
      string DestinationPathFilename = string.Empty;

      try
      {
        if (dgvComms.SelectedRows.Count > 0)
        {
          string InitialDirectory = string.Empty;
          int Count = 0;
          foreach (DataGridViewRow dr in dgvComms.SelectedRows)
          {
            // Construct full path and name of log file
            OutputFileName = dr.Cells[ComMgr.FieldName(ComsLogManager.enComsLogField.FileName)].Value.ToString() + ".txt"; ;
            FullPathName = dr.Cells[ComMgr.FieldName(ComsLogManager.enComsLogField.FullPath)].Value.ToString(); ;

            // Only prompt for first file name and path
            if (InitialDirectory.Length == 0)
            {
              InitialDirectory = GeneralSettings.LogPath(string.Empty, false, string.Empty, string.Empty);  // Set initial directory to current selected log folder
              CustomIO.Browser br = new CustomIO.Browser(this);

              DestinationPathFilename = br.GetSavePath(ref InitialDirectory, ref OutputFileName, "txt Files | *.txt",false, true);
            }
            else
            {
              DestinationPathFilename = InitialDirectory + "\\" + OutputFileName;
            }

            weldaRix.CommsCommonSettings.DebugTrace.Add("Save Path: " + DestinationPathFilename + Environment.NewLine);
            // An empty destination, as from a cancelled dialog, ends the method without the
            // summary message; files copied before it remain.
            if (DestinationPathFilename.Length == 0)
            {
              return;
            }

            // Overwrite is true, so an existing file of the same name in the destination is
            // replaced.
            File.Copy(FullPathName, DestinationPathFilename, true);
            Count++;
          }
          weldaRix.CommsCommonSettings.DebugTrace.Display(string.Empty);
          MessageBox.Show(Count + " files copied");
        }
      }
      catch(Exception ex)
      {
        MessageBox.Show("Error saving file " + OutputFileName + " to " + DestinationPathFilename + Environment.NewLine + ex.Message);
      }
    }

    // Compact the comms database in worker thread
    // Output: e.Result - empty string on success, otherwise the error message
    private void bw_DoWork(object sender, DoWorkEventArgs e)
    {
      try
      {
        // Runs off the GUI thread, so nothing here may touch the form's controls.
        DraroRio.Database.CommsQueries dq = new Database.CommsQueries(System.Windows.Forms.Application.CompanyName);
        dq.Compact();
        e.Result = string.Empty;
      }
      catch (Exception Ex)
      {
        // Errors are returned as the result string instead of being thrown, because reading
        // e.Result after an exception in DoWork would rethrow it in the completion handler.
        e.Result = Ex.Message;
      }
    }

    // Close the Progress form and show "Operation_Complete" message
    // Input: e.Result - string containing any error messages
    private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // The completion handler runs on the GUI thread that started the worker, so closing the
      // progress form here is allowed.
      frmProg.Close();
      frmProg.Dispose();

      string Result = (string)e.Result;

      if (Result.Length == 0)
      {
        MessageBox.Show(Language.Translate("Operation complete."));
      }
      else if (Result == "[I]")
      {
        // Do nothing
      }
      else
      {
        MessageBox.Show(Language.Translate("Error") + ": " + Result);
      }
    }

    // Create the BackGroundWorker to perform database compact
    // Worker thread created here to leave the GUI responsive
    // Input: ProgressTitle - GUI progress window title
    private void CreateBackGroundOperation(string ProgressTitle)
    {
      BackgroundWorker bw = new BackgroundWorker();
      bw.DoWork += new DoWorkEventHandler(bw_DoWork);
      // Both handlers are attached before RunWorkerAsync so that the completion event is not
      // missed.
      bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

      //
      // Create the GUI window that appears during the operation
      //
      frmProg = new frmProgress(true, ProgressTitle);
      // The progress form is shown before the worker starts, so it exists when
      // bw_RunWorkerCompleted closes it.
      frmProg.Show();

      bw.RunWorkerAsync();
    }

    // Runs on the same thread - ie the GUI thread
    // Action is a .Net delegate which allows the method to run without parameters
    // This is run initially and if the invoke is required then it calls itself
    private void DisplayCommsHistory()
    {
      // The grid work runs only when OnSameThread returns true; the lambda lets OnSameThread run
      // this method again.
      if (OnSameThread(() => DisplayCommsHistory()))
      {
        // Clearing DataSource first makes the grid rebind and rebuild its columns from the table.
        dgvComms.DataSource = null;
        dgvComms.DataSource = dtList;
        // The column lookups below run only when the table has more than three columns, which
        // covers DateColumn at index 2; an empty table without columns skips the layout.
        if (dgvComms.ColumnCount > 3)
        {
          dgvComms.Columns[ComMgr.FieldName(ComsLogManager.enComsLogField.FullPath)].Visible = false;
          dgvComms.Columns[ComMgr.FieldName(ComsLogManager.enComsLogField.FileType)].Visible = false;
          dgvComms.Columns[ComMgr.FieldName(ComsLogManager.enComsLogField.FileName)].Visible = false;

          dgvComms.Columns[DateColumn].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
          // The last column fills the remaining width.
          dgvComms.Columns[dgvComms.ColumnCount - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }
      }
    }

    private void frmCommsReport_Shown(object sender, EventArgs e)
    {
      // The box is filled before the list loads, so the stored setting is visible while the search
      // runs.
      txtCommsRetention.Text = GeneralSettings.CommsRetentionDays.ToString();
      LoadCommsHistory();
    }


    // Restore default cursor when it leaves the control
    private void Gen_MouseLeave(object sender, EventArgs e)
    {
      Control c = (Control)sender;
      c.Cursor = Cursors.Default;
    }

    // Change cursor (Hand) when it enters button
    private void Gen_MouseMove(object sender, MouseEventArgs e)
    {
      Control c = (Control)sender;
      // The cursor is set only when it is not already Hand, so the many move events do not
      // reassign it each time.
      if (c.Cursor != Cursors.Hand)
      {
        c.Cursor = Cursors.Hand;
      }
    }

    #region GetObservationList
    // Show the list of log files
    private void LoadCommsHistory()
    {
      // A new manager picks up the current CommsLogPath each time the list is reloaded, including
      // after a delete.
      ComMgr = new ComsLogManager(GeneralSettings.CommsLogPath);

      // ThreadCommsHistory fills dtList while the wait window is shown; the grid is bound only
      // after the call returns.
      WaitWindow.WaitWindow.Show(ThreadCommsHistory, "Searching database. Please wait!");
      DisplayCommsHistory();
    }

    // Search in worker thread
    private void ThreadCommsHistory(object sender, WaitWindowEventArgs e)
    {
        dtList = ComMgr.GetComsFileList();
    }

    #endregion GetEventRequest

    private void txtCommsRetention_Validating(object sender, CancelEventArgs e)
    {
      TextBox TB = (TextBox)sender;
      // The text is checked against RetentionDaysLimits using the current culture, with the stored
      // days passed in as well.
      Classes.ValidLimitsArgs Valid = AppCommon.ValidateLimits(TB, GeneralSettings.CommsRetentionDays, RetentionDaysLimits, System.Globalization.CultureInfo.CurrentCulture);
      if (Valid.Valid)
      {
        // A valid entry such as 12 is stored and saved at once; invalid input leaves the setting
        // unchanged.
        GeneralSettings.CommsRetentionDays = (int)Valid.Value;
        GeneralSettings.Save();
      }
    }

    // Relays key even to Hotkey test
    private void frmCommsReport_KeyDown(object sender, KeyEventArgs e)
    {
      // KeyPreview is set on the form, so keys reach this handler before the focused control
      // handles them.
      Classes.HotKeys.Test(sender, e);

    }
  }
  #endregion
}
