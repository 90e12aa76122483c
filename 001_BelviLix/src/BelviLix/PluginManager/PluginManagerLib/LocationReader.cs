/*
 * Loads Locations.xml from the application's base folder and keeps the Location entries whose
 * Program attribute equals Program. ReadLocations has to run before GetLocations and GetLocation,
 * which otherwise see an empty list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace BelviLix.PluginManager.PluginManagerLib
{
    /// <summary>
    /// Reads the locations of a program from Locations.xml beside the program
    /// </summary>
    public class LocationReader
    {
        /// <summary>
        /// Starts empty, so the getters answer an empty list or null before the first read.
        /// </summary>
        private List<Location> locations = new List<Location>();

        public string Program { get; set; }

        public void ReadLocations()
        {
            var document = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Locations.xml"));

            // Each call replaces the list. The comparison is exact, and a missing Name or Url
            // attribute gives null.
            this.locations = document.Root.Elements("Location")
                .Where(x => (string)x.Attribute("Program") == this.Program)
                .Select(x => new Location { Name = (string)x.Attribute("Name"), Url = (string)x.Attribute("Url") })
                .ToList();
        }

        public List<string> GetLocations()
        {
            return this.locations.Select(x => x.Name).ToList();
        }

        public Location GetLocation(string name)
        {
            // With duplicate names the first in file order wins. An unknown name gives null.
            return this.locations.FirstOrDefault(x => x.Name == name);
        }
    }
}
