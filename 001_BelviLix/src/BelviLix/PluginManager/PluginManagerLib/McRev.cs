namespace BelviLix.PluginManager.PluginManagerLib
{
    /// <summary>
    /// BelviLix for Revit
    /// </summary>
    public static class McRev
    {
        /// <summary>
        /// The version that a Revit plugin's ProgramVersion names, eg: 2.1_2020
        /// </summary>
        public static string GetVersion(string belviLixVersion, string platformVersion)
        {
            return $"{belviLixVersion}_{platformVersion}";
        }
    }
}
