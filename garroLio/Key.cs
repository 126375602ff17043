/*
 * Holds one licence key's details as plain get/set properties over private fields. A new instance
 * starts as an evaluation key with placeholder dates, no product and no days left, and only the
 * suite name comes from the caller.
 */
namespace garroLio {
    public class Key {
        public string Suite {
            get { return _Suite; }
            set { _Suite = value; }
        }

        public int ProductNo {
            get { return _ProductNo; }
            set { _ProductNo = value; }
        }

        public string ExpiryDateString {
            get { return _ExpiryDateString; }
            set { _ExpiryDateString = value; }
        }

        public string KeyCode {
            get { return _KeyCode; }
            set { _KeyCode = value; }
        }

        public string DateLastUsedString {
            get { return _DateLastUsedString; }
            set { _DateLastUsedString = value; }
        }

        public int DaysLeft {
            get { return _DaysLeft; }
            set { _DaysLeft = value; }
        }

        public string UNQID {
            get { return _UNQID; }
            set { _UNQID = value; }
        }

        private string _Suite;
        private int _ProductNo;
        private string _ExpiryDateString;
        private string _KeyCode;
        private string _DateLastUsedString;
        private int _DaysLeft;
        private string _UNQID;

        /// <summary>
        /// The defaults are KeyCode "EVAL", ProductNo -1 and UNQID "EVALUATEPROD". Both dates are
        /// stored as text, not DateTime, and both start at the same fixed past date.
        /// </summary>
        public Key(string prmSuite = "") {
            ExpiryDateString = "01/01/2000";
            KeyCode = "EVAL";                  // Default is Evaluation
            ProductNo = -1;
            DateLastUsedString = "01/01/2000";
            DaysLeft = 0;
            UNQID = "EVALUATEPROD";
            Suite = prmSuite;
        }
    }
}
