/*
 * Builds a unit's settings file by reading it from the device (download) and sends a settings
 * file's commands back to the device (upload). A download reads the recipe count, then optionally
 * each recipe's point count, and then queues every setting read in a fixed order. Each read
 * carries its own StreamStruct, and WriteToStream turns each reply into one cell of SettingsFile.
 * An upload writes EECLR, then every stored command, and keeps one result line per command in
 * lstFailures. The last reply of each run ends it through ExitTree or CallbackApp. Both directions
 * share intSettingsCounter, intNoOfSettings, Download and the progress window Prog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using weldaRix;
using RequestListHandling = weldaRix.RequestListHandling;
using DraroRio.UnitSettings;
using CallDetails = weldaRix.RequestListHandling.CallDetails;

namespace DraroRio
{
    public partial class CommsInterface
    {
        public delegate void FrameStartedEventHandler();

        public delegate void SettingsChangedEventHandler();

        public delegate void SpliceInputEventHandler(bool blAction);
        /// <summary>
        /// Version is declared with new, so it hides UnitInfo's member only when accessed through
        /// an ObjectInfo reference; code holding the object as UnitInfo still reaches the base
        /// member.
        /// </summary>
        public class ObjectInfo : UnitInfo
        {
            public new string Version
            {
                get
                {
                    return _Version;
                }
                set
                {
                    _Version = value;
                }
            }

            private string _Version = string.Empty;
        }

        /// <summary> private class to hold command code information from the custom array
        /// </summary>
        private class CommandStruct
        {
            public string Command = string.Empty;
            public string CellValue = string.Empty;

            /// <summary>
            /// Appends "?" to the command, e.g. Command "ANHI" gives "ANHI?".
            /// </summary>
            public string CmdRead
            {
                get
                {
                    return Command + "?";
                }
            }

            public string CmdWrite
            {
                get
                {
                    return Command + "=";
                }
            }

            /// <summary>
            /// Read command with its argument cell attached, e.g. Command "ANHI" with CellValue "2"
            /// gives "ANHI?2".
            /// </summary>
            public string CmdReadFull
            {
                get
                {
                    return Command + "?" + CellValue;
                }
            }

            /// <summary>
            /// Builds CellValue as a space-separated list: starting empty, AddToCell("1") then
            /// AddToCell("0") leaves "1 0", with no leading space.
            /// </summary>
            public void AddToCell(string strVal)
            {
                if (CellValue.Length > 0)
                {
                    CellValue += " " + strVal;
                }
                else
                {
                    CellValue = strVal;
                }
            }
        }

        /// <summary>
        /// Describes one cell of the settings file and how it is laid out: the optional header,
        /// custom row and command name that go before the value, whether the value ends its row,
        /// and whether a blank line follows it.
        /// </summary>
        private class StreamStruct
        {
            public string Header = string.Empty;
            public string Command = string.Empty;
            public bool ReadOnly;
            public string CustomRow = string.Empty;
            public string Value = string.Empty;
            public bool NewLine;
            public bool Exit;
            public bool PostBlank;
            public bool NotApplicable;
            public byte Precision;

            /// <summary>
            /// Every parameter has a default, so call sites name only the layout flags they need;
            /// Value is normally set later by WriteToStream.
            /// </summary>
            public StreamStruct(string value = "", string command = "", string header = "", bool readOnly = false, string customRow = "", bool newLine = false,
                bool exit = false, bool postBlank = false, bool notApplicable = false, byte precision = 0)
            {
                Header = header;
                Command = command;
                ReadOnly = readOnly;
                CustomRow = customRow;
                Value = value;
                NewLine = newLine;
                Exit = exit;
                PostBlank = postBlank;
                NotApplicable = notApplicable;
                Precision = precision;
            }

            /// <summary>
            /// Field-by-field copy; each queued read gets its own instance, because WriteToStream
            /// writes the reply into Value, and a shared instance would be overwritten by other
            /// replies.
            /// </summary>
            public StreamStruct(StreamStruct sCopy)
            {
                Header = sCopy.Header;
                Command = sCopy.Command;
                ReadOnly = sCopy.ReadOnly;
                CustomRow = sCopy.CustomRow;
                Value = sCopy.Value;
                NewLine = sCopy.NewLine;
                Exit = sCopy.Exit;
                PostBlank = sCopy.PostBlank;
                NotApplicable = sCopy.NotApplicable;
                Precision = sCopy.Precision;
            }

            /// <summary>
            /// Output order is header, custom row, command name, then the value, so a header always
            /// sits above the row it introduces.
            /// </summary>
            public void AddToStream()
            {
                if (Header.Length > 0)
                {
                    SettingsFile.AddHeader(Header);
                }

                if (CustomRow.Length > 0)
                {
                    SettingsFile.AddCustomRow(CustomRow);
                }

                if (Command.Length > 0)
                {
                    SettingsFile.AddCommand(Command, ReadOnly);
                }

                // The value is always added, even when empty, so the cell count per row stays the
                // same.
                SettingsFile.AddValue(Value, NewLine, Precision);

                // PostBlank has effect only on a cell that ends its row; on the other cells of a
                // multi-value row it is ignored.
                if (PostBlank & NewLine)
                {
                    SettingsFile.AddBlankLine();
                }
            }
        }

        #region "Internal Procedures"

        /// <summary>
        /// Builds the tab-indented column heading row, e.g. {"A","B"} gives three tabs then
        /// "\tA:\tB:"; with blCommands false the colons are left off, and an empty array yields
        /// only the three tabs.
        /// </summary>
        private string GetCustomArray(string[] stArr, bool blCommands = true)
        {
            var ret = "\t\t\t";
            for (int i = 0, loopTo = stArr.Length - 1; i <= loopTo; i++)
                ret += "\t" + stArr[i] + (blCommands ? ":" : "");
            return ret;
        }

        /// <summary> write data to settings stream
        /// </summary>
        private void WriteToStream(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            // Serialises reply handling, so cells are appended to SettingsFile one at a time and
            // in the order replies are processed.
            lock (StreamLock)
            {
                var CD = new CallDetails();
                string strVal = string.Empty;
                bool blRead = false;
                // A result of zero or more from CollectData counts as a successful read, and
                // strVal then holds the reply text.
                if (this.CollectData(ref strVal, CD) >= 0)
                    blRead = true;
                // Expects DataStructure to hold the StreamStruct copy attached to the CallDetails
                // when the read was queued in stage 3 of DownloadFrameStream_.
                var sStruct = (StreamStruct)CD.DataStructure;
                if (blRead)
                {
                    sStruct.Value = strVal;
                }
                else if (sStruct.NotApplicable)
                {
                    // A failed read of a setting marked NotApplicable shows "N/A" instead of an
                    // error text.
                    sStruct.Value = "N/A";
                }
                else
                {
                    // Any other failure still writes a cell, holding the error response, so the
                    // file layout stays aligned.
                    sStruct.Value = CD.ErrorResponse;
                }

                intSettingsCounter += 1;
                Prog.Update("", intPercent);

                sStruct.AddToStream();
                // Only the struct queued last carries Exit, so only its reply ends the call tree.
                if (sStruct.Exit)
                    ExitTree(CD);
            }
        }

        public void UploadSettingsStream(byte DestObj, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            // Wraps the caller's object, callback, count and confirm flag in the CallDetails that
            // is returned through CallbackApp when the upload ends.
            var CD = CallBacks(obj, outCall, intCount, ConfirmCommand);
            // The command count is kept in intNoOfSettings because UploadSettingsStream_ reads it
            // to know how many writes to queue and which one is last.
            intNoOfSettings = SettingsFile.Commands.ToList().Count;
            if (intNoOfSettings > 0)
            {
                Download = false;
                intSettingsCounter = 0;
                lstFailures = new List<string>();
                // Index 0 of lstFailures is the EECLR entry; each command added later gets its own
                // index, which its reply callback uses to append its result.
                lstFailures.Add("EECLR");
                {
                    var withBlock = Prog;
                    withBlock.Open(0, 100, Language.Translate("Uploading to sensor"));
                    // DestObj is passed as the count argument, so UploadSettingsStream_ gets the
                    // destination back as intCount.
                    WriteCmd(DestObj, null, "EECLR", UploadSettingsStream_, DestObj, CD);
                };
                return;
            }

            // With no commands to send, the caller is called back at once with error code 3 and no
            // progress window is opened.
            CD.ErrorCode = 3;
            CallbackApp(CD);
        }

        /// <summary> First command written for upload
        /// </summary>
        private void UploadSettingsStream_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            var CD = new CallDetails();
            string strVal = string.Empty;
            string Str = "EECLR Fail";
            // A failed EECLR adds a separate "EECLR Fail" entry; the upload of the other commands
            // goes ahead anyway.
            if (this.CollectData(ref strVal, CD) < 0)
                lstFailures.Add(Str);
            // The destination comes back through intCount, as passed by UploadSettingsStream.
            byte ID = (byte)intCount;
            var x = SettingsFile.Commands.ToList();
            for (int i = 0, loopTo = intNoOfSettings - 1; i <= loopTo; i++)
            {
                Str = x[i];
                if (Str.Length > 0)
                {
                    // The index the command text will take in lstFailures; it is passed with the
                    // write so the reply updates that same line, e.g. after "EECLR" the first
                    // command gets index 1.
                    int intCount1 = lstFailures.Count;
                    lstFailures.Add(Str);
                    // Only the write for the last command uses the Close callback, so the results
                    // are reported after its reply.
                    if (i == intNoOfSettings - 1)
                    {
                        WriteCmd(ID, null, Str, UploadSettingsStream_Close, intCount1, CD);
                    }
                    else
                    {
                        WriteCmd(ID, null, Str, UploadSettingsStream_Update, intCount1, CD);
                    }
                }
                else
                {
                    // An empty command queues no write; CallbackApp is called with this CD
                    // instead.
                    CallbackApp(CD);
                }
            }
        }

        /// <summary> Update progress bar and log command status
        /// </summary>
        private void UploadSettingsStream_Update(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            var CD = new CallDetails();
            string strVal = string.Empty;
            // A failed write adds to UploadErrorCount and appends " :: " plus the error text to
            // that command's line, e.g. "UNAME=x :: " followed by the error; a good write appends
            // " OK".
            if (this.CollectData(ref strVal, CD) < 0)
            {
                UploadErrorCount += 1;
                string strError = (CD.ErrorResponse == null) ? string.Empty : CD.ErrorResponse.ToString();
                lstFailures[intCount] += " :: " + strError;
            }
            else
            {
                lstFailures[intCount] += " OK";
            }

            intSettingsCounter += 1;
            Prog.Update("", intPercent);
        }

        /// <summary> Last command before close
        /// </summary>
        private void UploadSettingsStream_Close(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            // The progress window is closed first, because this reply is the last of the upload.
            Prog.Close();
            var CD = new CallDetails();
            string strVal = string.Empty;
            if (this.CollectData(ref strVal, CD) < 0)
            {
                UploadErrorCount += 1;
                string strError = (CD.ErrorResponse == null) ? string.Empty : CD.ErrorResponse.ToString();
                lstFailures[intCount] += " :: " + strError;
            }
            else
            {
                lstFailures[intCount] += " OK";
            }

            // The report is every lstFailures line joined by newlines: EECLR first, then each
            // command with its result.
            string strOut = string.Join(Environment.NewLine, lstFailures.ToArray());
            CD.Response = strOut;
            // The error code returned to the caller is the number of failed writes.
            CD.ErrorCode = UploadErrorCount;
            CallbackApp(CD);
        }

        public void DownloadFrameStream(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            var CD = CallBacks(obj, outCall, intCount, ConfirmCommand);
            // A new file stream is created before any read is queued, so every cell written by
            // WriteToStream goes into it.
            SettingsFile.CreateFileStream();
            SetFirmwareSpecifics();
            Download = true;
            MaxNoOfCals = 0;
            intNoOfSettings = 0;
            intSettingsCounter = 0;
            bytConstIndexes = new byte[4];
            Prog.Open(0, 100, Language.Translate("Downloading from Frame"));
            // Stage 1 reads the recipe count from unit 3; the maxVal of 1 matches the case 1
            // branch of DownloadFrameStream_.
            ReadInt(3, null, "CALCNT?", DownloadFrameStream_, maxVal: 1, CD);
        }

        private void DownloadFrameStream_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            var CD = new CallDetails();
            StreamStruct SStruct;
            int intVal = 0;
            string strVal = string.Empty;
            string strTemp;
            int i;
            // intCount selects the stage: 1 handles the recipe count, 2 handles each recipe's
            // point count, and 3 queues the reads of every setting.
            switch (intCount)
            {
                case 1:
                    {
                        // If the recipe count can't be read, the tree is ended at once and no
                        // settings are read.
                        if (this.CollectData(ref intVal, CD) >= 0)
                        {
                            MaxNoOfCals = intVal;
                            // Sized one larger than the count so recipe numbers 1 to MaxNoOfCals
                            // can be used as indexes, e.g. 3 recipes gives slots 0 to 3.
                            ScanPicture = new int[MaxNoOfCals + 1];

                            // only for frame
                            // or for sensor check version and whether pscdock or not
                            // post v4.02b all versions have feature as does new var sens
                            if (Frame.FrameType == UnitStructures.enFrameType.SFC || CommsCommonSettings.A_Minus_B(UnitDetails[3].Version, "4.02b") >= 0)
                            {
                                ReceivedRecs = 0;
                                // One MPCNT read is queued per recipe; each reply returns to stage
                                // 2.
                                for (i = 1; i <= MaxNoOfCals; i++)
                                    ReadInt(3, null, "MPCNT?" + i, DownloadFrameStream_, maxVal: 2, customObj: CD);
                                if (MaxNoOfCals == 0)
                                    DownloadFrameStream_(intCount: 3, Response: CD);
                            }
                            else
                            {
                                // Older unit firmware skips the point counts, so ScanPicture stays
                                // all zeros and no MPVAL reads are queued later.
                                object obj = CD;
                                DownloadFrameStream_(intCount: 3, Response: obj);
                            }
                        }
                        else
                        {
                            ExitTree(CD);
                        }

                        break;
                    }

                case 2:
                    {
                        if (this.CollectData(ref intVal, CD) >= 0)
                        {
                            // Replies are stored in arrival order, so the first reply fills slot
                            // 1, the second fills slot 2, and so on.
                            ScanPicture[++ReceivedRecs] = intVal;
                        }
                        else
                        {
                            // A failed read still advances the count, so stage 3 is still reached;
                            // that recipe's slot stays 0.
                            ReceivedRecs += 1;
                        }

                        // Only the reply that brings the count up to MaxNoOfCals starts stage 3.
                        // With a recipe count of 0 no reads are queued; stage 1 then starts
                        // stage 3 itself.
                        if (ReceivedRecs >= MaxNoOfCals)
                        {
                            object obj = CD;
                            DownloadFrameStream_(intCount: 3, Response: obj);
                        }

                        break;
                    }

                case 3:
                    {
                        // The CallDetails passed in from stage 1 or 2 is reused as the parent of
                        // every read queued below.
                        CD = (CallDetails)Response;

                        // rely on tree to obey order put in here
                        strTemp = "VER";
                        // Each read gets a fresh copy of its StreamStruct inside a new
                        // CallDetails, so every reply writes its own cell.
                        SStruct = new StreamStruct(header: "General", command: strTemp, readOnly: true, newLine: true);
                        ReadStr(3, null, strTemp + "?", WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                        strTemp = "UNAME";
                        SStruct = new StreamStruct(command: strTemp, newLine: true);
                        ReadStr(3, null, strTemp + "?", WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                        strTemp = "SER";
                        SStruct = new StreamStruct(command: strTemp, readOnly: true, newLine: true);
                        ReadStr(3, null, strTemp + "?", WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                        strTemp = "COMPILETIME";
                        SStruct = new StreamStruct(command: strTemp, readOnly: true, newLine: true);
                        ReadStr(3, null, strTemp + "?", WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));

                        strTemp = "INV";
                        SStruct = new StreamStruct(header: "Frame", command: strTemp, newLine: true);
                        ReadStr(3, null, strTemp + "?", WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));

                        strTemp = "ALIM";
                        SStruct = new StreamStruct(command: strTemp, newLine: true);
                        ReadStr(3, null, strTemp + "?", WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                        strTemp = "CELOV";
                        SStruct = new StreamStruct(command: strTemp, newLine: true);
                        ReadStr(3, null, strTemp + "?", WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                        strTemp = "AMLIM";
                        SStruct = new StreamStruct(command: strTemp, newLine: true);
                        ReadStr(3, null, strTemp + "?", WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                        strTemp = "AILIM";
                        SStruct = new StreamStruct(command: strTemp, newLine: true);
                        ReadStr(3, null, strTemp + "?", WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                        strTemp = "ELIM";
                        SStruct = new StreamStruct(command: strTemp, newLine: true);
                        ReadStr(3, null, strTemp + "?", WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                        strTemp = "MPEN";
                        SStruct = new StreamStruct(command: strTemp, newLine: true);
                        ReadStr(3, null, strTemp + "?", WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                        strTemp = "ARES";
                        SStruct = new StreamStruct(command: strTemp, newLine: true);
                        ReadStr(3, null, strTemp + "?", WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                        strTemp = "SMODE";
                        SStruct = new StreamStruct(command: strTemp, newLine: true);
                        ReadStr(3, null, strTemp + "?", WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));

                        strTemp = "ID";
                        SStruct = new StreamStruct(header: "Com", command: strTemp, newLine: true);
                        ReadStr(3, null, strTemp + "?", WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                        strTemp = "BAUD";
                        // One read per scanner com port, all on one row: only the first carries
                        // the command name and only the last ends the line, e.g. with 2 ports
                        // "BAUD?0" opens the row and "BAUD?1" closes it.
                        for (i = 0; i < MaxNoOfScannerComs; i++)
                        {
                            SStruct = new StreamStruct(command: i == 0 ? strTemp : "", newLine: i == MaxNoOfScannerComs - 1, readOnly: true);
                            ReadStr(3, null, strTemp + "?" + i, WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                        }

                        // SFC frames, and units at firmware 4.0 or later, also report ANDET, which
                        // goes under the Analogue header before the ANSPAN row.
                        if (Frame.FrameType == UnitStructures.enFrameType.SFC || CommsCommonSettings.A_Minus_B(UnitDetails[3].Version, "4.0") >= 0)
                        {
                            // analogue detected is single item
                            strTemp = "ANDET";
                            SStruct = new StreamStruct(header: "Analogue", command: strTemp, readOnly: true, newLine: true);
                            ReadStr(3, null, strTemp + "?", WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                            strTemp = "ANSPAN";
                            for (i = 0; i < MaxNoOfScannerAnalogs; i++)
                            {
                                SStruct = new StreamStruct(command: i == 0 ? strTemp : "", newLine: i == MaxNoOfScannerAnalogs - 1, readOnly: true);
                                ReadStr(3, null, strTemp + "?" + i, WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                            }
                        }
                        else
                        {
                            // need brackets
                            strTemp = "ANSPAN";
                            // Without ANDET, the first ANSPAN cell carries the Analogue header.
                            for (i = 0; i < MaxNoOfScannerAnalogs; i++)
                            {
                                SStruct = i == 0 ? new StreamStruct(header: "Analogue", command: strTemp, newLine: i == MaxNoOfSensorAnalogs - 1, readOnly: true) : new StreamStruct(command: "", newLine: i == MaxNoOfScannerAnalogs - 1, readOnly: true);
                                ReadStr(3, null, strTemp + "?" + i, WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                            }
                        }

                        strTemp = "ANZERO";
                        for (i = 0; i < MaxNoOfScannerAnalogs; i++)
                        {
                            // PostBlank is set on every cell, but AddToStream adds the blank line
                            // only after the last cell, which is the one that ends the row.
                            SStruct = new StreamStruct(command: i == 0 ? strTemp : "", newLine: i == MaxNoOfScannerAnalogs - 1, readOnly: true, postBlank: true);
                            ReadStr(3, null, strTemp + "?" + i, WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                        }

                        strTemp = "ANHI";
                        for (i = 0; i < MaxNoOfScannerAnalogs; i++)
                        {
                            // Unlike ANSPAN and ANZERO, the ANHI and ANLO rows are not marked
                            // read-only.
                            SStruct = new StreamStruct(command: i == 0 ? strTemp : "", newLine: i == MaxNoOfScannerAnalogs - 1);
                            ReadStr(3, null, strTemp + "?" + i, WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                        }

                        strTemp = "ANLO";
                        for (i = 0; i < MaxNoOfScannerAnalogs; i++)
                        {
                            SStruct = new StreamStruct(command: i == 0 ? strTemp : "", newLine: i == MaxNoOfScannerAnalogs - 1);
                            ReadStr(3, null, strTemp + "?" + i, WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                        }

                        strTemp = "CALCNT";
                        SStruct = new StreamStruct(header: "Recipe Settings", command: strTemp, readOnly: true, newLine: true);
                        ReadStr(3, null, strTemp + "?", WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));

                        // scanner - do last as depends on num recipies (and digitise - 12 bit)!!!!
                        strTemp = "DIG";
                        // With no recipes, DIG is the last read queued, so its reply ends the
                        // tree.
                        SStruct = new StreamStruct(command: strTemp, newLine: true, exit: MaxNoOfCals == 0);
                        ReadStr(3, null, strTemp + "?", WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                        // do not apply 0 offset on first cal
                        string strRecipeArray = GetCustomArray(strCustScannerArrayCals);
                        var bytResult = NeedsHexPrefix(string.Empty);
                        // The loop runs once per recipe, e.g. 3 recipes run ab from INDEX_OFFSET
                        // to INDEX_OFFSET + 2.
                        int intEnd = MaxNoOfCals + INDEX_OFFSET - 1;
                        for (int ab = INDEX_OFFSET; ab <= intEnd; ab++)
                        {
                            // cell Is revised so copy it
                            strTemp = "PROD";
                            // PROD does not end its line, so channel 0's column values follow it
                            // on the same row.
                            SStruct = new StreamStruct(command: strTemp, header: ab == INDEX_OFFSET ? "Recipe Settings" : "", customRow: ab == INDEX_OFFSET ? strRecipeArray : "");
                            ReadStr(3, null, bytResult.Item1 + strTemp + "?" + ab, WriteToStream, 0, new CallDetails(CD, new StreamStruct(SStruct)), bytResult.Item3);
                            int intLength = strCustScannerArrayCals.Length;
                            // One read per channel and column, e.g. 2 channels and 3 columns queue
                            // 6 reads in two rows; each row after the first starts with two tabs
                            // so its values line up under the heading row.
                            for (int j = 0, loopTo1 = MaxNoOfChannels - 1; j <= loopTo1; j++)
                            {
                                for (int k = 0, loopTo2 = intLength - 1; k <= loopTo2; k++)
                                {
                                    strTemp = strCustScannerArrayCals[k];
                                    SStruct = new StreamStruct(command: k == 0 & j > 0 ? "\t\t" : "", newLine: k == intLength - 1);
                                    ReadStr(3, null, strTemp + "?" + ab + " " + j, WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                                }
                            }

                            strTemp = "SPD";
                            SStruct = new StreamStruct(command: strTemp, newLine: true);
                            ReadStr(3, null, strTemp + "?" + ab, WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                            strTemp = "PPOS";
                            SStruct = new StreamStruct(command: strTemp, newLine: true);
                            ReadStr(3, null, strTemp + "?" + ab, WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                            strTemp = "MPOS";
                            SStruct = new StreamStruct(command: strTemp, newLine: true);
                            ReadStr(3, null, strTemp + "?" + ab, WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));

                            // use var digitised for sensor/scanner
                            if (Frame.FrameType == UnitStructures.enFrameType.SFC || CommsCommonSettings.A_Minus_B(UnitDetails[3].Version, "4.02b") >= 0)
                            {
                                // IPOS and CALINX are read for SFC frames and for units at
                                // firmware 4.02b or later, the same test that decided whether
                                // point counts were read.
                                strTemp = "IPOS";
                                SStruct = new StreamStruct(command: strTemp, newLine: true);
                                ReadStr(3, null, strTemp + "?" + ab, WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                                strTemp = "CALINX";
                                SStruct = new StreamStruct(command: strTemp, newLine: true);
                                ReadStr(3, null, strTemp + "?" + ab, WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                                strTemp = "MPVAL";
                                // One MPVAL read per point, on a single row headed NEWMP, e.g. 3
                                // points read "MPVAL?ab 0" to "MPVAL?ab 2"; a count of 0 queues no
                                // row.
                                for (int j = 0, loopTo3 = ScanPicture[ab] - 1; j <= loopTo3; j++)
                                {
                                    SStruct = new StreamStruct(command: j == 0 ? "NEWMP" : "", newLine: j == ScanPicture[ab] - 1);
                                    ReadStr(3, null, strTemp + "?" + ab + " " + j, WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                                }

                                strTemp = "MP";
                                // MP closes each recipe with a blank line; on the last recipe it
                                // also carries Exit, so its reply ends the tree.
                                SStruct = new StreamStruct(command: strTemp, newLine: true, exit: ab == intEnd, postBlank: true);
                                ReadStr(3, null, strTemp + "?" + ab, WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                            }
                            else
                            {
                                strTemp = "IPOS";
                                // For older units IPOS is the last setting of a recipe, so it
                                // takes over the Exit and blank-line flags.
                                SStruct = new StreamStruct(command: strTemp, newLine: true, exit: ab == intEnd, postBlank: true);
                                ReadStr(3, null, strTemp + "?" + ab, WriteToStream, maxVal: 0, customObj: new CallDetails(CD, new StreamStruct(SStruct)));
                            }
                        }

                        break;
                    }
            }
        }

        #endregion
    }
}
