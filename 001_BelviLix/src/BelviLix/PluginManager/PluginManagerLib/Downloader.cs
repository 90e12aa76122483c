using System.IO;
using System.Net;
using System.Windows.Forms;

namespace BelviLix.PluginManager.PluginManagerLib
{
    /// <summary>
    /// Downloads a plugin's install package
    /// </summary>
    public class Downloader
    {
        /// <summary>
        /// Where the last package was saved
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// Saves the package's file in the folder. A failed download answers false and, where not silent, tells the user.
        /// </summary>
        public bool Download(InstallPack installPack, string folder, bool silent)
        {
            this.FilePath = Path.Combine(folder, installPack.FileName);

            try
            {
                using (var client = new WebClient())
                {
                    client.DownloadFile(installPack.Url + installPack.FileName, this.FilePath);
                }

                return true;
            }
            catch (WebException ex)
            {
                if (!silent)
                {
                    MessageBox.Show(ex.Message, installPack.PluginName);
                }

                return false;
            }
        }
    }
}
