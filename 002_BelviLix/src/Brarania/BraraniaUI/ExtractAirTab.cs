using System.Windows.Controls;
using Brarania.Application.ViewModels;

namespace BraraniaUI
{
    /// <summary>
    /// The Extract air tab of the Brarania palette
    /// </summary>
    public class ExtractAirTab : UserControl
    {
        public ExtractAirTab(DeviceViewModel viewModel)
        {
            DataContext = viewModel;
        }
    }
}
