namespace Brarania.Application.ViewModels
{
    /// <summary>
    /// View model of the other part tab
    /// </summary>
    public class OtherPartViewModel
    {
    }
}
