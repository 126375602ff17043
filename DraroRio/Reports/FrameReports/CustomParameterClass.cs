namespace DraroRio.Reports.FrameReports
{
    /// <summary>
    /// Kind of a custom report parameter: "[cd]" lines of the parameter file are column data
    /// (stored as ParamType 1 in tblCustomReport), "[fl]" lines are flags.
    /// </summary>
    public enum enParameterTypes
    {
        ColumnData = 1,
        Flag
    }

    /// <summary>
    /// Outcome of reading the custom report parameter file (CustomRawClass.Open).
    /// </summary>
    public enum enFileResult
    {
        OK,
        NOT_EXIST,
        FILE_EMPTY,
        FILE_FORMAT_ERROR,
        EXCEPTION
    }

    /// <summary>
    /// One parameter read from the custom report parameter file.
    /// </summary>
    public class CustomParameterClass
    {
        public CustomParameterClass(enParameterTypes Type, string Name, object Value)
        {
            this.Type = Type;
            this.Name = Name;
            this.Value = Value;
        }

        public enParameterTypes Type { get; private set; }
        public string Name { get; private set; }
        public object Value { get; private set; }
    }
}
