/*
 * Reads the current user's Personal folder path from the Explorer Shell Folders registry key once,
 * when the object is built, and afterwards returns that stored value.
 */
using System;
using Microsoft.Win32;

namespace TalreTo.util
{
    /// <summary>
    /// Class for registry queries
    /// </summary>
    public class RegistryUtil
    {
        private String personal = "";
        public RegistryUtil()
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders\\");
                // If the key is missing, key is null and this line throws; if the value is
                // missing, personal becomes null.
                personal = (String)key.GetValue("Personal");
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public String getLocalPersonalUserFolder()
        {
            return personal;
        }
    }
}
