/*
 * Integer pair; tiles keep the row in X, the map goal the column.
 */
namespace BRASAZA.Models
{
    public class Coord
    {
        public int X { get; set; }
        public int Y { get; set; }
    }
}
