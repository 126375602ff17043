/*
 * Carries one log entry as event data: a timestamp, message text, an enLogEventStatus value and an
 * optional prefix, all set by the constructor and each readable and writable through a matching
 * property.
 */
using System;

namespace weldaRix.Delegates {

    public class LogEventArgs : EventArgs {

        private DateTime _LogDateTime;
        private string _Message;
        private enLogEventStatus _Status;
        private string _Prefix;
        
        /// <summary>
        /// Prefix falls back to an empty string when omitted; no argument is checked, so a null
        /// message or prefix is stored as given.
        /// </summary>
        public LogEventArgs(DateTime LogDateTime, string Message, enLogEventStatus Status, string Prefix="")
        {
            _LogDateTime = LogDateTime;
            _Message = Message;
            _Status = Status;
            _Prefix = Prefix;
        }

        public string Prefix {
            get { return _Prefix; }
            set { _Prefix = value; }
        }

        public DateTime LogDateTime {
            get { return _LogDateTime; }
            set { _LogDateTime = value; }
        }

        public string Message {
            get { return _Message; }
            set { _Message = value; }
        }

        public enLogEventStatus Status {
            get { return _Status; }
            set { _Status = value; }
        }
    }

}
