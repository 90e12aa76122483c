using System;

namespace BelviLix.PluginManager.PluginManagerLib
{
    /// <summary>
    /// A plugin's install package, as plugins.xml lists it
    /// </summary>
    public class InstallPack
    {
        public string Program { get; set; }

        public string PluginName { get; set; }

        public string Description { get; set; }

        public DateTime Date { get; set; }

        public string CpuArchitecture { get; set; }

        public long FileSize { get; set; }

        public string FileName { get; set; }

        public string DocumentURL { get; set; }

        public string ProgramVersion { get; set; }

        public string Discipline { get; set; }

        public string InstallGuid { get; set; }

        public string PreviousInstallGuid { get; set; }

        /// <summary>
        /// Address of the folder that holds the package's file
        /// </summary>
        public string Url { get; set; }
    }
}
