/*
 * Turns .NET values into SQL literal text for statements built by string concatenation, and reads
 * date text back. Strings get single quotes with any inner quotes doubled. Dates are written and
 * parsed with the shared sqlDateFormat so both directions agree. DBNull becomes Null, and floating
 * values get a fixed number of decimals.
 */
using System;
using System.Globalization;
using System.Data.SQLite;

namespace SqLiteInterface
{
    public static class SqLiteFunc
	{
        private static readonly object DateLock = new object();

        public static string sqlDate(DateTime dtSource)
        {
            return "'" + dtSource.ToString(sqlDateFormat) + "'";
        }

        public static DateTime sqlDate(string strSource)
        {
            DateTime dt;

            lock (DateLock)
            {
                // If the text does not match the format, TryParseExact leaves DateTime.MinValue,
                // and that value is returned.
                DateTime.TryParseExact(strSource, sqlDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.NoCurrentDateDefault, out dt);
                return dt;
            }
        }

        public static string sqlQuotes(string strSource)
        {
            // it's becomes 'it''s'.
            return "'" + strSource.Replace("'", "''") + "'";
        }


        public static string sqlDateFormat = "yyyy-MM-dd HH:mm:ss.fff";


        public static string FormatValue(object objValue,byte Precision = 1)
        {

            // The type name picks the branch, so a null objValue throws here; pass DBNull.Value to
            // get Null.
            string strType = objValue.GetType().Name;
            DateTime dt;

            switch (strType)
            {
                case "String":
                    return SqLiteFunc.sqlQuotes(objValue.ToString());
                case "DateTime":
                    // The value is taken as is, so the milliseconds are kept.
                    dt = (DateTime)objValue;
                    return SqLiteFunc.sqlDate(dt);
                case "DBNull":
                    return "Null";
                case "Single":
                case "Double":
                    double dblValue = Convert.ToDouble(objValue);
                    // Invariant culture is used, so the decimal separator in the SQL text is always
                    // a period. With Precision 2, 3.14159 gives 3.14.
                    return dblValue.ToString("F" + Precision.ToString(), CultureInfo.InvariantCulture);
                default:
                    return objValue.ToString();
            }
        }

    }
}
