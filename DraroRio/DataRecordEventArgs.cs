/*
 * Event data carrying a byte direction and a log flag, both fixed at construction; omitted
 * arguments give direction 0 and no logging.
 */
using System;

namespace DraroRio {

    //------------------------------------------------------
    public class DataRecordEventArgs : EventArgs {
        //------------------------------------------------------
        // Constructor
        public DataRecordEventArgs(byte Direction = 0, bool Logdata = false) {
            // The parameters share the property names, so "this." is needed to target the
            // properties.
            this.Direction = Direction;
            this.Logdata = Logdata;
        }	// end constructor

        //------------------------------------------------------
        // Propeties
        public byte Direction { get; private set; }
        public bool Logdata { get; private set; }

    }	// end class


}	// end namespace
