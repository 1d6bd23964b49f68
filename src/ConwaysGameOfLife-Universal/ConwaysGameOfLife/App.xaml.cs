using System.Diagnostics.CodeAnalysis;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace ConwaysGameOfLife
{
    public sealed partial class App : Application
    {
        public App()
        {
            this.InitializeComponent();
        }
    }
}
