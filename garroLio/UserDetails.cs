/*
 * Holds a username, password and privilege level, defaulting to empty strings and 0.
 */
namespace garroLio
{
    public class UserDetails
    {
        public int PasswordPriv = 0;
        public string Username = string.Empty;
        public string Password = string.Empty;

        public UserDetails() { }
    }
}
