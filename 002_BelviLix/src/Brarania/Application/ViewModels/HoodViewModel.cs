namespace Brarania.Application.ViewModels
{
    /// <summary>
    /// View model of the hood tab
    /// </summary>
    public class HoodViewModel
    {
    }
}
