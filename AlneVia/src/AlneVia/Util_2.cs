using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace AlneVia
{
    // Util - Percentages and file access.
    public static class Util_2
    {
        /// <summary>
        /// part as a percentage of total, 0 when total is 0 (an empty deck).
        /// </summary>
        public static double Calculate_Percentage(int part, int total)
        {
            if (total == 0)
            {
                return 0;
            }
            return (double)part / total * 100.0;
        }

        /// <summary>
        /// Gives the current user the right to delete the file and clears its read-only flag, so
        /// a delete refused with UnauthorizedAccessException can be tried again.
        /// </summary>
        public static void GrantDeleteAccess(string path)
        {
            FileSecurity security = File.GetAccessControl(path);
            security.AddAccessRule(new FileSystemAccessRule(WindowsIdentity.GetCurrent().User,
                FileSystemRights.Delete, AccessControlType.Allow));
            File.SetAccessControl(path, security);
            File.SetAttributes(path, FileAttributes.Normal);
        }
    }
}
