/*
 * Form that flashes an S19 firmware file to a connected unit over the shared comms link. The file
 * is read whole into memory when the form loads, and the Program button then starts a chain of
 * asynchronous requests. Every reply lands in ReturnBoot with a step code (1 to 5) that picks the
 * next action: version check, optional boot start, erase, then one record per acknowledged reply.
 * The S19 bytes, the read offset, the remaining record count and the boot attempt count are shared
 * across these callbacks. UI updates go through BeginInvoke wrappers because the callbacks check
 * InvokeRequired and may arrive off the UI thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace DraroRio
{
    public class frmBooter : Form
    {
        /// <summary>
        /// Parent container, used only to report caught exceptions as error status messages.
        /// </summary>
        private frmContainer mn;
        /// <summary>
        /// Shared comms link supplied by the parent; this form changes its receive timeout for each
        /// step.
        /// </summary>
        private CommsInterface CommsUnit = null;
        private string strPath = String.Empty;
        /// <summary>
        /// Raw bytes of the chosen file, read by both the record counter and the record reader.
        /// </summary>
        private byte[] S19file = null;
        /// <summary>
        /// Byte offset where the next record starts; set to 0 just before erasing and moved forward
        /// by Get_S_Record.
        /// </summary>
        private int sIndex = 0;
        /// <summary>
        /// Records still to send: set from the CR LF count, then decremented once per record sent.
        /// </summary>
        private int sRecCount = 0;
        /// <summary>
        /// Counts version replies that lack the bootloader marker, so StartBoot is tried only once
        /// per button press.
        /// </summary>
        private int BootAttempts = 0;
        private string sRecord = string.Empty;

        private IContainer components = null;
        private RichTextBox richTextBox1;
        private Button btnProgram;
        private ProgressBar progressBar1;
        private Label labInfo;

        /// <summary>
        /// Keeps the parent and comms objects; no connection is opened until the button is pressed.
        /// </summary>
        public frmBooter(frmContainer Parent, CommsInterface prmComms)
        {
            InitializeComponent();
            CommsUnit = prmComms;
            mn = Parent;
        }

        /// <summary>
        /// Steps in this form set ReceiveTimeoutInterval to 2000, 6000 or 15000 ms, so the shared
        /// link's timeout is reset on close.
        /// </summary>
        private void frmBooter_FormClosing(object sender, FormClosingEventArgs e)
        {
            CommsUnit.ResetTimeout();
        }

        /// <summary>
        /// KeyPreview is set, so keys reach this handler before the focused control and go to the
        /// shared hotkey test.
        /// </summary>
        private void frmBooter_KeyDown(object sender, KeyEventArgs e)
        {
            Classes.HotKeys.Test(sender, e);
        }

        /// <summary>
        /// Starts a session: connects at 115200 baud if needed, then asks for the bootloader
        /// version with step code 3. The button stays disabled until a step ends in success,
        /// failure or timeout.
        /// </summary>
        private void btnProgram_Click(object sender, EventArgs e)
        {
            CommsUnit.ReceiveTimeoutInterval = 2000;
            BootAttempts = 0;
            if (!CommsUnit.Connected)
                CommsUnit.Connect(GeneralSettings.CommPortName, 115200, false, false, false);
            if (CommsUnit.Connected)
            {
                CommsUnit.ReadBootLoaderVersion(this, ReturnBoot, 3, false);
                DisableProgrammeButton();
            }
            else
            {
                MessageBox.Show("Unable to te-connect to unit!");
            }
        }

        /// <summary>
        /// Re-enters itself on the UI thread via BeginInvoke when called from a comms callback.
        /// </summary>
        private void DisableProgrammeButton()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)delegate ()
                {
                    DisableProgrammeButton();
                });
            }
            else
            {
                btnProgram.Enabled = false;
            }
        }

        private void EnableProgrammeButton()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)delegate ()
                {
                    EnableProgrammeButton();
                });
            }
            else
            {
                btnProgram.Enabled = true;
            }
        }

        /// <summary>
        /// Returns false on cancel or on any read error, which makes the Load handler close the
        /// form.
        /// </summary>
        private bool LoadS19File()
        {
            try
            {
                OpenFileDialog dlgOpenFile = new OpenFileDialog() { Filter = "Cursor Files|*.s19", Title = "Select S19 file" };
                if (dlgOpenFile.ShowDialog() == DialogResult.OK)
                {
                    strPath = dlgOpenFile.FileName;
                    S19file = File.ReadAllBytes(strPath);
                    labInfo.Text = strPath;
                    return true;
                }
                else return false;
            }
            catch (Exception ex)
            {
                mn.UpdateStatusMsg("LoadS19File:" + ex.Message, MsgLevel.Error);
                return false;
            }
        }

        /// <summary>
        /// Posts to the UI thread if needed, then sets the maximum and clears the bar.
        /// </summary>
        private void InitProgressBar(int MaxValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)delegate ()
                {
                    InitProgressBar(MaxValue);
                });
            }
            else
            {
                progressBar1.Maximum = MaxValue;
                progressBar1.Value = 0;
            }
        }

        private void IncProgressBar()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)delegate ()
                {
                    IncProgressBar();
                });
            }
            else
            {
                progressBar1.Value += 1;
            }
        }

        private void ResetProgressBar()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)delegate ()
                {
                    ResetProgressBar();
                });
            }
            else
            {
                progressBar1.Value = 0;
            }
        }

        /// <summary>
        /// Single callback for every request made here; intCount is the step code passed with the
        /// request, so each reply is handled by the case for the request that caused it. Each
        /// ResponseContains call overwrites strObjToText, so the text shown is from the last check
        /// made.
        /// </summary>
        private void ReturnBoot(int intCount = -1, int ErrCode = 0, Object Response = null)
        {
            string strObjToText = String.Empty;
            switch (intCount)
            {
                // Reply to StartBoot: a ">" prompt means the bootloader is ready, so the version
                // is asked again; "Resetting" means waiting up to 6000 ms for more output as step
                // 2.
                case 1:
                    if (ResponseContains(">", Response, ErrCode, ref strObjToText))
                    {
                        DisplayString(ErrCode, strObjToText, Color.Green);
                        CommsUnit.ReceiveTimeoutInterval = 2000;
                        CommsUnit.ReadBootLoaderVersion(this, ReturnBoot, 3, false);
                    }
                    else
                    {
                        if (ResponseContains("Resetting", Response, ErrCode, ref strObjToText))
                        {
                            DisplayString(ErrCode, strObjToText, Color.Green);
                            CommsUnit.ReceiveTimeoutInterval = 6000;
                            CommsUnit.LookForAdditionalResponse(this, ReturnBoot, 2, false);
                        }
                        else
                        {
                            DisplayString(ErrCode, "Device  not found " + strObjToText, Color.Black);
                            EnableProgrammeButton();
                        }
                    }
                    break;
                // After a reset, only a prompt counts as success; anything else ends the session.
                case 2:
                    if (ResponseContains(">", Response, ErrCode, ref strObjToText))
                    {
                        DisplayString(ErrCode, strObjToText, Color.Green);
                        CommsUnit.ReceiveTimeoutInterval = 2000;
                        CommsUnit.ReadBootLoaderVersion(this, ReturnBoot, 3, false);
                    }
                    else
                    {
                        DisplayString(ErrCode, "Device not found: " + strObjToText, Color.Black);
                        EnableProgrammeButton();
                    }
                    break;
                case 3:
                    // Reply to Version request
                    if (ResponseContains("bl", Response, ErrCode, ref strObjToText))
                    {
                        DisplayString(ErrCode, "Connected " + strObjToText, Color.Green);
                        sRecCount = Get_S_RecordCount();
                        if (sRecCount > 0)
                        {
                            // Twelve extra steps leave room for the connect tick and the erase
                            // progress replies. For example, 100 records give a maximum of 112:
                            // one tick here, one per erase reply, one per OK.
                            InitProgressBar(sRecCount + 12);
                            IncProgressBar();
                            sIndex = 0;
                            // Erase Instruction
                            DisplayString(0, "Erase", Color.Black);
                            CommsUnit.ReceiveTimeoutInterval = 15000;
                            CommsUnit.BootErase(this, ReturnBoot, 4, false);
                        }
                        else
                        {
                            DisplayString(0, "No S Records found in file", Color.Red);
                        }
                    }
                    else
                    {
                        // First failure sends StartBoot, whose handling in case 1 or 2 asks for
                        // the version again. A second failure ends the attempt.
                        BootAttempts++;
                        if (BootAttempts == 1)
                        {
                            CommsUnit.StartBoot(this, ReturnBoot, 1, false);
                        }
                        else
                        {
                            DisplayString(ErrCode, "Device not in boot mode", Color.Black);
                            EnableProgrammeButton();
                        }
                    }
                    break;
                case 4:
                    // Erase Instruction
                    if (ErrCode == 0)
                    {
                        if (ResponseContains("Error", Response, ErrCode, ref strObjToText))
                        {
                            ResetProgressBar();
                            DisplayString(ErrCode, strObjToText, Color.MediumVioletRed);
                            EnableProgrammeButton();
                        }
                        else
                        {
                            // Erase taking place.
                            IncProgressBar();
                            DisplayString(ErrCode, strObjToText, Color.Green);
                            if (ResponseContains("Complete", Response, ErrCode, ref strObjToText))
                            {
                                DisplayString(ErrCode, "Programming", Color.Black);
                                //Start Transmitting S19 records
                                CommsUnit.ReceiveTimeoutInterval = 2000;
                                SendNextRecord();
                            }
                            else
                            {
                                // Keep looking
                                CommsUnit.LookForAdditionalResponse(this, ReturnBoot, 4, false);
                            }
                        }
                    }
                    else
                    {
                        DisplayString(0, "Erase Time Out", Color.Red);
                        EnableProgrammeButton();
                    }
                    break;
                case 5:
                    // Send S Record Responses
                    if (ErrCode == 0)
                    {
                        if (ResponseContains("OK", Response, ErrCode, ref strObjToText))
                        {
                            IncProgressBar();
                            SendNextRecord();
                        }
                        else if (ResponseContains("Programming Complete", Response, ErrCode, ref strObjToText))
                        {
                            ResetProgressBar();
                            DisplayString(ErrCode, strObjToText, Color.Green);
                            EnableProgrammeButton();
                            MessageBox.Show("Loading Complete");
                        }
                        else
                        {
                            ResetProgressBar();
                            DisplayString(ErrCode, strObjToText, Color.MediumVioletRed);
                            EnableProgrammeButton();
                        }
                    }
                    else
                    {
                        DisplayString(0, "Program Time Out", Color.Red);
                        EnableProgrammeButton();
                    }
                    break;
            }
        }

        /// <summary>
        /// Only when ErrorCode is zero is the response cast to a string and copied into
        /// strObjToText. Otherwise strObjToText keeps its previous value and false is returned. The
        /// match is case-sensitive. A non-string or null response throws inside the try, is logged,
        /// and gives false.
        /// </summary>
        private bool ResponseContains(string strExpected, Object objActual, int ErrorCode, ref string strObjToText)
        {
            try
            {
                if (ErrorCode == 0)
                {
                    strObjToText = (string)objActual;
                    if (strObjToText.Contains(strExpected)) return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                mn.UpdateStatusMsg("ResponseContains:" + ex.Message, MsgLevel.Error);
                return false;
            }
        }

        /// <summary>
        /// Code 100 always prints a red "Receive timeout", whatever message and colour are passed.
        /// SelectionColor is set before AppendText so only the appended text takes that colour.
        /// </summary>
        private void DisplayString(int ErrorCode, string Message, Color errColor)
        {
            MethodInvoker action = null;

            if (this.InvokeRequired)
            {
                if (action == null)
                    action = delegate ()
                    {
                        DisplayString(ErrorCode, Message, errColor);
                    };

                this.BeginInvoke(action);
            }
            else
            {
                switch (ErrorCode)
                {
                    case 100:
                        richTextBox1.SelectionColor = Color.Red;
                        richTextBox1.AppendText("Receive timeout" + Environment.NewLine);
                        break;
                    default:
                        // A newline is added only if the message has none, so multi-line replies
                        // are not given an extra blank line.
                        if (!Message.Contains(Environment.NewLine))
                        {
                            Message += Environment.NewLine;
                        }
                        richTextBox1.SelectionColor = errColor;
                        richTextBox1.AppendText(Message);
                        break;
                }
                richTextBox1.ScrollToCaret();
                richTextBox1.Invalidate();
            }
        }

        /// <summary>
        /// Counts CR LF pairs, so a final line without CR LF is not counted. For example,
        /// "S0..\r\nS1..\r\nS9..\r\n" gives 3.
        /// </summary>
        private int Get_S_RecordCount()
        {
            int recCount = 0;
            for (int i = 0; i < S19file.Length; i++)
            {
                if ((S19file[i] == 13) && (S19file[i + 1] == 10))
                {
                    recCount++;
                }
            }
            return recCount;
        }

        /// <summary>
        /// Copies bytes from sIndex up to and including the LF, leaving sIndex at the next line.
        /// Each byte becomes one char directly, so the returned record keeps its CR LF. Reading
        /// past the end returns an empty string.
        /// </summary>
        private string Get_S_Record()
        {
            try
            {
                // Reads S19 Back as a string for each line in the file
                String strRtn = String.Empty;
                while (S19file[sIndex] != 0x0A)
                {
                    strRtn += (char)(S19file[sIndex++]);
                }
                strRtn += (char)(S19file[sIndex++]);
                return strRtn;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Sends with step code 5 so the reply is handled by the record case. Does nothing once the
        /// count reaches zero.
        /// </summary>
        private void SendNextRecord()
        {
            if (sRecCount > 0)
            {
                sRecCount--;
                sRecord = Get_S_Record();
                CommsUnit.BootSendS_Record(sRecord, this, ReturnBoot, 5, false);
            }
        }

        /// <summary>
        /// Closes the form at once if no file was chosen or it could not be read.
        /// </summary>
        private void frmBooter_Load(object sender, EventArgs e)
        {
            if (!LoadS19File()) this.Invoke((MethodInvoker)this.Close);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Control positions and text come from the form's resources. The handlers for Click,
        /// FormClosing, Load and KeyDown are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmBooter));
            this.richTextBox1 = new RichTextBox();
            this.btnProgram = new Button();
            this.progressBar1 = new ProgressBar();
            this.labInfo = new Label();
            this.SuspendLayout();
            // 
            // richTextBox1
            // 
            resources.ApplyResources(this.richTextBox1, "richTextBox1");
            this.richTextBox1.Name = "richTextBox1";
            // 
            // btnProgram
            // 
            resources.ApplyResources(this.btnProgram, "btnProgram");
            this.btnProgram.Name = "btnProgram";
            this.btnProgram.UseVisualStyleBackColor = true;
            this.btnProgram.Click += new EventHandler(this.btnProgram_Click);
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Style = ProgressBarStyle.Continuous;
            // 
            // labInfo
            // 
            resources.ApplyResources(this.labInfo, "labInfo");
            this.labInfo.Name = "labInfo";
            // 
            // frmBooter
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.labInfo);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.btnProgram);
            this.Controls.Add(this.progressBar1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBooter";
            this.FormClosing += new FormClosingEventHandler(this.frmBooter_FormClosing);
            this.Load += new EventHandler(this.frmBooter_Load);
            this.KeyDown += new KeyEventHandler(this.frmBooter_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
