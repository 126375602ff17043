using System.Collections.Generic;

namespace DraroRio.Diagnostics
{
    /// <summary>
    /// This class is intended to house just a bunch of static strings that represent the various items that can be displayed
    /// in the diagnostics data display.  I've made them strings to allow for future flexibility of the display, however.
    /// Note that this class only implements static members, so this class is not intended to be instantiated - the do NOT have
    /// to, and should not, implement a constructor, either.
    /// </summary>
    public static class DiagnosticColumn
    {
        // Items related to the VALRIVIA database, these are not editable by the user, so these items will always 
        //  be included if the table records one or more of them
        public const string Date = "Date";
        /// <summary>
        /// Every constant here is also a dictionary key, so two constants with the same text would
        /// throw when the class is first used.
        /// </summary>
        public const string Time = "Time";
        public const string Moisture = "Moisture";
        public const string Constituent1 = "Constituent 1";
        public const string Constituent2 = "Constituent 2";
        public const string Temperature = "Temperature";
        public const string Status = "Status";

        // Items related to the Diagnostic database, however, the user CAN choose to include any/all of these
        public const string F1_Int = "F1 Int";
        public const string F1_Ext = "F1 Ext";
        public const string F2_Int = "F2 Int";
        public const string F2_Ext = "F2 Ext";
        public const string F3_Int = "F3 Int";
        public const string F3_Ext = "F3 Ext";
        public const string F4_Int = "F4 Int";
        public const string F4_Ext = "F4 Ext";
        public const string F5_Int = "F5 Int";
        public const string F5_Ext = "F5 Ext";
        public const string F6_Int = "F6 Int";
        public const string F6_Ext = "F6 Ext";
        public const string IntTemp = "Int Temp";
        public const string CoolerTemp = "Cooler Temp";
        public const string CoolerDrive = "Cooler Drive";
        public const string Gain = "Gain";
        public const string RPM = "RPM";
        /// <summary>
        /// The voltage columns use their labels ("+15V", "-15V", "+5V") as keys, so these strings
        /// must match exactly when passed to Set.
        /// </summary>
        public const string VP = "+15V";
        public const string VN = "-15V";
        public const string VCC = "+5V";

        /// <summary>
        /// This easy-to-use dictionary will be the master list of all strings that call represent a data item.  This is the 
        /// array that should be checked against when using just about any of the functions and subroutines inthis class
        /// </summary>
        private static Dictionary<string, string> Columns = new Dictionary<string, string>() 
            { { Date, "0"}, {Time, "0"}, {Moisture, "0"}, {Constituent1, "0"}, {Constituent2, "0"},
                { Temperature, "0"}, {Status, "0"}, {F1_Int, "0"}, {F1_Ext, "0"}, {F2_Int, "0"}, 
                { F2_Ext, "0"}, { F3_Int, "0"}, {F3_Ext, "0"}, { F4_Int, "0"}, {F4_Ext, "0"}, 
                { F5_Int, "0"}, {F5_Ext, "0"}, { F6_Int, "0"}, {F6_Ext, "0"}, { IntTemp, "0"},
                { CoolerTemp, "0"}, {CoolerDrive, "0"}, {Gain, "0"}, { RPM, "0"}, { VP, "0"},
                { VN, "0"}, { VCC, "0"} };

        /// <summary>
        /// This little gadget goes through the Dictionary of columns and just returns an array of all of its current keys
        /// </summary>
        public static string[] Names
        {
            get
            {
                // Names and ToStringArray both copy out of the same dictionary, so index i of one
                // pairs with index i of the other only while no key is added or removed between
                // the two calls.
                string[] names = new string[Columns.Count];
                // Each call builds a new array, so callers may change the returned names without
                // touching the shared list.
                Columns.Keys.CopyTo(names, 0);
                return names;
            }
        }

        /// <summary>
        /// This handy little function avoids the need to return a whole Dictionary object just to access one item in it.  Use this
        /// to set the value of one of the keys that is a part of this class.
        /// </summary>
        /// <param name="strKey">A string representing the column - use one of the static strings native to this class</param>
        /// <param name="strValue">A string that will be the value associated with it that's to be saved.</param>
        public static void Set(string strKey, string strValue)
        {
            // The indexer adds a new entry when strKey is not one of the column constants, so a
            // mistyped key grows the list instead of failing; that extra column then shows up in
            // Names and ToStringArray. A null key throws ArgumentNullException.
            Columns[strKey] = strValue;
        }

        /// <summary>
        /// This function just returns all of the values associated with the current columns in an array.  This is useful in instances
        /// where you know what the columns are, and simply want to know what has been set to them.
        /// </summary>
        public static string[] ToStringArray()
        {
            // The array is sized from Count at the moment of the call, so it always holds one
            // value per column present then; a column never Set still reports "0".
            string[] values = new string[Columns.Count];
            Columns.Values.CopyTo(values, 0);
            return values;
        }
    }
}
