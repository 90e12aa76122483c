using BelviLix.PluginManager.PluginManagerLib;
using BelviLix.PluginManager.PluginManagerWPF.Models;
using System;

namespace BelviLix.PluginManager.PluginManagerWPF.Models
{
    /// <summary>
    /// One row of the plugin list. CheckPluginUpdates fills it from an InstallPack, with the date,
    /// size and link already turned into display strings.
    /// </summary>
    public class PluginLocalizDisplayModel
    {
        public PluginLocalizDisplayModel()
        {
            // A new row reports success until something sets another error code.
            ErrorCode = SettingsStorage.ErrorCodes.ERROR_SUCCESS;
        }

        /// <summary>
        /// Plugin name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Plugin description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Release date
        /// </summary>
        public string Date { get; set; }

        /// <summary>
        /// File's size
        /// </summary>
        public string Size { get; set; }

        /// <summary>
        /// Specific cpu
        /// </summary>
        public string CPU { get; set; }

        /// <summary>
        /// Read more about plugin
        /// </summary>
        public string DocumentURL { get; set; }

        /// <summary>
        /// Type of plugin eg: available, installed
        /// </summary>
        public string PluginType { get; set; }

        /// <summary>
        /// CheckPluginUpdates sets Install, Update or Installed according to the list the pack came
        /// from.
        /// </summary>
        public SettingsStorage.PluginStatus PluginStatus { get; set; }

        public SettingsStorage.ErrorCodes ErrorCode { get; set; }

        /// <summary>
        /// This plugin's install package
        /// </summary>
        public InstallPack PluginLocalizInstallPack { get; set; }

        /// <summary>
        /// The previous Guid
        /// </summary>
        public string PreviousInstallGuid { get; set; }
    }
}
