/*
 * Event data carrying one 16-bit status value, fixed when constructed and read back through
 * Status.
 */
using System;

namespace DraroRio.SensorCode.SensorModes
{
    public class  StatusChangedArgs : EventArgs
    {
        #region "events"
        public StatusChangedArgs(UInt16 Status)
        {
            _Value = Status;
        }

        private UInt16 _Value;

        public UInt16 Status
        {
            get
            {
                return _Value;
            }
        }
        #endregion
    }
}
