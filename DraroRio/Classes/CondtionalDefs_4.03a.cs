/*
 * Supplies one concrete numbering for the scan states, with each property returning a fixed byte.
 */
namespace DraroRio.Classes
{
    public class DEFS_Scan_403a : CondtionalDefs
    {
        public override byte SCAN_STATE_CONFIG { get { return 0; } }
        public override byte SCAN_STATE_LIMITS { get { return 1; } }
        public override byte SCAN_STATE_IDLE { get { return 2; } }
        public override byte SCAN_STATE_FIXED { get { return 3; } }
        public override byte SCAN_STATE_AUTO { get { return 4; } }
        public override byte SCAN_STATE_MANUAL { get { return 5; } }
        public override byte SCAN_STATE_PAUSE { get { return 6; } }
        /// <summary>
        /// The codes run 0 to 6 and then skip to 8 and 9, so no state here maps to 7.
        /// </summary>
        public override byte SCAN_STATE_HOME { get { return 8; } }
        public override byte SCAN_STATE_MANDP { get { return 9; } }
    }
}
