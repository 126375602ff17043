namespace CustomIO
{
    /// <summary>
    /// What EXPORT does with a file that already exists: OverWrite and SilentOverWrite replace its
    /// rows, Prompt asks whether to append, Append and Unused add the rows to it.
    /// </summary>
    public enum FileWiteOption
    {
        Append,
        OverWrite,
        SilentOverWrite,
        Prompt,
        Unused
    }
}
