using System.IO;

namespace BelviLix.PluginManager.PluginManagerLib
{
    public static class Utility
    {
        /// <summary>
        /// True where the file can't be opened for exclusive use
        /// </summary>
        public static bool IsFileLocked(FileInfo file)
        {
            try
            {
                using (file.Open(FileMode.Open, FileAccess.Read, FileShare.None))
                {
                }
            }
            catch (IOException)
            {
                return true;
            }

            return false;
        }
    }
}
