/*
 * Collects licence-check results in two shared static stores. The first is a Field/Value DataTable
 * that ReportAdd fills and Report returns. The second is a dictionary of error codes whose keys
 * are single bits: ErrCode ORs them into one mask, and ErrorReport joins their messages. Both
 * stores are created on first use. ClearTable resets only the table; none of these methods empties
 * the history.
 */
using System;
using System.Collections.Generic;

namespace garroLio
{
    public static class ErrorCodes
    {
        /// <summary>
        /// Stays null until the first AddErrorHistory call; while it is null, ErrCode returns 0 and
        /// ErrorReport returns an empty string.
        /// </summary>
        private static Dictionary<int, string> _ErrorHistory;
        private static System.Data.DataTable _ReportTable;

        /// <summary>
        /// Clears by building a new empty table rather than deleting rows, so a table already
        /// returned by Report keeps its old rows.
        /// </summary>
        public static void ClearTable()
        {
            CreateTable();
        }

        public static void ReportAdd(string strField, string strValue)
        {
            // Creates the table on first use so callers need not call ClearTable before adding
            // rows.
            if (_ReportTable == null)
            {
                CreateTable();
            }
            System.Data.DataRow dr = _ReportTable.NewRow();

            dr["Field"] = strField;
            dr["Value"] = strValue;

            _ReportTable.Rows.Add(dr);
        }

        /// <summary>
        /// Returns the live table, not a copy, or null if neither ClearTable nor ReportAdd has run
        /// yet.
        /// </summary>
        public static System.Data.DataTable Report()
        {
            return _ReportTable;
        }

        private static void CreateTable()
        {
            _ReportTable = new System.Data.DataTable();

            _ReportTable.Columns.Add("Field", typeof(string));
            _ReportTable.Columns.Add("Value", typeof(string));
        }

        public static void AddErrorHistory(KeyValuePair<int, string> code)
        {
            if (_ErrorHistory == null)
            {
                _ErrorHistory = new Dictionary<int, string>();
            }

            // A code already recorded keeps its first message; reporting it again changes nothing
            // and does not throw.
            if (!_ErrorHistory.ContainsKey(code.Key))
            {
                _ErrorHistory[code.Key] = code.Value;
            }
        }
        /// <summary>
        /// Combine all of the error codes to return the current code
        /// </summary>
        public static int ErrCode()
        {
            int result = 0;
            if (_ErrorHistory != null)
            {
                // Example: after LICENSE_FILE_NOT_FOUND (8) and BAD_MACHINE_ID (32) are added, the
                // result is 8 | 32 = 40, and each set bit names one code because every code below
                // is a distinct power of two.
                foreach (int key in _ErrorHistory.Keys)
                {
                    result |= key;
                }
            }
            return result;
        }

        /// <summary>
        /// Get a list of the error codes sent
        /// seperated by NewLine
        /// </summary>
        public static string ErrorReport()
        {
            string result = string.Empty;
            if (_ErrorHistory != null)
            {
                // Every message, including the last, is followed by a newline, in the dictionary's
                // enumeration order.
                foreach (string msg in _ErrorHistory.Values)
                {
                    result += msg + Environment.NewLine;
                }
            }
            return result;
        }

        #region Error Codes

        /// <summary>
        /// Keys run through the powers of two from 1 to 32768, so any combination ORed by ErrCode
        /// fits in the low 16 bits of the int.
        /// </summary>
        public static KeyValuePair<int, string> CORRUPT_REG = new KeyValuePair<int, string>(1, "Corrupt Reg");
        public static KeyValuePair<int, string> TAMPER_SYSTEM_DATE = new KeyValuePair<int, string>(2, "Tamper Reg");
        public static KeyValuePair<int, string> DAYS_LEFT_DISCREPENCY = new KeyValuePair<int, string>(4, "Days Left Discrepency");
        public static KeyValuePair<int, string> LICENSE_FILE_NOT_FOUND = new KeyValuePair<int, string>(8, "License file not found");
        public static KeyValuePair<int, string> CORRUPT_LICENSE_FILE = new KeyValuePair<int, string>(16, "Corrupt license file");
        public static KeyValuePair<int, string> BAD_MACHINE_ID = new KeyValuePair<int, string>(32, "Bad machine ID");
        public static KeyValuePair<int, string> CORRUPT_REG_DATE = new KeyValuePair<int, string>(64, "Corrupt Reg Date");
        public static KeyValuePair<int, string> DAYS_LEFT_EXPIRED = new KeyValuePair<int, string>(128, "Days left expired");
        public static KeyValuePair<int, string> INCORRECT_PC = new KeyValuePair<int, string>(256, "Incorrect PC");
        public static KeyValuePair<int, string> INCORRECT_SUITE = new KeyValuePair<int, string>(512, "Incorrect suite");
        public static KeyValuePair<int, string> NO_REG_DATE = new KeyValuePair<int, string>(1024, "No reg date");
        public static KeyValuePair<int, string> REG_DATE_TAMPER = new KeyValuePair<int, string>(2048, "Reg date tamper");
        public static KeyValuePair<int, string> FAILED_TO_REMOVE_CORRUPT_LICENSE_FILE = new KeyValuePair<int, string>(4096, "Failed to remove corrupt license file");
        public static KeyValuePair<int, string> REMOVED_CORRUPT_LICENSE_FILE = new KeyValuePair<int, string>(8192, "Removed corrupt license file");
        public static KeyValuePair<int, string> RECOVERED_CORRUPT_LICENSE_FILE = new KeyValuePair<int, string>(16384, "Recovered corrupt license file");
        public static KeyValuePair<int, string> FAILED_TO_RECOVER_CORRUPT_LICENSE_FILE = new KeyValuePair<int, string>(32768, "Failed to recover corrupt license file");
        #endregion
    }
}
