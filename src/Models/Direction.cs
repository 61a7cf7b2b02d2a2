/*
 * Compass steps set by the arrow keys and reversed to undo a move.
 */
namespace BRASAZA.Models
{
    public enum Direction
    {
        North,
        South,
        East,
        West
    }
}
