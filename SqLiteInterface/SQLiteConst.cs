/*
 * Defines sort directions and a millisecond-precision, 24-hour date-time format string.
 */
namespace SqLiteInterface
{
    public enum ColumnDir
    {
        Asc,
        Desc
    }

    public static class SQLiteConst
    {
        public const string DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss.fff";
    }

}
