/*
 * Holds a system date, evaluation and licence expiry dates, and a full-licence flag.
 */
using System;

namespace garroLio {
    public class TestDates {
        public DateTime dtTestSystemDate;
        public DateTime dtTestEvalExpireDate;
        public DateTime dtTestLicenceExpireDate;
        public bool FullyLicenced = false;
    }
}
