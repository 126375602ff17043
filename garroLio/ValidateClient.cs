using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using garroLio.EncryptionTypes;
using Microsoft.Win32;
using Language = DraroRio.Language;

namespace garroLio
{
    /// <summary>
    /// The licence and the users of this machine. The constructor checks the licence file
    /// (Suite + ".lic" in the vendor's folder under LicenceDirect.SpecialFolder()); a machine with
    /// no file starts an evaluation of EVAL_DAYS days (Key's defaults). Every failure is added to
    /// ErrorCodes; Valid is false when there was one, and ErrorCodes.ErrorReport() names them.
    /// The file holds each field on its own line through clsEncrypt. Beside it the registry keeps a
    /// record of the date last used (CurrentUser, SOFTWARE\ the file's folder name \ Suite, value
    /// REG_DATE), so a machine with the record but no file starts no new evaluation.
    /// </summary>
    public class ValidateClient
    {
        public const int EVAL_DAYS = 30;
        private const int ID_VERSION = 10;
        private const byte XOR_KEY = 0xA5;
        private const string DATE_FORMAT = "dd/MM/yyyy";
        private const string VENDOR_FOLDER = "Sample Vendor";
        private const int KEY_LINES = 7;
        private const string REG_DATE = "RegDate";

        private string strLicenceFile;
        private string strRegKey;
        private int intErrCode = 0;

        public LicenseDetails License;
        /// <summary>
        /// Nobody until a password is accepted (PasswordPriv 0).
        /// </summary>
        public UserDetails SelectedUser = new UserDetails();
        public TestDates Dates = new TestDates();
        public string MachineID = string.Empty;
        /// <summary>
        /// Index chosen in frmProdChange, -1 until one is.
        /// </summary>
        public int ProdChange = -1;

        public bool Valid { get { return intErrCode == 0; } }
        public int ErrCode { get { return intErrCode; } }

        /// <param name="prmDirectory">Folder of the licence file; empty for the vendor's folder. The
        /// record's key is named after it.</param>
        /// <param name="prmSystemDate">Date the licence is checked on; null for today.</param>
        public ValidateClient(string prmSuite, string prmDirectory = "", DateTime? prmSystemDate = null)
        {
            if (prmDirectory.Length == 0) prmDirectory = Path.Combine(LicenceDirect.SpecialFolder(), VENDOR_FOLDER);
            strLicenceFile = Path.Combine(prmDirectory, prmSuite + ".lic");
            strRegKey = @"SOFTWARE\" + Path.GetFileName(prmDirectory) + @"\" + prmSuite;
            Dates.dtTestSystemDate = (prmSystemDate ?? DateTime.Today).Date;
            License = new LicenseDetails(prmSuite);

            try
            {
                MachineID = EncryptionFactory.InitialiseEncryptionType(ID_VERSION).Encrypt(HardwareInfo());
            }
            catch (Exception)
            {
                AddError(ErrorCodes.BAD_MACHINE_ID);
            }

            string strRegDate = ReadRegDate();
            if (!File.Exists(strLicenceFile))
            {
                if (strRegDate != null)
                {
                    // The file was removed: no new evaluation.
                    AddError(ErrorCodes.LICENSE_FILE_NOT_FOUND);
                }
                else
                {
                    // A new machine: the evaluation starts today.
                    License.Key.ExpiryDateString = DateString(Dates.dtTestSystemDate.AddDays(EVAL_DAYS));
                    License.Key.DateLastUsedString = DateString(Dates.dtTestSystemDate);
                    License.Key.DaysLeft = EVAL_DAYS;
                }
            }
            else if (!ReadLicence())
            {
                AddError(ErrorCodes.CORRUPT_LICENSE_FILE);
            }
            else if (strRegDate == null)
            {
                AddError(ErrorCodes.NO_REG_DATE);
            }
            else if (Valid)
            {
                TestRegDate(strRegDate);
            }

            if (Valid) TestKey(prmSuite);
            if (Valid)
            {
                License.Key.DaysLeft = (ParseDate(License.Key.ExpiryDateString) - Dates.dtTestSystemDate).Days;
                License.Key.DateLastUsedString = DateString(Dates.dtTestSystemDate);
                if (!SaveLicence()) AddError(ErrorCodes.LICENSE_FILE_NOT_FOUND);
            }
            Dates.FullyLicenced = Valid && License.Key.UNQID != LicenseDefs.EVALUATION;
            Report();
        }

        /// <summary>
        /// Selects the user whose password this is.
        /// </summary>
        public bool ValidatePassword(string strPassword)
        {
            foreach (UserDetails user in License.Users)
            {
                if (user.Password == strPassword)
                {
                    SelectedUser = user;
                    return true;
                }
            }
            return false;
        }

        public bool UserPasswordMatch(string strPassword)
        {
            return SelectedUser.Password == strPassword;
        }

        /// <summary>
        /// Gives the selected user the new password and saves it, when both entries match.
        /// </summary>
        public bool SavePasswords(string strNew, string strConfirm, bool prmShowMessage)
        {
            if (strNew != strConfirm)
            {
                if (prmShowMessage) MessageBox.Show(Language.Translate("The new passwords do not match!"));
                return false;
            }
            if (Array.IndexOf(License.Users, SelectedUser) < 0) return false;
            SelectedUser.Password = strNew;
            return SaveLicence();
        }

