/*
 * Constants for the licensing code: permission levels, index positions and an evaluation marker. A
 * role's level and index differ; engineer is level 4 but index 0.
 */
namespace garroLio
{
    public static class LicenseDefs
    {
        public const byte PERM_COMMIS = 5;
        public const byte PERM_ENG = 4;
        public const byte PERM_DIAG = 3;
        public const byte PERM_USER = 1;
        public const byte INDEX_ENG = 0;
        public const byte INDEX_USER = 1;
        public const byte INDEX_DIAG = 2;
        public const byte INDEX_COMMIS = 3;
        public const string EVALUATION = "EVALUATEPROD";
    }
}
