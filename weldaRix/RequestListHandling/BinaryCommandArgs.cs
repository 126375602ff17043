/*
 * Carries one outgoing command request, with the caller's routing details passed to the
 * CommandArgs base. One constructor describes the command as separate byte fields plus two
 * optional arguments. The other carries a ready-made byte buffer, with the destination object
 * fixed at 0 and a byte length. Fields the chosen constructor does not set keep their default
 * values.
 */
namespace weldaRix.RequestListHandling
{
    public class BinaryCommandArgs : CommandArgs
    {
        public BinaryCommandArgs(byte ID, byte Obj, byte Attr, byte Cmd, int Cnt, int CallingID, byte DestinationObject, RecProcess InnerHand, int InnerCount, CallDetails CD, ReturnType RetType, string AsciiDisplayCmd, object Arg1 = null, object Arg2 = null) : 
            base(CallingID, DestinationObject, InnerHand, InnerCount, CD, RetType)
        {
            this.ID = ID;
            this.Obj = Obj;
            this.Attr = Attr;
            this.Cmd = Cmd;
            this.Cnt = Cnt;
            this.AsciiDisplayCmd = AsciiDisplayCmd;
            this.Arg1 = Arg1;
            this.Arg2 = Arg2;
        }

        public BinaryCommandArgs(byte[] SendBytes, int CallingID, RecProcess InnerHand, int InnerCount, CallDetails CD, ReturnType RetType, string AsciiDisplayCmd, int LengthBytes = 0) :
            base(CallingID, 0, InnerHand, InnerCount, CD, RetType)
        {
            this.SendBytes = SendBytes;
            this.AsciiDisplayCmd = AsciiDisplayCmd;
            this.LengthBytes = LengthBytes;
            // A LengthBytes of 0 means the whole buffer is used: a 12-byte buffer given with no
            // length yields 12, while a null buffer leaves it at 0.
            if (LengthBytes == 0)
            {
                if (SendBytes != null)
                {
                    this.LengthBytes = SendBytes.Length;
                }
            }
        }

        public byte ID { get; private set; }
        public byte Obj { get; private set; }
        public byte Attr { get; private set; }
        public byte Cmd { get; private set; }
        public int Cnt { get; private set; }
        public string AsciiDisplayCmd { get; private set; }
        public byte[] SendBytes { get; private set; }
        public object Arg1 { get; private set; }
        public object Arg2 { get; private set; }
        public int LengthBytes { get; private set; }
    }
}
