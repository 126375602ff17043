namespace CustomIO
{
    /// <summary>
    /// What EXPORT found at the target path before writing.
    /// </summary>
    public enum CustPathStatus
    {
        FileExists,
        PathExists,
        PathCreated,
        PathCreateError
    }
}
