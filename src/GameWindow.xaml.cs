/*
 * Runs one game on a loaded map. The constructor lays out a grid of SIRKA columns and VYSKA rows,
 * adds the plan tiles plus a goal tile, and places the player ellipse at START. Arrow keys set
 * _lastDirection and call Move, which shifts the ellipse one cell inside the grid and calls
 * RefreshStats only if it actually moved. RefreshStats finds the logical Tile under the ellipse in
 * _tiles and applies it to the energy E: food adds, walls and bombs subtract, and the goal ends
 * the game. In safe mode a costly step is refused through UndoMovement, which reverses
 * _lastDirection and calls Move again, and energy below 1 ends the game with a restart prompt.
 */
using BRASAZA.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace BRASAZA
{
    /// <summary>
    /// Interaction logic for GameWindow.xaml
    /// </summary>
    public partial class GameWindow : Window
    {
        private MapData _mapData;
        private Player _player;
        private Ellipse _playerObj;
        /// <summary>
        /// Logical tiles, with Coord.X as grid row and Coord.Y as column; food and bombs are
        /// removed once they take effect, so they count a single time.
        /// </summary>
        private List<Tile> _tiles;
        /// <summary>
        /// Shared by the key handler, Move and UndoMovement; Move reads it to choose which way to
        /// step.
        /// </summary>
        private Direction _lastDirection;
        private bool _safeMode = false;
        /// <summary>
        /// Kept so RefreshStats can substitute it whenever the player stands on the goal cell.
        /// </summary>
        private Tile _finish;

        /// <summary>
        /// _mapData must be set before GenerateGameCanvas, which reads every part of it.
        /// </summary>
        public GameWindow(MapData mapData)
        {
            InitializeComponent();
            _mapData = mapData;
            GenerateGameCanvas();
        }

        public void GenerateGameCanvas()
        {
            // add columns and rows to generate grid view correctly
            for (int i = 0; i < _mapData.SIRKA; i++)
            {
                GameCanvasGrid.ColumnDefinitions.Add(new ColumnDefinition());
            }
            for (int i = 0; i < _mapData.VYSKA; i++)
            {
                GameCanvasGrid.RowDefinitions.Add(new RowDefinition());
            }

            _tiles = Tile.CalculateTiles(_mapData.PLAN);
            // CIL counts from 1 with X the column and Y the row; Tile holds the row in X and the
            // column in Y, so the goal is shifted to zero and swapped to the cell RefreshStats checks.
            _finish = new Tile { Coord = new Coord { X = _mapData.CIL.Y - 1, Y = _mapData.CIL.X - 1 }, Type = TileType.Finish };
            // Added after the plan tiles, so a plan tile sharing the goal cell comes first in list
            // order.
            _tiles.Add(_finish);

            // Each tile yields a rectangle, followed by a label when its value is above zero.
            var uiTiles = Tile.GenerateUITiles(_tiles);
            foreach (var uiTile in uiTiles)
            {
                GameCanvasGrid.Children.Add(uiTile);
            }

            // This 100-unit size is replaced by WindowResize on each SizeChanged event.
            _playerObj = new Ellipse
            {
                Width = 100,
                Height = 100,
                Fill = Brushes.CadetBlue,
                Tag = "player"
            };
            _player = new Player
            {
                PacManData = _mapData.START,
                PlayerObject = _playerObj
            };
            
            // START's X and Y getters already subtract 1, so these are zero-based grid positions,
            // with Y as the row and X as the column.
            _player.PlayerObject.SetValue(Grid.RowProperty, _mapData.START.Y);
            _player.PlayerObject.SetValue(Grid.ColumnProperty, _mapData.START.X);
            // Added after the tiles so it draws over anything else in its cell.
            GameCanvasGrid.Children.Add(_player.PlayerObject);

            // Shows the starting energy and applies the start cell's tile, if there is one.
            RefreshStats();
        }

        /// <summary>
        /// Called after every real move. Empty cells change nothing, so energy changes only on
        /// food, walls and bombs, and each of those also takes 1 for the step.
        /// </summary>
        private void RefreshStats()
        {
            LabelEnergy.Content = _player.PacManData.E.ToString();
            int playerX = (int)_playerObj.GetValue(Grid.ColumnProperty);
            int playerY = (int)_playerObj.GetValue(Grid.RowProperty);
            // The lookup swaps coordinates because Tile stores the row in X; a cell with no tile
            // is treated as a fresh Empty tile.
            var cell = _tiles.FirstOrDefault(x => x.Coord.X == playerY && x.Coord.Y == playerX) == null 
                ? new Tile { Type = TileType.Empty} 
                : _tiles.First(x => x.Coord.X == playerY && x.Coord.Y == playerX);

            // Forces the goal tile even when a plan tile at that cell was found first.
            if (playerX == _mapData.CIL.X - 1 && playerY == _mapData.CIL.Y - 1)
                cell = _finish;

            // check for value and do stuff
            switch (cell.Type)
            {
                // Example: E 5 on a food of 3 gives 8, and the step then makes it 7. The tile and
                // its rectangle are removed so the food counts once.
                case TileType.Food:
                    _player.PacManData.E += cell.Value;
                    LabelEnergy.Content = _player.PacManData.E.ToString();
                    _tiles.Remove(cell);
                    // GetChildAt skips the player ellipse and returns the first other element in
                    // that cell, which is the tile's rectangle because it was added before its
                    // label.
                    var foodCell = GetChildAt(GameCanvasGrid, playerY, playerX);
                    GameCanvasGrid.Children.Remove(foodCell);
                    _player.PacManData.E -= 1;
                    break;
                case TileType.Wall:
                    // A wall with no digit costs all remaining energy. Example outside safe mode:
                    // E 5 on a wall of 2 gives 3, then 2 after the step. The wall stays, so each
                    // entry charges again.
                    var wallCost = cell.Value != 0 ? cell.Value : _player.PacManData.E;
                    _player.PacManData.E -= wallCost;
                    LabelEnergy.Content = _player.PacManData.E.ToString();
                    if (_safeMode)
                    {
                        // The cost was already subtracted above, so this checks whether the step's
                        // cost of one would leave less than 1; refusal hands back the cost plus two
                        // through UndoMovement.
                        var remaining = _player.PacManData.E - 1;
                        // A wall without a digit is always refused in safe mode.
                        if (remaining < 1 || cell.Value == 0)
                        {
                            // Returning here skips the step cost and the energy check below; the
                            // step back runs RefreshStats on the cell the player left, which
                            // applies that cell's type again.
                            UndoMovement(wallCost);
                            return;
                        }
                    }

                    _player.PacManData.E -= 1;
                    break;
                case TileType.Finish:
                    // Both answers close this window. Yes first opens a menu window and its file
                    // dialog, and the return skips the energy check.
                    var answer = MessageBox.Show("You've won.\r\nWould you like to load new game?", "Game over", MessageBoxButton.YesNo);
                    if (answer == MessageBoxResult.No)
                    {
                        Close();
                        return;
                    }

                    var window = new MainWindow();
                    window.Show();
                    window.StartNewGame();
                    this.Close();
                    return;
                case TileType.Bomb:
                    // Costed like a wall, but the bomb is removed once it goes off. Example: E 4
                    // on a bomb of 3 gives 1; safe mode refuses because 1 - 1 is below 1, and
                    // otherwise the step leaves 0 and the game ends.
                    var bombCost = cell.Value != 0 ? cell.Value : _player.PacManData.E;
                    _player.PacManData.E -= bombCost;
                    LabelEnergy.Content = _player.PacManData.E.ToString();
                    if (_safeMode)
                    {
                        var remaining = _player.PacManData.E - 1;
                        if (remaining < 1 || cell.Value == 0)
                        {
                            UndoMovement(bombCost);
                            return;
                        }
                    }
                    _tiles.Remove(cell);
                    var bombCell = GetChildAt(GameCanvasGrid, playerY, playerX);
                    GameCanvasGrid.Children.Remove(bombCell);
                    _player.PacManData.E -= 1;
                    break;
            }
            LabelEnergy.Content = _player.PacManData.E.ToString();

            // Reached after every applied tile, including the zero left by a digitless wall or
            // bomb outside safe mode.
            if (_player.PacManData.E < 1)
            {
                var answer = MessageBox.Show("You're out of energy.\r\nWould you like to restart?", "Game over", MessageBoxButton.YesNo);
                if (answer == MessageBoxResult.No)
                {
                    Close();
                    return;
                }

                // Yes replaces this window with a menu window that opens its map file dialog at
                // once.
                var window = new MainWindow();
                window.Show();
                window.StartNewGame();
                this.Close();
            }
        }

        /// <summary>
        /// Refunds the tile's cost plus two, then steps back through Move, so the usual edge check
        /// and RefreshStats apply; _lastDirection stays reversed afterwards.
        /// </summary>
        private void UndoMovement(int cost)
        {
            _player.PacManData.E += cost + 2;
            // Reversing _lastDirection points it back at the cell the player came from.
            switch (_lastDirection)
            {
                case Direction.East:
                    _lastDirection = Direction.West;
                    break;
                case Direction.North:
                    _lastDirection = Direction.South;
                    break;
                case Direction.West:
                    _lastDirection = Direction.East;
                    break;
                case Direction.South:
                    _lastDirection = Direction.North;
                    break;
            }
            Move();
        }

        /// <summary>
        /// Returns to the menu without opening a file dialog, unlike NewGameButton_Click.
        /// </summary>
        private void ButtonQuit_Click(object sender, RoutedEventArgs e)
        {
            var result = MessageBox.Show("Would you like to exit the game?\r\nGame progress will be lost.", "PacMan", MessageBoxButton.YesNo);
            if (result == MessageBoxResult.No)
                return;
            var window = new MainWindow();
            window.Show();
            this.Close();
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e) => WindowResize();
        /// <summary>
        /// Sizes the ellipse from the smaller of the first column's width and the first row's
        /// height, less 20. Example: 60 by 80 gives 40; a 15-wide cell gives -5, which Math.Abs
        /// turns into 5 because Width cannot be negative.
        /// </summary>
        private void WindowResize()
        {
            var size = GameCanvasGrid.ColumnDefinitions[0].ActualWidth < GameCanvasGrid.RowDefinitions[0].ActualHeight ? GameCanvasGrid.ColumnDefinitions[0].ActualWidth : GameCanvasGrid.RowDefinitions[0].ActualHeight;
            size -= 20;
            _player.PlayerObject.Width = Math.Abs(size);
            _player.PlayerObject.Height = Math.Abs(size);
        }

        /// <summary>
        /// As a preview event it reaches the window before focused controls such as the buttons
        /// handle the key.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Up:
                    _lastDirection = Direction.North;
                    break;
                case Key.Down:
                    _lastDirection = Direction.South;
                    break;
                case Key.Left:
                    _lastDirection = Direction.West;
                    break;
                case Key.Right:
                    _lastDirection = Direction.East;
                    break;
                default: return;
            }

            // Only the arrow keys get here, so each of their presses moves one step.
            Move();
        }

        private void Move()
        {
            // The starting cell is recorded so a real step can be told apart from a blocked one.
            var row = (int)_playerObj.GetValue(Grid.RowProperty);
            var column = (int)_playerObj.GetValue(Grid.ColumnProperty);
            switch (_lastDirection)
            {
                case Direction.North:
                    // Moves off the edge are ignored, and RefreshStats does not run, so the current
                    // cell's effect is not applied again.
                    if ((int)_playerObj.GetValue(Grid.RowProperty) != 0)
                    {
                        _playerObj.SetValue(Grid.RowProperty, (int)_playerObj.GetValue(Grid.RowProperty) - 1);
                    }
                    break;
                case Direction.South:
                    // The bottom edge is row VYSKA - 1, and the east edge below is column SIRKA -
                    // 1.
                    if ((int)_playerObj.GetValue(Grid.RowProperty) != _mapData.VYSKA - 1)
                    {
                        _playerObj.SetValue(Grid.RowProperty, (int)_playerObj.GetValue(Grid.RowProperty) + 1);
                    }
                    break;
                case Direction.West:
                    if ((int)_playerObj.GetValue(Grid.ColumnProperty) != 0)
                    {
                        _playerObj.SetValue(Grid.ColumnProperty, (int)_playerObj.GetValue(Grid.ColumnProperty) - 1);
                    }
                    break;
                case Direction.East:
                    if ((int)_playerObj.GetValue(Grid.ColumnProperty) != _mapData.SIRKA - 1)
                    {
                        _playerObj.SetValue(Grid.ColumnProperty, (int)_playerObj.GetValue(Grid.ColumnProperty) + 1);
                    }
                    break;
                default: break;
            }

            if (row == (int)_playerObj.GetValue(Grid.RowProperty) && column == (int)_playerObj.GetValue(Grid.ColumnProperty))
                return;
            RefreshStats();
        }

        /// <summary>
        /// Asks first, then replaces this window with a menu window that opens the map file dialog
        /// right away.
        /// </summary>
        private void NewGameButton_Click(object sender, RoutedEventArgs e)
        {
            var result = MessageBox.Show("Would you like to start new game?\r\nGame progress will be lost.", "PacMan", MessageBoxButton.YesNo);
            if (result == MessageBoxResult.No)
                return;
            var window = new MainWindow();
            window.Show();
            window.StartNewGame();
            this.Close();
        }

        /// <summary>
        /// Scans the grid's children in insertion order for the first element at that row and
        /// column that is not the ellipse tagged "player", and returns null if none is found.
        /// </summary>
        private static UIElement GetChildAt(Grid grid, int row, int column)
        {
            foreach (UIElement cell in grid.Children)
            {
                if (Grid.GetRow(cell) == row && Grid.GetColumn(cell) == column)
                {
                    if (((dynamic)cell).Tag != "player")
                        return cell;
                }
            }
            return null;
        }

        /// <summary>
        /// Toggles whether RefreshStats refuses steps onto walls and bombs that would leave energy
        /// below 1; the button text shows the current state.
        /// </summary>
        private void ButtonSafeMode_Click(object sender, RoutedEventArgs e)
        {
            _safeMode = !_safeMode;
            ButtonSafeMode.Content = _safeMode ? "Safe mode: ON" : "Safe mode: OFF";
        }
    }
}
