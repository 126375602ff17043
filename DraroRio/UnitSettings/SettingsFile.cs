/*
 * Reads a tab-separated settings file, as plain text or as one encoded binary string, and turns
 * its rows into firmware command strings; it also builds such a file in memory for saving. Load
 * shows the dialog and stores the firmware version, OpenFile picks text or binary reading, and
 * both pass rows to ParseFileContents. Parsing runs on shared static state: the latest heading
 * sets SectionType, which chooses one of four row builders, and a VER row must pass the version
 * check before any row becomes a command. Saving starts with CreateFileStream, after which
 * AddHeader, AddCommand and AddValue append rows to SaveFileStream in the layout the parser reads
 * back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using garroLio;
using SettingsHandler;

namespace DraroRio.UnitSettings
{
    public static class SettingsFile
    {     
        /// <summary>
        /// A heading is recognised by IsHeading only when it is the sole field on a row.
        /// </summary>
        public struct HeadingType
        {
            public const string Version = "VER";
            public const string General = "General";
            public const string Motor = "Motor";
            public const string TEC = "TEC";
            public const string Temperature = "Temperature";
            public const string Constituents = "Constituents";
            public const string GainCtrl = "Gain Ctrl";
            public const string PSU = "PSU";
            public const string Calibrations = "Calibrations";
            public const string Constituent0 = "Constituent0";
            public const string Constituent1 = "Constituent1";
            public const string Constituent2 = "Constituent2";
            public const string Subs = "Subs";
            public const string Com = "Com";
            public const string Analogue = "Analogue";
            public const string Filters = "Filters";
            public const string CalSettings = "Cal Settings";
            public const string RecipeSettings = "Recipe Settings";
            public const string MpPoints = "MP Points";
            public const string Frame = "Frame";

            /// <summary>
            /// Maps constituent numbers 0 to 2 to their heading names, in the same order IsHeading
            /// uses to set ConstituentIndex.
            /// </summary>
            public static string[] Constituent { get { return arr; } }
            private static readonly string[] arr = new string[]
            {
                Constituent0,
                Constituent1,
                Constituent2
            };
        }

        /// <summary>
        /// Chooses the row builder: NON_INDEXED_TYPE uses BuildSimpleCommand, COMPLEX_TYPE1
        /// BuildComplexType1, COMPLEX_TYPE2 BuildComplexType2 and COMPLEX_TYPE3 BuildComplexType3.
        /// </summary>
        private enum ParseType
        {
            NOT_SET = 0,
            NON_INDEXED_TYPE = 1,
            COMPLEX_TYPE1 = 2,
            COMPLEX_TYPE2 = 3,
            COMPLEX_TYPE3 = 4
        }

        /// <summary>
        /// Named values for the blReadOnly parameter of AddCommand and the blNewLine parameter of
        /// AddValue.
        /// </summary>
        public const bool READ_ONLY = true;
        /// <summary>
        /// Set by each AddCommand call and read by the AddValue calls after it, so the Read Only
        /// marker follows the most recent command written.
        /// </summary>
        private static bool ReadOnly = false;
        public const bool NEW_LINE = true;
        /// <summary>
        /// Null until CreateFileStream runs; before that, each Add method hits its catch and
        /// returns false.
        /// </summary>
        public static StringBuilder SaveFileStream;
        /// <summary>
        /// Replaced with a new list at the start of each parse and exposed through Commands.
        /// </summary>
        private static List<string> CommandList;
        /// <summary>
        /// Version the VER row is checked against; Load sets it only when given a non-empty
        /// version, so otherwise the earlier value stays.
        /// </summary>
        private static string strFirmVers;
        private static string NewLineChar = Environment.NewLine;
        private static string TabChar = "\t";
        /// <summary>
        /// Parse state shared by ParseFileContents, IsHeading and the builders; SectionType is the
        /// builder chosen by the latest recognised heading.
        /// </summary>
        private static ParseType SectionType = ParseType.NOT_SET;
        /// <summary>
        /// Cleared at the start of each parse, so each file must pass the version check with its
        /// own VER row.
        /// </summary>
        private static bool CorrectVersion = false;
        /// <summary>
        /// True once a known data heading is seen; a VER heading sets it back to false, so data
        /// rows are dropped until the next data heading.
        /// </summary>
        private static bool HeadingSet = false;
        private static string VersionFound = string.Empty;
        /// <summary>
        /// ConstituentIndex is set by the Constituent0 to 2 headings and counted up inside Cal
        /// Settings blocks; CalIndex numbers calibrations from 1 and keeps its value across parses
        /// until a Cal Settings command-name row resets it.
        /// </summary>
        private static int ConstituentIndex = 0;
        private static int CalIndex = 1;
        /// <summary>
        /// Set only for a file version newer than the firmware or a cancelled dialog; other
        /// failures return false without changing it.
        /// </summary>
        public static string Errors { get; private set; }
        
        private static bool OpenFile(string strFullPath)
        {
            try
            {
                // Any path containing .txt anywhere, in any case, is read as text and every other
                // path as binary. Exceptions from opening the file, such as a missing path, are
                // turned into false here.
                if (strFullPath.Contains(".txt", StringComparison.OrdinalIgnoreCase))
                    return (OpenTextFile(strFullPath));
                    else return (OpenBinaryFile(strFullPath));
            }
            catch(Exception) { return false; }
        }

        private static bool OpenTextFile(string strPath)
        {
            List<string> FileContents = null;
            using (StreamReader sr = new StreamReader(strPath))
            {

                try
                {                   
                    FileContents = new List<string>();
                    string str;
                    while ((str = sr.ReadLine()) != null)
                    {
                        FileContents.Add(str.Trim());
                    }

                    // An empty file returns false without parsing, so CommandList keeps the
                    // commands of the previous parse.
                    if (FileContents.Count > 0)
                        return (ParseFileContents(ref FileContents));
                        else return false;
                }
                catch (Exception) { return false; }
            }
        }

        private static bool OpenBinaryFile(string strPath)
        {
            using (BinaryReader br = new BinaryReader(File.Open(strPath, FileMode.Open, FileAccess.Read)))
            {
                try
                {
                    // The whole file is read as one length-prefixed string and passed through
                    // clsEncrypt.ShiftWordL with 3 before it is split into lines.
                    string str = clsEncrypt.ShiftWordL(br.ReadString(), 3);
                    if (str.Length > 0)
                    {
                        // Both line endings are accepted; rows are trimmed later in
                        // ParseFileContents.
                        string[] strSplit = str.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                        if (strSplit.Length > 0)
                        {
                            List<string> FileContents = new List<string>(strSplit);
                            return (ParseFileContents(ref FileContents));
                        }
                        else return false;                      
                    }
                    else return false;                    
                }
                catch (Exception) { return false; }
            }
        }

        /// <summary>
        /// Substring test with a chosen comparison; OpenFile uses OrdinalIgnoreCase, so "Unit.TXT"
        /// matches ".txt".
        /// </summary>
        public static bool Contains(this string source, string toCheck, StringComparison comp)
        {
            return source.IndexOf(toCheck, comp) >= 0;
        }

        private static bool ParseFileContents(ref List<string> Contents)
        {
            try
            {
                // Reset for each parse so that a previous file's heading cannot let this file's
                // rows through before its own headings are read.
                HeadingSet = false;
                CorrectVersion = false;
                VersionFound = string.Empty;
                SectionType = ParseType.NOT_SET;

                CommandList = new List<string>();
                foreach (string str in Contents)
                {
                    string strTrimRow = str.Trim();
                    // Lines starting with // are comments, including every line GetSettingsHeader
                    // writes.
                    if (!strTrimRow.StartsWith("//"))
                    {
                        //Command JA or NEM2 settings filem are not appended by the custom header and so do not contain a delimiter so will be parsed on delimiter
                        if (strTrimRow.Contains(";"))
                        {

                            // A row containing a semicolon is a read-only row as written by
                            // AddCommand and is skipped, unless it starts with VER; the VER row
                            // goes to the version check and is then split like any other row.
                            if (!strTrimRow.StartsWith("VER"))
                                continue;

                            // The file passes only when A_Minus_B of the VER row and strFirmVers
                            // is zero or less; a positive result sets Errors and returns false,
                            // leaving any commands already built in CommandList.
                            if (weldaRix.CommsCommonSettings.A_Minus_B(strTrimRow, strFirmVers) <= 0)
                                CorrectVersion = true;
                            else
                            {
                                Errors = "File version is new than current firmware version!" + Environment.NewLine +
                                "Firmware must be upgraded before these settings can be imported!";
                                return false;
                            }
                        }

                        // Consecutive tabs, such as the alignment tabs AddCommand and AddValue
                        // write, produce empty fields that are removed next.
                        string[] strRow = strTrimRow.Split('\t');

                        RemoveZeroLengthMembers(ref strRow);
                        if (!IsHeading(strRow))
                        {                            
                            // Data rows count only after a known heading and a passed version
                            // check; rows before either are dropped.
                            if (HeadingSet && CorrectVersion)
                            {
                                switch (SectionType)
                                {
                                    case ParseType.NON_INDEXED_TYPE:
                                        BuildSimpleCommand(strRow);
                                        break;
                                    case ParseType.COMPLEX_TYPE1:
                                        BuildComplexType1(strRow);
                                        break;
                                    case ParseType.COMPLEX_TYPE2:
                                        BuildComplexType2(strRow);
                                        break;
                                    case ParseType.COMPLEX_TYPE3:
                                        BuildComplexType3(strRow);
                                        break;
                                    default:
                                        CommandList.Add(strRow[0]);
                                        break;
                                }
                            }
                        }
                    }
                }
                // True means the contents were read without an exception, not that any command was
                // built.
                return true;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Cancelling the dialog sets Errors to the translated abort message and returns false.
        /// </summary>
        public static bool Load(string strFilter = "", string prmVersion = "")
        {
            using (OpenFileDialog OpenFileDlg = new OpenFileDialog())
            {
                if (strFilter.Length > 0)
                    OpenFileDlg.Filter = strFilter;

                if (prmVersion.Length > 0)
                    strFirmVers = prmVersion;

                if (OpenFileDlg.ShowDialog() == DialogResult.OK)
                    return (OpenFile(OpenFileDlg.FileName));
                else
                {
                    Errors = Language.Translate("Operation aborted.");
                    return false;
                }
            }
        }

        /// <summary>
        /// Walks from the end so a removal never shifts an element not yet checked; ["A:", "", "5"]
        /// becomes ["A:", "5"].
        /// </summary>
        private static void RemoveZeroLengthMembers(ref string[] strArr)
        {
            for (int i = strArr.Length - 1; i >= 0; i--)
            {
                if (strArr[i].Length == 0)
                    strArr = RemoveIndex(strArr, i);
            }
        }

        private static string[] RemoveIndex(string[] IndicesArray, int RemoveAt)
        {
            //This function removes an item in the received array of strings.
            //It copies all other elements to a new array
            //skipping the index parameter to be removed
            string[] newIndicesArray = new string[IndicesArray.Length - 1];
            int i = 0;
            int j = 0;

            while (i < IndicesArray.Length)
            {
                if (i != RemoveAt)
                {
                    newIndicesArray[j] = IndicesArray[i];
                    j++;
                }
                i++;
            }
            return newIndicesArray;
        }

        /// <summary>
        /// A row is a heading only if it has exactly one field matching a HeadingType name. A VER
        /// heading clears HeadingSet and returns false; an unknown single field returns false with
        /// the current section unchanged, so that row goes to the section's builder.
        /// </summary>
        private static bool IsHeading(string[] strArr)
        {
            if (strArr.Length == 1)
            {
                VersionFound = string.Empty;
                switch (strArr[0])
                {
                    case HeadingType.Version:
                        HeadingSet = false;
                        VersionFound = strArr[0];
                        break;
                    case HeadingType.General:
                    case HeadingType.Motor:
                    case HeadingType.TEC:
                    case HeadingType.Temperature:
                    case HeadingType.Constituents:
                    case HeadingType.GainCtrl:
                    case HeadingType.PSU:
                    case HeadingType.Calibrations:
                    case HeadingType.Frame:                    
                        HeadingSet = true;
                        SectionType = ParseType.NON_INDEXED_TYPE;
                        break;
                    case HeadingType.Constituent0:
                        ConstituentIndex = 0;
                        HeadingSet = true;
                        SectionType = ParseType.COMPLEX_TYPE1;
                        break;
                    case HeadingType.Constituent1:
                        ConstituentIndex = 1;
                        HeadingSet = true;
                        SectionType = ParseType.COMPLEX_TYPE1;
                        break;
                    case HeadingType.Constituent2:
                        ConstituentIndex = 2;
                        HeadingSet = true;
                        SectionType = ParseType.COMPLEX_TYPE1;
                        break;
                    case HeadingType.Subs:
                    case HeadingType.Com:
                    case HeadingType.Analogue:
                    case HeadingType.Filters:
                        HeadingSet = true;
                        SectionType = ParseType.COMPLEX_TYPE2;
                        break;
                    case HeadingType.CalSettings:
                    case HeadingType.RecipeSettings:                        
                        HeadingSet = true;
                        SectionType = ParseType.COMPLEX_TYPE3;
                        break;
                    default:
                        return false;
                }
                return HeadingSet;
            }
            else return false;
        }

        /// <summary>
        /// Builds a command only from a two-field row whose name has a colon and whose value passes
        /// ValidValue, so ["SPEED:", "120"] gives "SPEED=120"; every other row is ignored.
        /// </summary>
        private static void BuildSimpleCommand(string[] strArr)
        {
            string strCmd = string.Empty;

            if (strArr.Length == 2)
            {
                if (strArr[0].Contains(":") && ValidValue(strArr[1]))
                    CommandList.Add(strArr[0].Replace(":", "=") + strArr[1]);
            }            
        }

        /// <summary>
        /// Values that start with ?, equal N/A or are empty are rejected, so placeholders never
        /// become commands.
        /// </summary>
        private static bool ValidValue(string strVal)
        {
            return (strVal.StartsWith("?") || strVal.Equals("N/A") || strVal.Length==0) ? false : true;
        }

        /// <summary>
        /// A two-field row puts the constituent number after the equals sign: with ConstituentIndex
        /// 1, ["GAIN:", "5"] gives "GAIN=1 5". Longer rows put the column number in place of the
        /// colon, so ["OFF:", "3", "4"] gives "OFF0=1 3" and "OFF1=1 4"; a rejected value still
        /// uses up its column number.
        /// </summary>
        private static void BuildComplexType1(string[] strArr)
        {
            string strCmd = string.Empty;
            int ArrLen = strArr.Length;
            if (ArrLen == 2)
            {
                if (strArr[0].Contains(":") && ValidValue(strArr[1]))                
                    CommandList.Add(strArr[0].Replace(":", "=") + ConstituentIndex.ToString() + " " + strArr[1]);
            }
            else if (ArrLen > 2)
            {
                string strText = string.Empty;

                for (int i = 1; i < ArrLen; i++)
                {
                    if (ValidValue(strArr[i]))
                        CommandList.Add(strArr[0].Replace(":", (i - 1).ToString()) + "=" + ConstituentIndex.ToString() + " " + strArr[i]);
                }                 
            }
        }

        /// <summary>
        /// Same as BuildComplexType1 without the constituent: ["CH:", "a", "b"] gives "CH=0 a" and
        /// "CH=1 b", and ["CH:", "a"] gives "CH=a".
        /// </summary>
        private static void BuildComplexType2(string[] strArr)
        {
            int ArrLen = strArr.Length;
            if (ArrLen == 2)
            {               
                if (strArr[0].Contains(":") && ValidValue(strArr[1]))
                    CommandList.Add(strArr[0].Replace(":", "=") + strArr[1]);                
            }
            else if (ArrLen > 2)
            {              
                for (int i = 1; i < ArrLen; i++)
                {
                    if (ValidValue(strArr[i]))
                        CommandList.Add(strArr[0].Replace(":", "=") + (i - 1).ToString() + " " + strArr[i]);
                }                
            }
        }

        /// <summary>
        /// Kept between BuildComplexType3 calls: CmdArray holds the last command-name row, ValArray
        /// the values of the current row to pair with it.
        /// </summary>
        private static string[] ValArray;
        private static string[] CmdArray;
        /// <summary>
        /// Reads calibration blocks. A row whose second field has a colon is a command-name row: it
        /// is stored in CmdArray and numbering restarts at calibration 1, constituent 0. A PROD row
        /// starts a calibration and its fields from the third on are values; a row with no colon in
        /// its first field and no PROD or NEW is all values.
        /// </summary>
        private static void BuildComplexType3(string[] strArr)
        {
            int ArrLen = strArr.Length;
            ValArray = new string[0];
            if (ArrLen == 2)
            {
                if (strArr[0].Contains(":") && ValidValue(strArr[1]))
                    CommandList.Add(strArr[0].Replace(":", "=") + CalIndex.ToString() + " " + strArr[1]);
            }
            else if (ArrLen > 2)
            {
                if(strArr[1].Contains(":"))
                {
                    CmdArray = new string[strArr.Length];
                    Array.Copy(strArr, CmdArray, strArr.Length);
                    ConstituentIndex = 0;
                    CalIndex = 1;
                    ValArray = null;
                    return;
                }              
                else if (strArr[0].StartsWith("PROD"))
                {
                    // NEWCAL separates calibrations, so it is added only once CalIndex shows an
                    // earlier calibration was closed.
                    if (CalIndex > 1)
                        CommandList.Add("NEWCAL");
                    if (ValidValue(strArr[1]))
                        CommandList.Add(strArr[0].Replace(":", "=") + CalIndex.ToString() + " " + strArr[1]);
                    ValArray = new string[strArr.Length - 2];                    
                    Array.Copy(strArr, 2, ValArray, 0, ValArray.Length);
                }
                else if(strArr[0].Contains("NEW"))
                {
                    // NEW rows carry the calibration number but no column, so with CalIndex 1,
                    // ["NEWX:", "v"] gives "NEWX=1 v".
                    for (int i = 1; i < ArrLen; i++)
                    {
                        if (ValidValue(strArr[i]))                                                    
                            CommandList.Add(strArr[0].Replace(":", "=") + CalIndex + " " + strArr[i]);                        
                    }
                }
                else if (strArr[0].Contains(":"))
                {
                    // Any other colon row is numbered by calibration and column: with CalIndex 1,
                    // ["K:", "a", "b"] gives "K=1 0 a" and "K=1 1 b".
                    for (int i = 1; i < ArrLen; i++)
                    {
                        if (ValidValue(strArr[i]))
                            CommandList.Add(strArr[0].Replace(":", "=") + CalIndex + " " + (i - 1).ToString() + " " + strArr[i]);
                    }
                }
                else
                {
                    ValArray = new string[strArr.Length];
                    Array.Copy(strArr, ValArray, strArr.Length);
                }

                // Values pair with names only when the counts match: CmdArray ["A:", "B:"] and
                // values ["1", "2"] at calibration 1, constituent 0 give "A=1 0 1" and "B=1 0 2",
                // and the next row uses constituent 1.
                if (ValArray.Length > 0 && ValArray.Length == CmdArray.Length)
                {
                    for (int i = 0; i < CmdArray.Length; i++)
                    {
                        if (ValidValue(ValArray[i]))
                            CommandList.Add(CmdArray[i].Replace(":", "=") + CalIndex.ToString() + " " + ConstituentIndex.ToString() + " " + ValArray[i]);
                    }
                    ConstituentIndex += 1;
                }             
            }
            else
            {
                // A row with fewer than two fields, including a blank line, which arrives as an
                // empty array, closes a calibration: the next is numbered one higher and
                // constituents restart at 0.
                CalIndex++;
                ConstituentIndex = 0;
            }            
        }

        /// <summary>
        /// Written at the top of each saved file; each line starts with // so the parser skips it.
        /// </summary>
        public static string GetSettingsHeader()
        {
            string strText = "//Comments can be added to a settings file as long as the line is preceded by two forward slashes " + Environment.NewLine +
                "// " + Environment.NewLine +
                "//Comments may not be appended to a settings line " + Environment.NewLine +
                "// " + Environment.NewLine +
                "//Headings " + Environment.NewLine +
                "//The headings determine how the subsequent text will be parsed and must be on a row of its own " + Environment.NewLine +
                "//No tabs must exist on this row. " + Environment.NewLine +
                "//The headings must not be changed for this reason. " + Environment.NewLine +
                "//Only remove a heading if all the values below are also to be removed. " + Environment.NewLine +
                "//NOTE: The General heading and the VER; value must never be removed as the version is used to determine the validity of the file. " + Environment.NewLine + 
                "// " + Environment.NewLine +
                "//Values " + Environment.NewLine +
                "//The values are Tab delimited. This is to allow spaces in text without having to use quotes " + Environment.NewLine +
                "//and to allow the text to be the most readable. " + Environment.NewLine +
                "//If values are to be changed manually, please ensure that they are separated by tabs and not spaces. " + Environment.NewLine +
                "//A command is denoted by a : (colon) suffix " + Environment.NewLine +
                "//A read only comand is denoted by a ; (semi-colon) This will be ignored on input. ";

            return strText;
        }

        public static bool CreateFileStream()
        {
            try
            {
                // Replaces any earlier buffer with a timestamp comment line and the header; the
                // other Add methods need this to have run first.
                DateTime MyDateTime = DateTime.Now;
                SaveFileStream = new StringBuilder();
                SaveFileStream.AppendLine("//" + MyDateTime.ToString("d MMMM yyyy HH:mm:ss"));
                SaveFileStream.AppendLine("//");
                SaveFileStream.AppendLine(GetSettingsHeader());
                return true;
            }
            catch (Exception) { return false; }
        }

        public static bool AddHeader(string strHeader)
        {
            try
            {
                // The heading goes on its own line after a blank one; on load it is recognised
                // only if it matches a HeadingType name.
                SaveFileStream.AppendLine();
                SaveFileStream.AppendLine(strHeader);
                return true;
            }
            catch (Exception) { return false; }
        }

        public static bool AddCommand(string strCommand, bool blReadOnly = false)
        {
            try
            {
                ReadOnly = blReadOnly;
                string strIsReadOnly = string.Empty;
                // A command already holding a double tab gets no suffix; otherwise ; marks it
                // read-only, which makes the parser skip the row on load, and : marks a command
                // that is loaded.
                if (!strCommand.Contains("\t\t"))               
                    strIsReadOnly = (ReadOnly) ? ";" : ":";
                // Short names get a tab so that values line up: "GAIN" plus ":" is 5 characters,
                // under 8, giving "GAIN:" and a tab; the empty field this makes next to AddValue's
                // tab is removed on load.
                if (strCommand.Length + strIsReadOnly.Length < 8)
                    strIsReadOnly += TabChar;
                SaveFileStream.Append(strCommand + strIsReadOnly);
                return true;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Each value is written after a tab; with blNewLine the row is ended, and if the last
        /// AddCommand was read-only a Read Only field goes before the line break.
        /// </summary>
        public static bool AddValue(string strValue, bool blNewLine = false, byte precision = 0)
        {
            try
            {
                string strText = string.Empty;
                if (precision > 0)
                {
                    strValue = GetValue(strValue, precision);
                }
                if (blNewLine)
                {
                    if (ReadOnly)
                        strText = "\tRead Only";
                    strText += NewLineChar;                    
                }
                SaveFileStream.Append(TabChar + strValue + strText);
                return true;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Formats a number with prec decimals in the invariant culture, so "3.14159" at 2 gives
        /// "3.14"; text that does not parse is returned unchanged.
        /// </summary>
        private static string GetValue(string strVal, byte prec)
        {
            string formatSpec = "F" + prec;
            string strDisplay = strVal;
            float fltValue;
            if (float.TryParse(strVal, NumberStyles.Number, CultureInfo.InvariantCulture, out fltValue))
            {
                strDisplay = fltValue.ToString(formatSpec, CultureInfo.InvariantCulture);              
            }
            return strDisplay;
        }

        public static bool AddCustomRow(string strRow)
        {
            try
            {                
                SaveFileStream.AppendLine(strRow);                
                return true;
            }
            catch (Exception) { return false; }
        }

        public static bool AddBlankLine()
        {
            try
            {
                SaveFileStream.AppendLine();
                return true;
            }
            catch (Exception) { return false; }
        }

        public static string SavePath()
        {
            return (GeneralSettings.LogPath(string.Empty, false, "", ""));
        }

        /// <summary>
        /// ToList returns the list itself, not a copy, and a later parse puts a new list in its
        /// place instead of changing the old one; ToString gives an empty string when the list is
        /// empty.
        /// </summary>
        public static class Commands
        {
            public static string ToString()
            {
                if (CommandList.Count > 0)
                    return string.Join(Environment.NewLine, CommandList.ToArray());
                else return string.Empty;
            }

            public static List<string> ToList()
            {
                return CommandList;
            }
        }
    }   
}
