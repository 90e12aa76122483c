namespace BelviLix.PluginManager.PluginManagerLib
{
    /// <summary>
    /// A server that lists the plugins of a program
    /// </summary>
    public class Location
    {
        /// <summary>
        /// Name of the location, eg: Europe
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Address of the folder that holds plugins.xml and the packages
        /// </summary>
        public string Url { get; set; }
    }
}
