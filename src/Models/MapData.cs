/*
 * Map file shape: grid size, a 1-based start with energy, a 1-based goal and comma-separated plan
 * rows.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BRASAZA.Models
{
    public class MapData
    {
        public int SIRKA { get; set; }
        public int VYSKA { get; set; }
        public PacManData START { get; set; }
        public Coord CIL { get; set; }
        public List<string> PLAN { get; set; }
    }
}
