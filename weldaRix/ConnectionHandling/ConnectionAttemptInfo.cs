namespace weldaRix.ConnectionHandling
{
    /// <summary>
    /// Outcome of a connect or send on a connection.
    /// </summary>
    public class ConnectionAttemptInfo
    {
        public bool Success;
        public string Description;
        public string Message;
        public CommDEF.ConnectionErrors ErrorCode;

        public ConnectionAttemptInfo(bool success, string description, string message, CommDEF.ConnectionErrors errorCode = CommDEF.ConnectionErrors.None)
        {
            Success = success;
            Description = description;
            Message = message;
            ErrorCode = errorCode;
        }
    }
}
