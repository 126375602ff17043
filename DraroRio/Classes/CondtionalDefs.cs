/*
 * Declares the scan state codes as abstract byte properties, so each subclass supplies its own
 * numbering and callers read the codes through an instance rather than fixed constants.
 */
namespace DraroRio.Classes
{
    public abstract class CondtionalDefs
    {
        public abstract byte SCAN_STATE_CONFIG { get; }
        public abstract byte SCAN_STATE_LIMITS { get; }
        public abstract byte SCAN_STATE_IDLE { get; }
        public abstract byte SCAN_STATE_FIXED { get; }
        public abstract byte SCAN_STATE_AUTO { get; }
        public abstract byte SCAN_STATE_MANUAL { get; }
        public abstract byte SCAN_STATE_PAUSE { get; }
        public abstract byte SCAN_STATE_HOME { get; }
        public abstract byte SCAN_STATE_MANDP { get; }
    }
}
