/*
 * Holds the plugin manager's settings: shared constants, the enums used by the installer and
 * updater, and per-user flags kept under the current-user registry hive. Each flag property reads
 * or writes one named value through ReadRegistryObject and WriteRegistryObject on every access,
 * with no caching. The discipline flags live in a subkey whose path contains PlatformType, which
 * comes from the static SettingsPluginMgr.Platform. That static must be set to one of the three
 * Platform members before any discipline flag is used, or the getter throws NotSupportedException.
 * UsedDisciplines collects the names of the flags that are on into a list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Linq;
using BelviLix.PluginManager.PluginManagerLib;

namespace BelviLix.PluginManager.PluginManagerWPF.Models
{
    public class SettingsStorage
    {
        public const string Europe = "Europe";

        public const string UrlNewsRssEng = "http://www.vendor.example/en/news-eng.xml";
        public const string UrlNewsRssChn = "http://www.vendor.example/en/news-chn.xml";
        public const string UrlNewsEng = "http://www.vendor.example/en/news";
        public const string UrlNewsChn = "http://www.vendor.example/cn/news-cn";
        public const string DateFormat = "dd.MM.yyyy  HH:mm:ss";
        public const string AllIssues = "all_issues";
        public const string StartOfCultureInfo = "CI:";
        public const string StartOfRevitVersion = "RV:";

        /// <summary>
        /// Every registry path in this class is opened relative to this hive, so settings are kept
        /// per Windows user, and SubKeyRoot is a relative path under it.
        /// </summary>
        private RegistryKey baseRegistryKey = Registry.CurrentUser;
        public const string SubKeyRoot = "Software\\Welvidor Oy\\Plugin Manager";

        /// <summary>
        /// These are value names meant for use under SubKeyRoot; of them, only KeySourceServer is
        /// read or written inside this class.
        /// </summary>
        private const string KeyLocalizationsA = "LocalizationsA";
        private const string KeyLocalizationsDownloadPathA = "LocalizationsDownloadPathA";
        private const string KeyPluginsR = "PluginsR";
        private const string KeySourceServer = "SourceServer";
        private const string KeyListOnlyUpdatesForPlugins = "ListOnlyUpdatesForPlugins";

        /// <summary>
        /// The default download folder is &lt;LocalAppData&gt;\temp\ with a trailing backslash;
        /// PluginUpdater replaces it with the folder the user picks in its save dialog.
        /// </summary>
        private string pluginInstallPath = $"{Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)}\\temp\\";

        /// <summary>
        /// Exe-file return codes
        /// </summary>
        public enum ErrorCodes
        {
            /// <summary>
            /// Stays 0 so that installers which all exit with 0 leave InstallPlugin's result at its
            /// starting value.
            /// </summary>
            ERROR_SUCCESS = 0,
            ERROR_INSTALL_USEREXIT = 1602,
            ERROR_SUCCESS_REBOOT_REQUIRED = 3010,

            /// <summary>
            /// No installer exit code maps here directly; InstallPlugin assigns it for any non-zero
            /// exit other than 1602 and 3010, and for a process killed after its timeout.
            /// </summary>
            ERROR_FAULT = -1
        }

        public enum Issue
        {
            Plugins = 1
        }

        public enum Platform
        {
            MCACA = 1,
            MCREV = 2,
            EXE = 3
        }

        /// <summary>
        /// PluginUpdater shows a save dialog, and can return 1, only for models whose status is
        /// Update.
        /// </summary>
        public enum PluginStatus
        {
            Installed = 0,
            Update = 1,
            Install = 2
        }

        public string PluginInstallPath
        {
            get { return this.pluginInstallPath; }
            set { this.pluginInstallPath = value; }
        }

        /// <summary>
        /// Maps the process-wide SettingsPluginMgr.Platform to the lower-case token used in
        /// registry paths, which is the same token Program and PluginUpdater accept; for example,
        /// Platform.MCREV gives "mcrev".
        /// </summary>
        public string PlatformType
        {
            get
            {
                if (SettingsPluginMgr.Platform == Platform.MCACA)
                {
                    return "mcaca";
                }
                else if (SettingsPluginMgr.Platform == Platform.MCREV)
                {
                    return "mcrev";
                }
                else if (SettingsPluginMgr.Platform == Platform.EXE)
                {
                    return "exe";
                }

                // Reached when SettingsPluginMgr.Platform was never set or holds an undefined
                // value; the exception then passes out of every discipline getter and setter.
                throw new NotSupportedException("Selected platfrom type not supported");
            }
        }

        /// <summary>
        /// Each discipline flag reads one value under SubKeyDisciplines. A missing subkey, a
        /// missing value or a non-string value comes back as null and falls back to "true", so a
        /// new user starts with every discipline on.
        /// </summary>
        public bool Ventilation
        {
            get
            {
                var readObject = this.ReadRegistryObject(SubKeyDisciplines, "Ventilation");
                if (readObject == null)
                {
                    readObject = "true";
                }

                // The setter stores the bool with RegistryKey.SetValue, which writes it as the
                // string "True" or "False", and Convert.ToBoolean parses either one back without
                // regard to case. Any other stored string makes this throw FormatException.
                return Convert.ToBoolean(readObject);
            }

            // The bool returned by WriteRegistryObject is dropped, so a failed write goes
            // unnoticed and the next read still gives the old value or the default.
            set { this.WriteRegistryObject(SubKeyDisciplines, "Ventilation", value); }
        }

        /// <summary>
        /// Uses the same pattern as Ventilation: a registry read on each get, defaulting to true
        /// when the value is absent.
        /// </summary>
        public bool HeatingAndPiping
        {
            get
            {
                var readObject = this.ReadRegistryObject(SubKeyDisciplines, "HeatingAndPiping");

                if (readObject == null)
                {
                    readObject = "true";
                }

                return Convert.ToBoolean(readObject);
            }

            set { this.WriteRegistryObject(SubKeyDisciplines, "HeatingAndPiping", value); }
        }

        public bool Sprinklers
        {
            get
            {
                var readObject = this.ReadRegistryObject(SubKeyDisciplines, "Sprinklers");
                if (readObject == null)
                {
                    readObject = "true";
                }

                return Convert.ToBoolean(readObject);
            }

            set { this.WriteRegistryObject(SubKeyDisciplines, "Sprinklers", value); }
        }

        public bool Sewerage
        {
            get
            {
                var readObject = this.ReadRegistryObject(SubKeyDisciplines, "Sewerage");
                if (readObject == null)
                {
                    readObject = "true";
                }

                return Convert.ToBoolean(readObject);
            }

            set { this.WriteRegistryObject(SubKeyDisciplines, "Sewerage", value); }
        }

        public bool Electrical
        {
            get
            {
                var readObject = this.ReadRegistryObject(SubKeyDisciplines, "Electrical");
                if (readObject == null)
                {
                    readObject = "true";
                }

                return Convert.ToBoolean(readObject);
            }

            set { this.WriteRegistryObject(SubKeyDisciplines, "Electrical", value); }
        }

        public bool TeleData
        {
            get
            {
                var readObject = this.ReadRegistryObject(SubKeyDisciplines, "TeleData");
                if (readObject == null)
                {
                    readObject = "true";
                }

                return Convert.ToBoolean(readObject);
            }

            set { this.WriteRegistryObject(SubKeyDisciplines, "TeleData", value); }
        }

        public bool BuildingAutomation
        {
            get
            {
                var readObject = this.ReadRegistryObject(SubKeyDisciplines, "BuildingAutomation");
                if (readObject == null)
                {
                    readObject = "true";
                }

                return Convert.ToBoolean(readObject);
            }

            set { this.WriteRegistryObject(SubKeyDisciplines, "BuildingAutomation", value); }
        }

        public bool Room
        {
            get
            {
                var readObject = this.ReadRegistryObject(SubKeyDisciplines, "Room");
                if (readObject == null)
                {
                    readObject = "true";
                }

                return Convert.ToBoolean(readObject);
            }

            set { this.WriteRegistryObject(SubKeyDisciplines, "Room", value); }
        }

        public bool SystemDesigner
        {
            get
            {
                var readObject = this.ReadRegistryObject(SubKeyDisciplines, "SystemDesigner");
                if (readObject == null)
                {
                    readObject = "true";
                }

                return Convert.ToBoolean(readObject);
            }

            set { this.WriteRegistryObject(SubKeyDisciplines, "SystemDesigner", value); }
        }

        public bool CircuitDesigner
        {
            get
            {
                var readObject = this.ReadRegistryObject(SubKeyDisciplines, "CircuitDesigner");
                if (readObject == null)
                {
                    readObject = "true";
                }

                return Convert.ToBoolean(readObject);
            }

            set { this.WriteRegistryObject(SubKeyDisciplines, "CircuitDesigner", value); }
        }

        /// <summary>
        /// Unlike the discipline flags, this has no default and returns null when the root key or
        /// the value is missing. It also sits directly under SubKeyRoot, so it doesn't depend on
        /// the platform.
        /// </summary>
        public string SourceServer
        {
            get
            {
                return this.ReadRegistryObject(SubKeyRoot, KeySourceServer);
            }

            set
            {
                this.WriteRegistryObject(SubKeyRoot, KeySourceServer, value);
            }
        }

        /// <summary>
        /// With Platform.MCACA, for example, this gives SubKeyRoot + "\mcaca\Diciplines", so each
        /// platform keeps its own set of discipline flags.
        /// </summary>
        private string SubKeyDisciplines
        {
            get
            {
                return $"{SubKeyRoot}\\{this.PlatformType}\\Diciplines";
            }
        }

        /// <summary>
        /// Read value from registry.
        /// </summary>
        /// <param name="subKey"></param>
        /// <param name="keyName"></param>
        /// <returns></returns>
        public string ReadRegistryObject(string subKey, string keyName)
        {
            // OpenSubKey opens the key read-only and returns null for a path that doesn't exist,
            // so reading never creates keys.
            var key = this.baseRegistryKey.OpenSubKey(subKey);

            if (key == null)
            {
                return null;
            }

            try
            {
                // GetValue gives null for an absent value. A value of another registry type, such
                // as a DWORD, fails the string cast, and the catch turns that failure into null.
                return (string)key.GetValue(keyName);
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                // Runs on every path, including both returns inside the try, so the opened key is
                // always closed.
                key.Close();
            }
        }

        /// <summary>
        /// Write value to registry
        /// </summary>
        /// <param name="subKey"></param>
        /// <param name="keyName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool WriteRegistryObject(string subKey, string keyName, object value)
        {
            try
            {
                // CreateSubKey opens the path for writing and creates any missing levels, so the
                // first write of a discipline flag also creates the platform's subkey.
                using (var key = this.baseRegistryKey.CreateSubKey(subKey))
                {
                    key.SetValue(keyName, value);
                }
                return true;
            }
            catch (Exception)
            {
                // Any failure, such as denied access, is reported to the caller only as false.
                return false;
            }
        }

        /// <summary>
        /// Builds the names of the enabled disciplines in a fixed order, Ventilation first and
        /// CircuitDesigner last, with a separate registry read for each of the ten checks. With no
        /// stored values every flag defaults to true and all ten names come back; with only
        /// Sewerage stored as false, nine names come back.
        /// </summary>
        public IList<string> UsedDisciplines()
        {
            var usedDisciplines = new List<string>();

            if (this.Ventilation)
            {
                usedDisciplines.Add("Ventilation");
            }

            if (this.HeatingAndPiping)
            {
                usedDisciplines.Add("HeatingAndPiping");
            }

            if (this.Sprinklers)
            {
                usedDisciplines.Add("Sprinklers");
            }

            if (this.Sewerage)
            {
                usedDisciplines.Add("Sewerage");
            }

            if (this.Electrical)
            {
                usedDisciplines.Add("Electrical");
            }

            if (this.TeleData)
            {
                usedDisciplines.Add("TeleData");
            }

            if (this.BuildingAutomation)
            {
                usedDisciplines.Add("BuildingAutomation");
            }

            if (this.Room)
            {
                usedDisciplines.Add("Room");
            }

            if (this.SystemDesigner)
            {
                usedDisciplines.Add("SystemDesigner");
            }

            if (this.CircuitDesigner)
            {
                usedDisciplines.Add("CircuitDesigner");
            }

            return usedDisciplines;
        }
    }
}
