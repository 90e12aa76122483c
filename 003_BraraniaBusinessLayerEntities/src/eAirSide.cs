namespace Brarania.BusinessLayerEntities
{
   /// <summary>
   /// The air side of a device: Supply=0, Extract=1 by declaration order.
   /// </summary>
   public enum eAirSide
    {
        Supply,
        Extract
    }
}
