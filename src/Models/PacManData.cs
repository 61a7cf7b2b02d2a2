namespace BRASAZA.Models
{
    /// <summary>
    /// Start position and energy read from the level file.
    /// </summary>
    public class PacManData
    {
        // starts at 1 od json
        private int _x;
        private int _y;

        // -1 to start at 0
        public int X { get => _x - 1; set => _x = value; }
        public int Y { get => _y - 1; set => _y = value; }
        public int E { get; set; }
    }
}
