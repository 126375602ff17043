namespace weldaRix.RequestListHandling
{
    /// <summary>
    /// What every queued command carries: who asked, the object addressed, the handler that gets
    /// the reply (with its count), the caller's call details and the form of the reply.
    /// </summary>
    public class CommandArgs
    {
        public CommandArgs(int CallingID, byte DestinationObject, RecProcess InnerHand, int InnerCount, CallDetails CD, ReturnType RetType)
        {
            this.CallingID = CallingID;
            this.DestinationObject = DestinationObject;
            this.InnerHand = InnerHand;
            this.InnerCount = InnerCount;
            this.CD = CD;
            this.RetType = RetType;
        }

        public int CallingID { get; private set; }
        public byte DestinationObject { get; private set; }
        public RecProcess InnerHand { get; private set; }
        public int InnerCount { get; private set; }
        public CallDetails CD { get; private set; }
        public ReturnType RetType { get; private set; }
    }
}
