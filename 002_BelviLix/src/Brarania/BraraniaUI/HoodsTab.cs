using System.Windows.Controls;
using Brarania.Application.ViewModels;

namespace BraraniaUI
{
    /// <summary>
    /// The Hoods tab of the Brarania palette
    /// </summary>
    public class HoodsTab : UserControl
    {
        public HoodsTab(HoodViewModel viewModel)
        {
            DataContext = viewModel;
        }
    }
}
