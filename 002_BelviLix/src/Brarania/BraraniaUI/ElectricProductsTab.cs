using System.Windows.Controls;
using Brarania.Application.ViewModels;

namespace BraraniaUI
{
    /// <summary>
    /// The Electric device tab of the Brarania palette
    /// </summary>
    public class ElectricProductsTab : UserControl
    {
        public ElectricProductsTab(ElectricProductViewModel viewModel)
        {
            DataContext = viewModel;
        }
    }
}
