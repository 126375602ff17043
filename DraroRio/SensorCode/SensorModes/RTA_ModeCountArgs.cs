/*
 * Event arguments that carry one integer count, which is fixed by the constructor because the
 * setter is private.
 */
using System;

namespace DraroRio.SensorCode.SensorModes
{
    public class RTA_ModeCountArgs : EventArgs
    {
        public RTA_ModeCountArgs(int Count)
        {
            this.Count = Count;
        }
        public Int32 Count { get; private set; }
    }
}  // end namespace
