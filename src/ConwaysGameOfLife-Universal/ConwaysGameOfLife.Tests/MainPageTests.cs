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

        [Fact]
        public void LaunchShowsFiftyByFiftyBoardOfLightGrayCells()
        {
            VariableSizedWrapGrid grid = Run("");

            Assert.Equal(2500, grid.Children.Count(c => c.Visibility == Visibility.Visible));
            Assert.All(grid.Children.Skip(2500), c => Assert.Equal(Visibility.Collapsed, c.Visibility));
            Assert.All(grid.Children.Cast<Cell>(), c => Assert.Equal(Colors.LightGray, ColorOf(c)));
        }
    }
}
