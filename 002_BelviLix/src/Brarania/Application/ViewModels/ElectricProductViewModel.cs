namespace Brarania.Application.ViewModels
{
    /// <summary>
    /// View model of the electric device tab
    /// </summary>
    public class ElectricProductViewModel
    {
    }
}
