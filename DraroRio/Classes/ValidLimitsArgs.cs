namespace DraroRio.Classes
{
    /// <summary>
    /// Result of checking an entered value against its limits (AppCommon.ValidateLimits).
    /// </summary>
    public class ValidLimitsArgs
    {
        public ValidLimitsArgs(bool Valid, float Value)
        {
            this.Valid = Valid;
            this.Value = Value;
        }

        public bool Valid { get; private set; }
        public float Value { get; private set; }
    }
}
