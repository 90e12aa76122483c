using System.Windows.Controls;
using Brarania.Application.ViewModels;

namespace BraraniaUI
{
    /// <summary>
    /// The Other Parts tab of the Brarania palette
    /// </summary>
    public class OtherPartTab : UserControl
    {
        public OtherPartTab(OtherPartViewModel viewModel)
        {
            DataContext = viewModel;
        }
    }
}
