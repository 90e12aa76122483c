using System.Windows.Controls;
using Brarania.Application.ViewModels;

namespace BraraniaUI
{
    /// <summary>
    /// The Supply air tab of the Brarania palette
    /// </summary>
    public class SupplyAirTab : UserControl
    {
        public SupplyAirTab(DeviceViewModel viewModel)
        {
            DataContext = viewModel;
        }
    }
}
