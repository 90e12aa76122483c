/*
 * Reads plugins.xml from the chosen location's folder, keeps the packs that fit the selected
 * program, version and disciplines, and sorts each one into installed, updated or available by
 * looking up its install GUIDs under the machine's Uninstall registry key. CheckPlugins is the
 * entry point: it checks Location, replaces the three lists, then runs ReadPlugins and calls
 * IsInstalled for each pack. Location, SelectedProgram, SelectedProgramVersion and Disciplines are
 * set before the call, and the three lists stay null until the first call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;

namespace BelviLix.PluginManager.PluginManagerLib
{
    /// <summary>
    /// Sorts the plugins of a location into installed, updated and available ones
    /// </summary>
    public class InstallPackCompare
    {
        /// <summary>
        /// A GUID is appended straight after this, so the trailing backslash separates them, eg:
        /// "...\Uninstall\{GUID}".
        /// </summary>
        private const string UninstallKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\";

        public Location Location { get; set; }

        public string SelectedProgram { get; set; }

        public string SelectedProgramVersion { get; set; }

        /// <summary>
        /// Consulted only for packs whose Discipline is not empty.
        /// </summary>
        public IList<string> Disciplines { get; set; }

        public IList<InstallPack> InstalledPlugins { get; private set; }

        public IList<InstallPack> UpdatedPlugins { get; private set; }

        public IList<InstallPack> AvailablePlugins { get; private set; }

        public void CheckPlugins()
        {
            if (this.Location == null)
            {
                throw new InvalidOperationException("No location is set to read the plugins from");
            }

            // Each call builds new lists, so a second call doesn't add the same packs again, and
            // lists handed out earlier keep their old content.
            this.InstalledPlugins = new List<InstallPack>();
            this.UpdatedPlugins = new List<InstallPack>();
            this.AvailablePlugins = new List<InstallPack>();

            foreach (var installPack in this.ReadPlugins())
            {
                // An empty ProgramVersion or Discipline means the pack fits any version or
                // discipline. With version "9.0" and disciplines ["Sewerage"], a pack with
                // ProgramVersion "" and Discipline "Sewerage" is kept, and a pack for "8.0" is
                // skipped. Program must match exactly.
                if (installPack.Program != this.SelectedProgram
                    || (installPack.ProgramVersion != string.Empty && installPack.ProgramVersion != this.SelectedProgramVersion)
                    || (installPack.Discipline != string.Empty && !this.Disciplines.Contains(installPack.Discipline)))
                {
                    continue;
                }

                // The current GUID is checked first, so a pack whose own version is installed
                // counts as installed even where an older product is also recorded. Only when the
                // current GUID is absent does a recorded previous GUID make it an update.
                if (IsInstalled(installPack.InstallGuid))
                {
                    this.InstalledPlugins.Add(installPack);
                }
                else if (IsInstalled(installPack.PreviousInstallGuid))
                {
                    this.UpdatedPlugins.Add(installPack);
                }
                else
                {
                    this.AvailablePlugins.Add(installPack);
                }
            }
        }

        private IEnumerable<InstallPack> ReadPlugins()
        {
            // The file name is appended to Location.Url as it stands, so the Url has to end with a
            // separator.
            var document = XDocument.Load(this.Location.Url + "plugins.xml");

            // ToList parses every element here, so a bad Date or FileSize throws a FormatException
            // during this call. Url keeps the location's folder so that Downloader can build Url +
            // FileName.
            return document.Root.Elements("InstallPack").Select(x => new InstallPack
            {
                Program = Read(x, "Program"),
                PluginName = Read(x, "PluginName"),
                Description = Read(x, "Description"),
                Date = DateTime.Parse(Read(x, "Date"), CultureInfo.InvariantCulture),
                CpuArchitecture = Read(x, "CpuArchitecture"),
                FileSize = long.Parse(Read(x, "FileSize"), CultureInfo.InvariantCulture),
                FileName = Read(x, "FileName"),
                DocumentURL = Read(x, "DocumentURL"),
                ProgramVersion = Read(x, "ProgramVersion"),
                Discipline = Read(x, "Discipline"),
                InstallGuid = Read(x, "InstallGuid").ToUpper(),
                PreviousInstallGuid = Read(x, "PreviousInstallGuid").ToUpper(),
                Url = this.Location.Url
            }).ToList();
        }

        private static string Read(XElement element, string name)
        {
            // A missing attribute becomes an empty string, which the filter in CheckPlugins and
            // IsInstalled read as "any" or "none".
            return (string)element.Attribute(name) ?? string.Empty;
        }

        /// <summary>
        /// A product is installed where Windows Installer records it
        /// </summary>
        private static bool IsInstalled(string guid)
        {
            // Without this check an empty GUID would open the Uninstall key itself, which exists,
            // so every pack without a GUID would look installed.
            if (guid == string.Empty)
            {
                return false;
            }

            // OpenSubKey answers null for an absent key, and using disposes any key it opens.
            using (var key = Registry.LocalMachine.OpenSubKey(UninstallKey + guid))
            {
                return key != null;
            }
        }
    }
}
