/*
 * Holds one channel's alarm, alert and range limits, its target and its zone layout. These start
 * from fixed defaults: alarm 2–8, alert 4–6, range 0–10, target 5, 20 zones, and a width of 25.4
 * passed through the display distance conversion. Changing Zones tells subscribers the channel
 * number and the new count. The constructor writes the backing field, so creation fires no event.
 */
using System;

namespace DraroRio.UnitStructures
{
    //Different event argument holds the recipe number
    public class RecipeChannelZonesChangedEventArgs : ChannelZonesChangedEventArgs
    {
        /// <summary>
        /// Carries a recipe number alongside the inherited zone data. ChannelClass itself raises
        /// only the base argument type.
        /// </summary>
        public int RecipeNo;
    }



    public class ChannelClass
    {
        
        public delegate void ChannelZonesChangedEventDel(object sender, ChannelZonesChangedEventArgs e);
        public event ChannelZonesChangedEventDel ZonesChangedEvent;

        public int ChannelNo { get; private set; }
        public ClassDef.HiLo Alarm;
        public ClassDef.HiLo Alert;
        public ClassDef.HiLo Range;
        public float Target;

        private byte _Zones;
        public byte Zones
        {
            get { return _Zones; }
            set {
                // Zero is raised to 1. Setting the current count again, for example 20, fires
                // nothing.
                if (value < 1) value = 1;
                if (value != _Zones)
                { 
                    _Zones = value;
                    //tell the object who cares
                    FireChannelZonesChangedEvent();
                }
            }
        }

        private float _ZoneWidth = 25f;
        public float ZoneWidth
        {
            get { return _ZoneWidth; }
            set 
            {
                // Negative widths fall back to 25, but zero is kept.
                if (value < 0f) value = 25f;
                _ZoneWidth = value; 
            }
        }

        public ChannelClass(int ChannelNo)
        {
            this.ChannelNo = ChannelNo;
            Alarm.Hi = 8.0f;
            Alarm.Lo = 2.0f;
            Alert.Hi = 6.0f;
            Alert.Lo = 4.0f;
            Range.Hi = 10.0f;
            Range.Lo = 0.0f;
            Target = 5.0f;
            _Zones = 20;
            _ZoneWidth = ImperialMetric.Distance.Display_mm(25.4f);
        }

        private void FireChannelZonesChangedEvent()
        {
            // Copying the delegate first means a subscriber removed between the null check and the
            // call cannot cause a null reference.
            ChannelZonesChangedEventDel handler = ZonesChangedEvent;

                //Event will be null if there are no subscribers 
                if (handler != null)
                {
                    handler(this, new ChannelZonesChangedEventArgs
                    {
                        NoOfZones = _Zones,
                        ChannelNo = this.ChannelNo
                    });
                }

        }
        
        
        
        
    }
}
