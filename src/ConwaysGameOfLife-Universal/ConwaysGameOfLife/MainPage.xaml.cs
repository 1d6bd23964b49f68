/*
 * Drives the simulation on a fixed pool of cells in mainGrid. Start/Stop, Step, Clear, Randomize
 * and resize all act on shared loop and run flags. Each Tick waits one frame, then flips every
 * cell the rules select and lets the flipped cells update their neighbours' counts. Resizing
 * collapses the cells that are not used, and always clears the board first.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using System.Collections.Generic;

namespace ConwaysGameOfLife
{
    public sealed partial class MainPage : Page
    {
        private List<Cell> changingCells;
        private readonly Random rand = new Random();

        /// <summary>
        /// Whether Tick keeps scheduling itself after each generation.
        /// </summary>
        private bool loop = false;
        /// <summary>
        /// Generation token: Start/Stop and Clear increment it, which cancels any Tick still
        /// waiting on its delay.
        /// </summary>
        private int run;

        public MainPage()
        {
            this.InitializeComponent();
            PopulateGrid();
        }

        public async void Tick()
        {
            // If run changes during the delay, this pending tick returns without touching the
            // board.
            int current = run;
            await Task.Delay(1000 / (int)fpsSlider.Value);
            if (current != run)
            {
                return;
            }

            // Selects all cells to flip before any flips, so the counts for this whole generation
            // are read before NotifyNeighbors changes them. A live cell with fewer than 2 or more
            // than 3 neighbours dies, and a dead cell with exactly 3 is born.
            changingCells = mainGrid.Children.Where(c => (c as Cell).IsAlive && (((c as Cell).LivingNeighbors < 2) || ((c as Cell).LivingNeighbors > 3)) || (!(c as Cell).IsAlive && (c as Cell).LivingNeighbors == 3)).Cast<Cell>().ToList();
            for (int i = 0; i < changingCells.Count(); i++)
            {
                changingCells[i].IsAlive = !changingCells[i].IsAlive;
                changingCells[i].NotifyNeighbors();
            }

            if (!loop)
            {
                return;
            }

            Tick();
        }

        private void PopulateGrid()
        {
            // Creates 10000 cells once; resizing only shows or hides them.
            for (int i = 0; i < 10000; i++)
            {
                mainGrid.Children.Add(new Cell());
            }

            // Applies the initial slider sizes and layout.
            UpdateSizeClick(null, null);
        }

        private void StartStopClick(object sender, RoutedEventArgs e)
        {
            loop = !loop;
            run++;
            startButton.Content = loop ? "Stop" : "Start";
            stepButton.IsEnabled = !loop;
            if (loop)
            {
                Tick();
            }
        }

        private void StepClick(object sender, RoutedEventArgs e)
        {
            // Runs one generation and keeps it from chaining into further ticks.
            loop = false;
            Tick();
        }

        private void ClearClick(object sender, RoutedEventArgs e)
        {
            loop = false;
            run++;
            startButton.Content = "Start";
            stepButton.IsEnabled = true;
            // Resets every cell that was ever touched. Setting IsAlive first creates the light
            // green brush, which is then recoloured light gray, so the cell returns to its
            // untouched look.
            foreach (Cell c in mainGrid.Children.Where(c => (c as Cell).IsAlive || ((c as Cell).Background as SolidColorBrush).Color == Colors.LightGreen || (c as Cell).LivingNeighbors != 0))
            {
                c.IsAlive = false;
                (c.Background as SolidColorBrush).Color = Colors.LightGray;
                c.LivingNeighbors = 0;
            }
        }

        private void RandomizeClick(object sender, RoutedEventArgs e)
        {
            ClearClick(sender, e);
            // Each visible cell has a 1 in 10 chance, from rand.Next(0, 10) == 0, of being made
            // alive.
            foreach (Cell c in mainGrid.Children.Where(c => c.Visibility == Visibility.Visible && rand.Next(0, 10) == 0))
            {
                c.IsAlive = true;
                c.NotifyNeighbors();
            }
        }

        private void UpdateSizeClick(object sender, RoutedEventArgs e)
        {
            ClearClick(sender, e);
            // Example: width 50, height 100 and an 800 by 800 play area give rowsColumns 100, a
            // grid of 400 by 800, and items 400 / 50 = 8 square, so Cell computes 800 / 8 = 100
            // rows.
            int rowsColumns = (int)Math.Max(widthSlider.Value, heightSlider.Value);
            mainGrid.MaximumRowsOrColumns = rowsColumns;
            mainGrid.Width = playArea.Width * widthSlider.Value / rowsColumns;
            mainGrid.Height = playArea.Height * heightSlider.Value / rowsColumns;
            mainGrid.ItemWidth = mainGrid.Width / widthSlider.Value;
            mainGrid.ItemHeight = mainGrid.ItemWidth;
            // Only the first width times height children stay visible; the rest are collapsed.
            foreach (Cell c in mainGrid.Children.Where(c => mainGrid.Children.IndexOf(c) >= widthSlider.Value * heightSlider.Value && c.Visibility == Visibility.Visible))
            {
                c.Visibility = Visibility.Collapsed;
            }
            foreach (Cell c in mainGrid.Children.Where(c => mainGrid.Children.IndexOf(c) < widthSlider.Value * heightSlider.Value && c.Visibility == Visibility.Collapsed))
            {
                c.Visibility = Visibility.Visible;
            }
        }
    }
}
