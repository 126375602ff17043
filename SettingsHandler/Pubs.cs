/*
 * Makes sure a directory exists and that the Everyone group has full control over it, inherited by
 * subfolders and files. A missing directory is created with that rule already in its security
 * descriptor. An existing one has its rules checked and the rule is added only if no matching
 * allow rule is present. Results are reported as strings: empty on success, otherwise a message
 * for the user.
 */
using System;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.Security.AccessControl;
using System.Security.Principal;
using System.IO;

namespace SettingsHandler
{
    static class Pubs
    {
        public static string PublicDirectoryCreated(string strPath)
        {
            // A directory created here gets its permissions at creation, so the rule check below
            // runs only for directories that already exist.
            if(!Directory.Exists(strPath))
            {
                if(!CreatePublicDirectory(strPath))
                {
                    return String.Format("Unable to create directory {0}.", strPath);
                }
                else
                {
                    return string.Empty;
                }
            }

            // Built before the try so that both catch blocks can append it to the exception text.
            string strError = String.Format("You do not have permissions for directory {0}.  Please run this function using an administrator account first or ask an administrator to grant you read and write privileges on this folder.", strPath);

            try
            {
                //add "everyone" rights to specified folder
                DirectoryInfo dirInfo = new DirectoryInfo(strPath);

                //Get directory access rules
                DirectorySecurity sec = dirInfo.GetAccessControl();

                //Get the "everyone" identity
                SecurityIdentifier everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);

                //Create FileSystemAccessRule for everyone
                FileSystemAccessRule rule = new FileSystemAccessRule(everyone, System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.InheritanceFlags.ContainerInherit | System.Security.AccessControl.InheritanceFlags.ObjectInherit, System.Security.AccessControl.PropagationFlags.None, AccessControlType.Allow);

                //Verify if everyone's access was already granted
                AuthorizationRuleCollection rules = sec.GetAccessRules(true, true, typeof(SecurityIdentifier));
                // Both explicit and inherited rules are scanned, so an Everyone full-control allow
                // rule inherited from a parent folder is enough.
                foreach (FileSystemAccessRule r in rules)
                {
                    // Only the rights, the identity and the allow type are compared; inheritance
                    // and propagation flags are not, so an existing rule with other inheritance
                    // still counts as present.
                    if (rule.FileSystemRights == r.FileSystemRights && rule.IdentityReference == r.IdentityReference && r.AccessControlType == AccessControlType.Allow)
                    {
                        return string.Empty;
                    }
                }

                //Add Access rule to the actual directory itself
                sec.AddAccessRule(rule);

                //Set the new access settings.
                dirInfo.SetAccessControl(sec);
                // Writing the ACL needs the right to change permissions; without it
                // SetAccessControl throws and the catch below reports the failure.
                return string.Empty;

            }
            catch (System.UnauthorizedAccessException ex)
            {
                // Unauthorized access and any other failure produce the same shape of message: the
                // exception text, a newline, then the permissions advice.
                return ex.Message + Environment.NewLine + strError;
            }
            catch (Exception e)
            {
                return e.Message + Environment.NewLine + strError;
            }
        }

        /// <summary>
        /// Returns true when CreateDirectory succeeds and false on any exception; the caller turns
        /// false into the "Unable to create directory" message.
        /// </summary>
        private static bool CreatePublicDirectory(string strDirectory)
        {
            DirectorySecurity sec = new DirectorySecurity();

            //Get the "everyone" identity
            SecurityIdentifier everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);

            // Same rule as in PublicDirectoryCreated: Everyone, full control, inherited by
            // containers and objects.
            sec.AddAccessRule(new FileSystemAccessRule(everyone, System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.InheritanceFlags.ContainerInherit | System.Security.AccessControl.InheritanceFlags.ObjectInherit, System.Security.AccessControl.PropagationFlags.None, AccessControlType.Allow));

            //Create the directory with the access rule
            try
            {
                // The security descriptor is applied as the directory is created, so no separate
                // ACL update is needed.
                DirectoryInfo diTest = Directory.CreateDirectory(strDirectory, sec);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

    }
}
