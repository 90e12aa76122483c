using Brarania.BusinessLayerEntities;

namespace Brarania.Application.ViewModels
{
    /// <summary>
    /// View model of the supply or extract air device tab
    /// </summary>
    public class DeviceViewModel
    {
        public DeviceViewModel(eAirSide airSide)
        {
            AirSide = airSide;
        }

        /// <summary>
        /// The air side whose devices the tab shows
        /// </summary>
        public eAirSide AirSide { get; }
    }
}
