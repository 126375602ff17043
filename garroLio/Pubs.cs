/*
 * Makes sure a folder exists and gives the Everyone (world SID) identity full control of it,
 * inherited by its files and subfolders. A missing folder is created with that rule already
 * applied through CreatePublicDirectory. An existing folder gets the rule added only when no
 * matching allow rule is present. The result is text: an empty string means success, and any other
 * string is a message for the user, so callers test its length rather than catch exceptions.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace garroLio {
    static class Pubs {
        public static string PublicDirectoryCreated(string strPath) {
            if (!Directory.Exists(strPath)) {
                try {
                    if (!CreatePublicDirectory(strPath)) {
                        return string.Format("Unable to create directory {0}.", strPath); ;
                    } else {
                        return string.Empty;
                    }
                }
                catch (Exception ex) {
                    return "Error creatig directory: " + ex.Message;
                }

            } else {
                string strLong = string.Format("You do not have permissions for directory {0}.  " +
                    "Please run this function using an administrator account first or ask an administrator " +
                    "to grant you read and write privileges on this folder.", strPath);

                try {
                    DirectoryInfo dirInfo = new DirectoryInfo(strPath);
                    DirectorySecurity security = dirInfo.GetAccessControl();
                    // A read-only folder is left as it is and still reported as success.
                    if ((dirInfo.Attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly) {
                        SecurityIdentifier identity = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                        FileSystemAccessRule userRule = new FileSystemAccessRule(identity, FileSystemRights.FullControl,
                        InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow);

                        // Both explicit and inherited rules are read with SID identities, so they
                        // can be compared directly with the world SID rule built above.
                        AuthorizationRuleCollection rules = security.GetAccessRules(true, true, typeof(SecurityIdentifier));
                        foreach (FileSystemAccessRule rule in rules) {
                            // A rule counts as a match only when it allows exactly FullControl for
                            // the same identity. A narrower existing rule does not stop the new
                            // rule from being added.
                            bool isSameUser = userRule.FileSystemRights == rule.FileSystemRights;
                            bool isSameGroup = userRule.IdentityReference == rule.IdentityReference;
                            AccessControlType controlType = rule.AccessControlType;
                            bool isAllowed = controlType == AccessControlType.Allow;
                            if (isAllowed && isSameUser && isSameGroup) {
                                // Permission already set.   DO NOT try to set again as this will fail for non-adminsitrator.
                                return string.Empty;
                            }
                        }
                        security.AddAccessRule(userRule);
                        dirInfo.SetAccessControl(security);
                    }
                    return string.Empty;
                }
                catch (UnauthorizedAccessException exa) { return exa.Message + Environment.NewLine + strLong; } 
                catch (Exception ex) {
                    return ex.Message + Environment.NewLine + strLong;
                }
            }
        }

        /// <summary>
        /// The rule is applied at creation time, so the new folder never exists without it.
        /// Failures come out as exceptions that the caller catches, so any return from this method
        /// is true.
        /// </summary>
        private static bool CreatePublicDirectory(string strDirectory) {
            DirectorySecurity security = new System.Security.AccessControl.DirectorySecurity();
            SecurityIdentifier identity = new SecurityIdentifier(WellKnownSidType.WorldSid, null);

            security.AddAccessRule(
            new FileSystemAccessRule(identity, FileSystemRights.FullControl,
            InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit
            , PropagationFlags.None, AccessControlType.Allow));

            DirectoryInfo directoryInfo = System.IO.Directory.CreateDirectory(strDirectory, security);
            return true;
        }
    }
}
