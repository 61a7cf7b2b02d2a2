/*
 * Lets the player pick a JSON map file, reads it into MapData with Newtonsoft.Json and hands it to
 * a new GameWindow before closing the menu. GameWindow also creates this window and calls
 * StartNewGame to restart.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using BRASAZA.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;

namespace BRASAZA
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        public void StartNewGame()
        {
            // initialize file dialog
            var dialog = new OpenFileDialog();
            dialog.Filter = "Json file format (*.json)|*.json";

            // Cancelling the dialog leaves the menu open with nothing loaded.
            if (dialog.ShowDialog() == true)
            {
                var file = File.ReadAllText(dialog.FileName);
                MapData data;
                // Only deserialization is guarded; a failure shows its message and keeps the menu
                // open.
                try
                {
                    data = JsonConvert.DeserializeObject<MapData>(file);
                }
                catch (Exception ex)
                {
                    MessageBox.Show($"There was an error reading the file.\r\nDetails:\r\n\r\n{ex.Message}", "Error", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.No);
                    return;
                }

                var window = new GameWindow(data);
                window.Show();
                this.Close();
            }
        }

        private void BtnStartGame_Click(object sender, RoutedEventArgs e) => StartNewGame();
    }
}
