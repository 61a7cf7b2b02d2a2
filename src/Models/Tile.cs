/*
 * Turns a map plan into logical tiles and then into grid elements. CalculateTiles reads each
 * comma-separated field of each row: the first character picks the type, and an optional second
 * character gives a single-digit value. The row index becomes Coord.X and the field index Coord.Y.
 * GenerateUITiles maps each tile to a coloured rectangle at row Coord.X and column Coord.Y,
 * followed by a label when the value is above zero.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace BRASAZA.Models
{
    public enum TileType
    {
        Empty,
        Food,
        Wall,
        Bomb,
        Finish
    }

    public class Tile
    {
        public TileType Type { get; set; }
        /// <summary>
        /// The energy effect: a gain for food and a cost for walls and bombs; it stays 0 when the
        /// field has no digit.
        /// </summary>
        public int Value { get; set; }
        public Coord Coord { get; set; }

        public static List<Tile> CalculateTiles(List<string> rows)
        { 
            var list = new List<Tile>();

            // Every field becomes a tile, including unknown letters, which are typed Empty.
            for (int x = 0; x < rows.Count; x++)
            {
                var row = rows[x];
                for (int y = 0; y < row.Split(',').Length; y++)
                {
                    var tileData = row.Split(',')[y];
                    TileType type = TileType.Empty;
                    // An empty field, such as the one between two adjacent commas, has no first
                    // character and throws IndexOutOfRangeException here.
                    switch (tileData[0])
                    {
                        case 'J':
                            type = TileType.Food;
                            break;
                        case 'Z':
                            type = TileType.Wall;
                            break;
                        case 'B':
                            type = TileType.Bomb;
                            break;
                        default:
                            type = TileType.Empty;
                            break;
                    }

                    var coord = new Coord { X = x, Y = y };
                    var tile = new Tile { Type = type, Coord = coord };
                    if (tileData.Length > 1)
                    {
                        // Only the second character is read, so "J5" gives food 5, "J12" gives 1,
                        // and "Zx" keeps 0.
                        if (int.TryParse(tileData[1].ToString(), out int digit))
                            tile.Value = digit;
                    }
                    list.Add(tile);
                }
            }

            return list;
        }
        public static List<UIElement> GenerateUITiles(List<Tile> tiles)
        {
            var uiTiles = new List<UIElement>();
            foreach (var tile in tiles)
            {
                // Empty tiles keep this unfilled rectangle with no row or column set, so it sits
                // in the grid's first cell.
                var rect = new Rectangle();
                switch (tile.Type)
                {
                    case TileType.Wall:
                        rect = new Rectangle
                        {
                            Fill = Brushes.Black
                        };
                        rect.SetValue(Grid.RowProperty, tile.Coord.X);
                        rect.SetValue(Grid.ColumnProperty, tile.Coord.Y);
                        break;
                    case TileType.Food:
                        rect = new Rectangle
                        {
                            Fill = Brushes.Green
                        };
                        rect.SetValue(Grid.RowProperty, tile.Coord.X);
                        rect.SetValue(Grid.ColumnProperty, tile.Coord.Y);
                        break;
                    case TileType.Bomb:
                        rect = new Rectangle
                        {
                            Fill = Brushes.Red
                        };
                        rect.SetValue(Grid.RowProperty, tile.Coord.X);
                        rect.SetValue(Grid.ColumnProperty, tile.Coord.Y);
                        break;
                    case TileType.Finish:
                        rect = new Rectangle
                        {
                            Fill = Brushes.Gold
                        };
                        rect.SetValue(Grid.RowProperty, tile.Coord.X);
                        rect.SetValue(Grid.ColumnProperty, tile.Coord.Y);
                        break;
                    default: break;
                }
                // The rectangle comes before its label, so a scan of the grid in child order finds
                // the rectangle first.
                uiTiles.Add(rect);
                UIElement label = GenerateLabel(tile);
                if (label != null)
                    uiTiles.Add(label);
            }
            return uiTiles;
        }
        public static UIElement GenerateLabel(Tile tile)
        {
            // Values of 0 or below get no label, which includes digitless walls and bombs that
            // cost all remaining energy.
            if (tile.Value <= 0)
                return null;
            var label = new Label
            {
                Content = tile.Value.ToString(),
                Foreground = Brushes.White
            };
            label.SetValue(Grid.RowProperty, tile.Coord.X);
            label.SetValue(Grid.ColumnProperty, tile.Coord.Y);
            return label;
        }
    }
}
