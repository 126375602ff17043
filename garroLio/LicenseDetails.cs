namespace garroLio
{
    /// <summary>
    /// What the licence file holds: the Key and the users' passwords, one user for each
    /// LicenseDefs INDEX_ value.
    /// </summary>
    public class LicenseDetails
    {
        public Key Key;
        public UserDetails[] Users = new UserDetails[4];

        /// <summary>
        /// Passwords of a new machine, until they are changed.
        /// </summary>
        public LicenseDetails(string prmSuite)
        {
            Key = new Key(prmSuite);
            Users[LicenseDefs.INDEX_ENG] = NewUser("Engineer", LicenseDefs.PERM_ENG, "4444");
            Users[LicenseDefs.INDEX_USER] = NewUser("User", LicenseDefs.PERM_USER, "1111");
            Users[LicenseDefs.INDEX_DIAG] = NewUser("Diagnostics", LicenseDefs.PERM_DIAG, "3333");
            Users[LicenseDefs.INDEX_COMMIS] = NewUser("Commissioning", LicenseDefs.PERM_COMMIS, "5555");
        }

        /// <summary>
        /// The password tried when none is entered: the plain user's.
        /// </summary>
        public string DefaultUser
        {
            get { return Users[LicenseDefs.INDEX_USER].Password; }
        }

        public string LicenseType
        {
            get { return Key.UNQID == LicenseDefs.EVALUATION ? "Evaluation" : "Full"; }
        }

        private static UserDetails NewUser(string strName, int intPriv, string strPassword)
        {
            UserDetails user = new UserDetails();
            user.Username = strName;
            user.PasswordPriv = intPriv;
            user.Password = strPassword;
            return user;
        }
    }
}
