namespace CustomIO
{
    /// <summary>
    /// Outcome of a CustIO operation. OK, IO_STATUS_OK and FILE_SAVED are one value: callers test
    /// a successful save under any of the three names.
    /// </summary>
    public enum CustIO_STATUS
    {
        OK = 0,
        IO_STATUS_OK = OK,
        FILE_SAVED = OK,
        ERROR,
        NO_OWNER,
        NO_PATH_NAME,
        NO_FILE_NAME,
        FILE_NOT_EXIST,
        FILE_WRITE_ERROR,
        BROWSER_ERROR
    }
}
