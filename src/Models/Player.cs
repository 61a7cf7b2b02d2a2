/*
 * Pairs the player's position and energy with the ellipse drawn on the grid.
 */
using System.Windows.Shapes;

namespace BRASAZA.Models
{
    public class Player
    {
        public PacManData PacManData { get; set; }
        public Ellipse PlayerObject { get; set; }
    }
}
