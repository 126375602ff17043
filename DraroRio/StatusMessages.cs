namespace DraroRio
{
    /// <summary>
    /// A status line message and its level (0 information, MsgLevel.Error, 7 port server status);
    /// a message that starts with '~' is a notice, not a failure.
    /// </summary>
    public delegate void UpdateStatusMsgDel(string msg, byte level);

    public static class MsgLevel
    {
        public const byte Error = 1;
    }
}
