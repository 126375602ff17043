/*
 * Builds a mailto: link that requests a licence key and passes it to Process.Start, which opens a
 * prefilled message in the system's mail handler. Both overloads write the message parts to public
 * static fields that later calls overwrite. They return true once the link is started and false if
 * anything throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace garroLio
{
    /// <summary>
    ///  This class will open a default mail box and send
    /// </summary>
    public static class MailTo
    {
        public const string PRODUCT = "Product";
        public const string COMPANY = "Company";
        public const string REQUEST_CODE = "Request Code";
        /// <summary>
        /// URL-encoded carriage return and line feed, used to break lines in the body of the mailto
        /// link.
        /// </summary>
        private static string NewLine = "%0d%0A";

        public static string Product;
        public static string Email;
        public static string Subject;
        public static string Body;
        public static string Key;


        public static bool Send(string email, string key, string company, string product = "")
        {
            try
            {
                Product = product;
                Email = email;
                Subject = "Licence request from " + company;
                Key = key;
                Body = "Please can you send a me a licence key for " + Product + NewLine + "The request code is below" + NewLine + key;
                // Subject and body are inserted as given; only the line breaks above are
                // percent-encoded.
                string mailtoLink = "mailto:" + Email + "?subject=" + Subject + "&body=" + Body;

                Process.Start(mailtoLink);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        

        }
        /// <summary>
        /// The dictionary must contain the PRODUCT, COMPANY and REQUEST_CODE keys; a missing key
        /// throws KeyNotFoundException, which the catch turns into a false result.
        /// </summary>
        public static bool Send(string email, Dictionary<string, string> emailInfo)
        {
            try
            {
                Product = emailInfo[PRODUCT];
                Email = email;
                Subject = "Licence request from " + emailInfo[COMPANY];
                Key = emailInfo[REQUEST_CODE];
                Body = "Please can you send a me a licence key for " + Product + NewLine + "The request code is below" + NewLine + Key;
                string mailtoLink = "mailto:" + Email + "?subject=" + Subject + "&body=" + Body;

                Process.Start(mailtoLink);

                return true;
            }
            catch (Exception)
            {
                return false;
            }


        }
    }
}
