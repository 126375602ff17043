/*
 * Event data pairing a channel number with a zone count.
 */
using System;

namespace DraroRio.UnitStructures
{
    public class ChannelZonesChangedEventArgs : EventArgs
    {
        public int NoOfZones { get; set; }
        public int ChannelNo { get; set; }
    }
}
