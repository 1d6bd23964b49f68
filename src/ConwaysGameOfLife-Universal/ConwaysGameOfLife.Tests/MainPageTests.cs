/*
 * Drives the page end to end by script: Run puts the script on console input, starts the
 * application and, once every line has run, returns the grid named mainGrid. Script lines tap a
 * grid position, click a button or set a slider. Each test then checks the cells' liveness,
 * neighbor counts, colors and visibility through the Alive and AssertCleared helpers.
 */
using System;
using System.IO;
using System.Linq;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Xunit;

namespace ConwaysGameOfLife.Tests
{
    public class MainPageTests
    {
        private static VariableSizedWrapGrid Run(string script)
        {
            Console.SetIn(new StringReader(script));
            Application.Start(p => new App());
            return (Window.Current.Content as MainPage).FindName("mainGrid") as VariableSizedWrapGrid;
        }

        private static Color ColorOf(Cell cell) => (cell.Background as SolidColorBrush).Color;

        private static (int, int)[] Alive(VariableSizedWrapGrid grid) => grid.Children.Cast<Cell>().Where(c => c.IsAlive && c.Visibility == Visibility.Visible).Select(c => (c.GetRow(), c.GetColumn())).ToArray();

        private static void AssertCleared(VariableSizedWrapGrid grid) => Assert.All(grid.Children.Cast<Cell>(), c => Assert.True(!c.IsAlive && c.LivingNeighbors == 0 && ColorOf(c) == Colors.LightGray));

        [Fact]
        public void LaunchShowsFiftyByFiftyBoardOfLightGrayCells()
        {
            VariableSizedWrapGrid grid = Run("");

            Assert.Equal(2500, grid.Children.Count(c => c.Visibility == Visibility.Visible));
            AssertCleared(grid);
        }

        [Fact]
        public void TapBringsCellToLifeAndTapAgainKillsIt()
        {
            VariableSizedWrapGrid grid = Run("tap mainGrid 0 0\ntap mainGrid 10 10\ntap mainGrid 10 10\n");

            Assert.Equal(new[] { (0, 0) }, Alive(grid));
            Assert.Equal(Colors.DeepSkyBlue, ColorOf(Cell.GetGridCell(grid, 0, 0)));
            Assert.Equal(Colors.LightGreen, ColorOf(Cell.GetGridCell(grid, 10, 10)));
            // A lone live cell in the corner (0, 0) has only three neighbors, so exactly three
            // cells count one, which also shows that the board does not wrap around.
            Assert.Equal(new[] { 1, 1, 1 }, grid.Children.Cast<Cell>().Select(c => c.LivingNeighbors).Where(n => n != 0));
        }

        [Fact]
        public void StepTurnsBlinker()
        {
            VariableSizedWrapGrid grid = Run("tap mainGrid 10 9\ntap mainGrid 10 10\ntap mainGrid 10 11\nclick stepButton\n");

            // A horizontal blinker in row 10, columns 9 to 11, becomes a vertical one in column
            // 10, rows 9 to 11.
            Assert.Equal(new[] { (9, 10), (10, 10), (11, 10) }, Alive(grid));
        }

        [Fact]
        public void StartRunsGenerationsUntilStop()
        {
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            VariableSizedWrapGrid grid = Run("tap mainGrid 10 10\ntap mainGrid 11 11\ntap mainGrid 11 12\ntap mainGrid 12 11\nclick startButton\nshow\nsleep 3000\nclick startButton\ntap mainGrid 40 40\nshow\n");

            Assert.Equal(9, Alive(grid).Length);
            // Print writes disabled buttons in parentheses, so while the board runs, Stop shows as
            // enabled and Step as disabled.
            Assert.Contains("[Stop] (Step)", output.ToString());
            Assert.EndsWith("[Start] [Step] [Clear] [Update Size]" + Environment.NewLine, output.ToString());
        }

        [Fact]
        public void ClearKillsEveryCell()
        {
            AssertCleared(Run("tap mainGrid 3 3\ntap mainGrid 3 3\ntap mainGrid 3 4\nclick clearButton\n"));
        }

        [Fact]
        public void UpdateSizeResizesBoardAndItsEdges()
        {
            VariableSizedWrapGrid grid = Run("set widthSlider 20\nset heightSlider 30\nclick updateButton\ntap mainGrid 29 17\ntap mainGrid 29 18\ntap mainGrid 29 19\nclick stepButton\n");

            // A 20 by 30 board gives 600 visible cells, and the blinker on the bottom row 29 loses
            // its lower cell because row 30 is off the board.
            Assert.Equal(600, grid.Children.Count(c => c.Visibility == Visibility.Visible));
            Assert.Equal(new[] { (28, 18), (29, 18) }, Alive(grid));
        }

        [Fact]
        public void RandomizeBringsVisibleCellsToLifeWithRightCounts()
        {
            VariableSizedWrapGrid grid = Run("click randomizeButton\n");
            (int, int)[] alive = Alive(grid);

            Assert.InRange(alive.Length, 150, 350);
            for (int i = 0; i < 2500; i++)
            {
                // Child i sits at row i % 50 and column i / 50, so child 51 is at (1, 1). Its
                // count must equal the number of live cells at Chebyshev distance one from it.
                Assert.Equal(alive.Count(a => Math.Max(Math.Abs(a.Item1 - i % 50), Math.Abs(a.Item2 - i / 50)) == 1), (grid.Children[i] as Cell).LivingNeighbors);
            }
        }
    }
}
