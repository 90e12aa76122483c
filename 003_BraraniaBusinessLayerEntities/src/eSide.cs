/*
 * Names four sides: left, top, right and bottom.
 */
namespace Brarania.BusinessLayerEntities
{
   public enum eSide
    {
        /// <summary>
        /// Implicit values run Left 0, Top 1, Right 2, Bottom 3.
        /// </summary>
        Left,
        Top,
        Right,
        Bottom
    }
}
