using System.Windows.Controls;

namespace BraraniaUI
{
    /// <summary>
    /// The Import tab of the Brarania palette
    /// </summary>
    public class ImportTab : UserControl
    {
    }
}
