/*
 * Checks that level data becomes tiles the way the game reads it. One test loads level1.json from
 * the test output folder and checks chosen fields and tiles. The other passes hand-written rows
 * straight to Tile.CalculateTiles and checks each tile's type and value in order.
 */
using BRASAZA.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace BRASAZA.Tests
{
    public class LevelTests
    {
        [Fact]
        public void SampleLevelLoadsAsTheGameReadsIt()
        {
            // read as MainWindow.StartNewGame does, then split as GameWindow.GenerateGameCanvas does
            var file = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Levels", "level1.json"));
            var data = JsonConvert.DeserializeObject<MapData>(file);
            var tiles = Tile.CalculateTiles(data.PLAN);

            Assert.Equal(0, data.START.X);
            Assert.Equal(0, data.START.Y);
            Assert.Equal(10, data.START.E);
            Assert.Equal(5, data.CIL.X);
            Assert.Equal(4, data.CIL.Y);
            // Each cell of PLAN yields one tile, so the count should equal SIRKA times VYSKA.
            Assert.Equal(data.SIRKA * data.VYSKA, tiles.Count);

            // Single also fails when two tiles share a coordinate, so these lookups check that
            // coordinates are unique.
            var food = tiles.Single(t => t.Coord.X == 0 && t.Coord.Y == 1);
            Assert.Equal(TileType.Food, food.Type);
            Assert.Equal(4, food.Value);
            var wall = tiles.Single(t => t.Coord.X == 1 && t.Coord.Y == 2);
            Assert.Equal(TileType.Wall, wall.Type);
            Assert.Equal(2, wall.Value);
            var bomb = tiles.Single(t => t.Coord.X == 2 && t.Coord.Y == 4);
            Assert.Equal(TileType.Bomb, bomb.Type);
            Assert.Equal(3, bomb.Value);
            Assert.Equal(TileType.Empty, tiles.Single(t => t.Coord.X == 3 && t.Coord.Y == 4).Type);
        }

        [Fact]
        public void CellLetterSetsTypeAndDigitSetsValue()
        {
            var tiles = Tile.CalculateTiles(new List<string> { "J,Z,B,P", "J5,Zx,B9,X1" });

            // Tiles come out row by row in cell order. P and X are not J, Z or B, so both give
            // Empty.
            Assert.Equal(new[] { TileType.Food, TileType.Wall, TileType.Bomb, TileType.Empty, TileType.Food, TileType.Wall, TileType.Bomb, TileType.Empty },
                tiles.Select(t => t.Type).ToArray());
            // A trailing digit becomes Value. A bare letter, or a non-digit such as x, leaves it
            // 0.
            Assert.Equal(new[] { 0, 0, 0, 0, 5, 0, 9, 1 }, tiles.Select(t => t.Value).ToArray());
        }
    }
}
