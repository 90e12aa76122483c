using System.Windows.Controls;

namespace BraraniaUI
{
    /// <summary>
    /// The Export tab of the Brarania palette
    /// </summary>
    public class ExportTab : UserControl
    {
    }
}
