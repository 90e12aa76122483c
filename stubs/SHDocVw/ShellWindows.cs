// Stand-in for Windows' SHDocVw (Microsoft Internet Controls): the list of open Explorer windows.
// This machine has no Windows Explorer, so the list holds no window.
using System.Collections;
using System.Collections.Generic;

namespace SHDocVw
{
    /// <summary>
    /// The open Explorer windows
    /// </summary>
    public class ShellWindows : IEnumerable
    {
        private readonly List<InternetExplorer> windows = new List<InternetExplorer>();

        public IEnumerator GetEnumerator()
        {
            return this.windows.GetEnumerator();
        }
    }

    /// <summary>
    /// An open Explorer window
    /// </summary>
    public class InternetExplorer
    {
        /// <summary>
        /// Path of the program that shows the window
        /// </summary>
        public string FullName { get; set; }

        /// <summary>
        /// The folder the window shows, as a file:/// address
        /// </summary>
        public string LocationURL { get; set; }

        /// <summary>
        /// Closes the window
        /// </summary>
        public void Quit()
        {
        }
    }
}
