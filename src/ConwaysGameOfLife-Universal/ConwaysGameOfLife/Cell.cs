/*
 * A tappable square of the Game of Life board that colours itself by state and keeps a running
 * count of its living neighbours. Each state flip pushes +1 or -1 to the neighbours' counts
 * instead of recounting them. Row, column and neighbour lookups come from the cell's index in its
 * parent VariableSizedWrapGrid, read column by column.
 */
using System;
using Windows.UI;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Input;

namespace ConwaysGameOfLife
{
    public class Cell : StackPanel
    {
        private bool isAlive;
        public bool IsAlive
        {
            get => isAlive;
            // A cell that was never set stays light gray; after that, alive paints deep sky blue
            // and dead paints light green, so cells that have died stay visible.
            set => Background = new SolidColorBrush((isAlive = value) ? Colors.DeepSkyBlue : Colors.LightGreen);
        }
        /// <summary>
        /// Kept current only by neighbours' NotifyNeighbors calls, so every state flip must be
        /// followed by exactly one NotifyNeighbors.
        /// </summary>
        public int LivingNeighbors { get; set; }

        public Cell()
        {
            Background = new SolidColorBrush(Colors.LightGray);
            Tapped += ToggleState;
        }

        public void ToggleState(object sender, TappedRoutedEventArgs e)
        {
            if (sender is Cell c)
            {
                c.IsAlive = !c.IsAlive;
                c.NotifyNeighbors();
            }
        }

        public void NotifyNeighbors()
        {
            int rows = (int)Math.Round(((Parent as VariableSizedWrapGrid).Height / (Parent as VariableSizedWrapGrid).ItemHeight));
            int columns = (int)Math.Round(((Parent as VariableSizedWrapGrid).Width / (Parent as VariableSizedWrapGrid).ItemWidth));

            int row = GetRow();
            int column = GetColumn();

            for (int rowModifier = -1; rowModifier <= 1; rowModifier++)
            {
                for (int columnModifier = -1; columnModifier <= 1; columnModifier++)
                {
                    // Skips the cell itself and any offset outside the grid, so edge cells reach
                    // fewer than eight neighbours and the board does not wrap.
                    if ((rowModifier == 0 && columnModifier == 0) || row + rowModifier < 0 || row + rowModifier > rows - 1 || column + columnModifier < 0 || column + columnModifier > columns - 1)
                    {
                        continue;
                    }

                    // Adds 1 because this cell just became alive, or subtracts 1 because it just
                    // died.
                    GetGridCell(Parent as VariableSizedWrapGrid, row + rowModifier, column + columnModifier).LivingNeighbors += IsAlive ? 1 : -1;
                }
            }
        }

        public static Cell GetGridCell(VariableSizedWrapGrid parentGrid, int row, int column)
        {
            int rows = (int)Math.Round(parentGrid.Height / parentGrid.ItemHeight);
            // Children are indexed column-major: with 50 rows, row 3 of column 2 is child 2 * 50 +
            // 3 = 103.
            return parentGrid.Children[column * rows + row] as Cell;
        }

        public int GetRow()
        {
            int rows = (int)Math.Round(((Parent as VariableSizedWrapGrid).Height / (Parent as VariableSizedWrapGrid).ItemHeight));
            // Inverse of GetGridCell: child 103 with 50 rows gives row 103 % 50 = 3, and GetColumn
            // gives 103 / 50 = 2.
            return (Parent as VariableSizedWrapGrid).Children.IndexOf(this) % rows;
        }

        public int GetColumn()
        {
            int rows = (int)Math.Round(((Parent as VariableSizedWrapGrid).Height / (Parent as VariableSizedWrapGrid).ItemHeight));
            return (Parent as VariableSizedWrapGrid).Children.IndexOf(this) / rows;
        }
    }
}
