using Microsoft.Win32;

namespace BelviLix.PluginManager.PluginManagerLib
{
    /// <summary>
    /// BelviLix for AutoCAD
    /// </summary>
    public static class McAca
    {
        /// <summary>
        /// Installed version of BelviLix for AutoCAD, null where there is none
        /// </summary>
        public static string GetVersion()
        {
            return (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Welvidor Oy\\BelviLix for AutoCAD", "Version", null);
        }
    }
}