        private void TestKey(string strSuite)
        {
            Key key = License.Key;
            DateTime dtExpiry, dtLastUsed;
            try
            {
                dtExpiry = ParseDate(key.ExpiryDateString);
                dtLastUsed = ParseDate(key.DateLastUsedString);
            }
            catch (Exception)
            {
                AddError(ErrorCodes.CORRUPT_LICENSE_FILE);
                return;
            }
            bool blEval = key.UNQID == LicenseDefs.EVALUATION;
            if (blEval) Dates.dtTestEvalExpireDate = dtExpiry; else Dates.dtTestLicenceExpireDate = dtExpiry;

            if (key.Suite != strSuite) AddError(ErrorCodes.INCORRECT_SUITE);
            // The clock set back before the last use.
            if (Dates.dtTestSystemDate < dtLastUsed) AddError(ErrorCodes.TAMPER_SYSTEM_DATE);
            if (key.DaysLeft != (dtExpiry - dtLastUsed).Days || (blEval && key.DaysLeft > EVAL_DAYS)) AddError(ErrorCodes.DAYS_LEFT_DISCREPENCY);
            if (Dates.dtTestSystemDate > dtExpiry) AddError(ErrorCodes.DAYS_LEFT_EXPIRED);
            if (!blEval)
            {
                if (key.UNQID != MachineID) AddError(ErrorCodes.INCORRECT_PC);
                else if (!VendorKey.Check(key)) AddError(ErrorCodes.CORRUPT_LICENSE_FILE);
            }
        }

        /// <summary>
        /// The record's date must be the file's date last used.
        /// </summary>
        private void TestRegDate(string strRegDate)
        {
            try
            {
                strRegDate = DateString(ParseDate(clsEncrypt.DecryptString(strRegDate, XOR_KEY)));
            }
            catch (Exception)
            {
                AddError(ErrorCodes.CORRUPT_REG_DATE);
                return;
            }
            if (strRegDate != License.Key.DateLastUsedString) AddError(ErrorCodes.REG_DATE_TAMPER);
        }

        /// <summary>
        /// The record's date as kept (encrypted); null when there is no record, empty when it
        /// cannot be read.
        /// </summary>
        private string ReadRegDate()
        {
            try
            {
                using (RegistryKey reg = Registry.CurrentUser.OpenSubKey(strRegKey))
                {
                    object value = reg == null ? null : reg.GetValue(REG_DATE);
                    return value == null ? null : value.ToString();
                }
            }
            catch (Exception)
            {
                AddError(ErrorCodes.CORRUPT_REG);
                return string.Empty;
            }
        }

        private void AddError(KeyValuePair<int, string> code)
        {
            intErrCode |= code.Key;
            ErrorCodes.AddErrorHistory(code);
        }

        /// <summary>
        /// The licence report (ErrorCodes.Report()).
        /// </summary>
        private void Report()
        {
            ErrorCodes.ClearTable();
            ErrorCodes.ReportAdd("Suite", License.Key.Suite);
            ErrorCodes.ReportAdd("License type", License.LicenseType);
            ErrorCodes.ReportAdd("Expiry date", License.Key.ExpiryDateString);
            ErrorCodes.ReportAdd("Days left", License.Key.DaysLeft.ToString());
            ErrorCodes.ReportAdd("Machine ID", MachineID);
            ErrorCodes.ReportAdd("Error code", intErrCode.ToString());
            ErrorCodes.ReportAdd("Errors", ErrorCodes.ErrorReport());
        }

        private bool ReadLicence()
        {
            try
            {
                string[] lines = File.ReadAllLines(strLicenceFile);
                if (lines.Length != KEY_LINES + License.Users.Length) return false;
                for (int i = 0; i < lines.Length; i++) lines[i] = clsEncrypt.DecryptString(lines[i], XOR_KEY);

                Key key = new Key(lines[0]);
                key.ProductNo = int.Parse(lines[1], CultureInfo.InvariantCulture);
                key.ExpiryDateString = lines[2];
                key.KeyCode = lines[3];
                key.DateLastUsedString = lines[4];
                key.DaysLeft = int.Parse(lines[5], CultureInfo.InvariantCulture);
                key.UNQID = lines[6];
                License.Key = key;
                for (int i = 0; i < License.Users.Length; i++) License.Users[i].Password = lines[KEY_LINES + i];
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool SaveLicence()
        {
            try
            {
                Pubs.PublicDirectoryCreated(Path.GetDirectoryName(strLicenceFile));
                Key key = License.Key;
                List<string> lines = new List<string> { key.Suite, key.ProductNo.ToString(CultureInfo.InvariantCulture),
                    key.ExpiryDateString, key.KeyCode, key.DateLastUsedString, key.DaysLeft.ToString(CultureInfo.InvariantCulture), key.UNQID };
                foreach (UserDetails user in License.Users) lines.Add(user.Password);
                File.WriteAllLines(strLicenceFile, lines.ConvertAll(s => clsEncrypt.EncryptString(s, XOR_KEY)));
                using (RegistryKey reg = Registry.CurrentUser.CreateSubKey(strRegKey))
                {
                    reg.SetValue(REG_DATE, clsEncrypt.EncryptString(key.DateLastUsedString, XOR_KEY));
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string HardwareInfo()
        {
            return Environment.MachineName + Environment.ProcessorCount + Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER");
        }

        private static string DateString(DateTime dt)
        {
            return dt.ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
        }

        private static DateTime ParseDate(string str)
        {
            return DateTime.ParseExact(str, DATE_FORMAT, CultureInfo.InvariantCulture);
        }
    }
}
