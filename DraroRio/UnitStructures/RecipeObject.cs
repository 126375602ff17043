/*
 * Holds one recipe's settings: a name, a calibration index, the MandPvalues list and MPmode flag,
 * motor and idler limits, scan speed, and four channels numbered 0 to 3. The constructor sets
 * defaults and subscribes to each channel's ZonesChangedEvent. ChannelZonesChanged passes these on
 * through FireZonesChangedEvent, which raises ZonesChangedEvent with this recipe's number added to
 * the channel number and zone count.
 */
namespace DraroRio.UnitStructures
{
    public class RecipeObject
    {
        public int RecipeNo { get; private set; }

        public event RecipeChannelZonesChangedEventDel ZonesChangedEvent;
        private void FireZonesChangedEvent(ChannelZonesChangedEventArgs e)
        {
            // The delegate is copied to a local before the null check, so an unsubscribe between
            // the check and the call cannot lead to invoking null.
            RecipeChannelZonesChangedEventDel Handler = ZonesChangedEvent;
            if (Handler != null)
            {
                Handler(this, new RecipeChannelZonesChangedEventArgs() { RecipeNo = RecipeNo, ChannelNo = e.ChannelNo, NoOfZones = e.NoOfZones });
            }
        }

        public MandPList MandPvalues;
        /// <summary>
        /// The array has a fixed size of four, and the constructor fills every slot, so indices 0
        /// to 3 are non-null after construction.
        /// </summary>
        public ChannelClass[] Channel = new ChannelClass[4];
        public string Name;
        public int CalInx;
        public bool MPmode;
        public float MPDelay;
        public float MotorLimit;
        public float IdlerLimit;
        public float ScanSpeedSetting;


        public RecipeObject(int RecipeNo)
        {
            this.RecipeNo = RecipeNo;
            // For example, recipe 5 starts with the name NEW RECIPE(5).
            Name = "NEW RECIPE(" + RecipeNo + ")";
            CalInx = 1;
            Channel[0] = new ChannelClass(0);
            // Every channel is subscribed, so zone changes on any channel raise
            // ZonesChangedEvent.
            Channel[0].ZonesChangedEvent += new ChannelClass.ChannelZonesChangedEventDel(ChannelZonesChanged);

            Channel[1] = new ChannelClass(1);
            Channel[1].ZonesChangedEvent += new ChannelClass.ChannelZonesChangedEventDel(ChannelZonesChanged);
            Channel[2] = new ChannelClass(2);
            Channel[2].ZonesChangedEvent += new ChannelClass.ChannelZonesChangedEventDel(ChannelZonesChanged);
            Channel[3] = new ChannelClass(3);
            Channel[3].ZonesChangedEvent += new ChannelClass.ChannelZonesChangedEventDel(ChannelZonesChanged);
            MandPvalues = new MandPList();
            MPmode = false;
            MotorLimit = 400.0f;
            IdlerLimit = 800.0f;
            ScanSpeedSetting = 2.5f;
        }

        private void ChannelZonesChanged(object sender, ChannelZonesChangedEventArgs e)
        {
            FireZonesChangedEvent(e);
        }
    }
}
