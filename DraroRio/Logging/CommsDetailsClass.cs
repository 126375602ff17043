namespace DraroRio.Logging
{
    /// <summary>
    /// Details of a comms log (frmCommsReport keeps a list of them; nothing fills it yet).
    /// </summary>
    public class CommsDetailsClass
    {
    }
}
