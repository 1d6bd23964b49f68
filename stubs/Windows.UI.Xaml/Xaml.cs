// Stand-in of UWP's Windows.UI.Xaml, with the console as the app's window.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Windows.ApplicationModel.Activation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace Windows.Foundation
{
    internal struct Point
    {
    }
}

namespace Windows.UI.Xaml.Navigation
{
    internal class NavigationEventArgs
    {
    }
}

namespace Windows.ApplicationModel.Activation
{
    public class LaunchActivatedEventArgs
    {
    }
}

namespace Windows.UI
{
    public record struct Color(byte A, byte R, byte G, byte B);

    public static class Colors
    {
        public static readonly Color DeepSkyBlue = new(255, 0, 191, 255);
        public static readonly Color LightGreen = new(255, 144, 238, 144);
        public static readonly Color LightGray = new(255, 211, 211, 211);
    }
}

namespace Windows.UI.Xaml.Media
{
    public class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) => Color = color;
        public Color Color { get; set; }
    }
}

namespace Windows.UI.Xaml.Input
{
    public class TappedRoutedEventArgs : RoutedEventArgs
    {
    }

    public delegate void TappedEventHandler(object sender, TappedRoutedEventArgs e);
}

namespace Windows.UI.Xaml
{
    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public class RoutedEventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class UIElement
    {
        public Visibility Visibility { get; set; }
        public event TappedEventHandler Tapped;

        internal void RaiseTapped() => Tapped?.Invoke(this, new TappedRoutedEventArgs());
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public FrameworkElement Parent { get; internal set; }

        internal virtual IEnumerable<FrameworkElement> Items => [];

        internal IEnumerable<FrameworkElement> Tree() => Items.SelectMany(item => item.Tree()).Prepend(this);

        public object FindName(string name) => Tree().FirstOrDefault(element => element.Name == name);
    }

    public class Application
    {
        protected virtual void OnLaunched(LaunchActivatedEventArgs args)
        {
        }

        /// <summary>
        /// Unlike UWP, attribute values that start with a brace, such as bindings, are ignored.
        /// Child elements whose type is not found in Windows.UI.Xaml.Controls are dropped along
        /// with everything under them.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator) =>
            Load(component, component, XDocument.Load(AppContext.BaseDirectory + resourceLocator.AbsolutePath).Root);

        private static void Load(object component, object target, XElement element)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                EventInfo handler = target.GetType().GetEvent(name);
                PropertyInfo property = target.GetType().GetProperty(name);
                if (name == "Name")
                {
                    component.GetType().GetField(attribute.Value, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, target);
                }
                if (handler != null)
                {
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, component, attribute.Value));
                }
                else if (property != null && !attribute.Value.StartsWith('{'))
                {
                    property.SetValue(target, Convert.ChangeType(attribute.Value, property.PropertyType, CultureInfo.InvariantCulture));
                }
            }
            foreach (XElement child in element.Elements())
            {
                Type type = Type.GetType("Windows.UI.Xaml.Controls." + child.Name.LocalName);
                if (type != null)
                {
                    FrameworkElement item = (FrameworkElement)Activator.CreateInstance(type);
                    Load(component, item, child);
                    if (target is Panel panel)
                    {
                        panel.Children.Add(item);
                    }
                    else
                    {
                        ((Page)target).Content = item;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike UWP's Application.Start, which keeps a message loop running until the app exits,
        /// this stub runs the launch and then executes each console input line as a command: show,
        /// click, set, tap, or sleep with a number of milliseconds. It returns once input ends and
        /// the dispatcher counts no started operation still open.
        /// </summary>
        public static void Start(Func<object, Application> callback)
        {
            Dispatcher dispatcher = new Dispatcher();
            Window.Current = new Window();
            dispatcher.Run(() => callback(null).OnLaunched(null));
            for (string line; (line = Console.ReadLine()) != null;)
            {
                if (line.StartsWith("sleep "))
                {
                    Thread.Sleep(int.Parse(line.Substring(6)));
                }
                else
                {
                    dispatcher.Run(() => Window.Current.Execute(line));
                }
            }
            while (Volatile.Read(ref dispatcher.operations) > 0)
            {
                Thread.Sleep(10);
            }
        }
    }

    internal sealed class Dispatcher : SynchronizationContext
    {
        internal int operations;

        /// <summary>
        /// Posted work runs on a thread-pool thread under this dispatcher's lock, not queued to a
        /// single UI thread as in UWP.
        /// </summary>
        public override void Post(SendOrPostCallback callback, object state) => ThreadPool.QueueUserWorkItem(_ => Run(() => callback(state)));

        public override void OperationStarted() => Interlocked.Increment(ref operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        internal void Run(Action action)
        {
            lock (this)
            {
                SynchronizationContext previous = Current;
                SetSynchronizationContext(this);
                action();
                SetSynchronizationContext(previous);
            }
        }
    }

    public sealed class Window
    {
        public static Window Current { get; internal set; }
        public FrameworkElement Content { get; set; }

        /// <summary>
        /// Activating prints the board and the row of buttons to the console instead of showing a
        /// window.
        /// </summary>
        public void Activate() => Print();

        internal void Execute(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            object element = Content.FindName(words.ElementAtOrDefault(1));
            switch (words.FirstOrDefault())
            {
                case "show":
                    Print();
                    break;
                case "click" when element is Button button && button.IsEnabled:
                    button.RaiseClick();
                    break;
                case "set" when element is Slider slider:
                    slider.Value = double.Parse(words[2], CultureInfo.InvariantCulture);
                    break;
                case "tap" when element is VariableSizedWrapGrid grid:
                    grid.Layout().ElementAtOrDefault(int.Parse(words[2]))?.ElementAtOrDefault(int.Parse(words[3]))?.RaiseTapped();
                    break;
            }
        }

        private void Print()
        {
            foreach (VariableSizedWrapGrid grid in Content.Tree().OfType<VariableSizedWrapGrid>())
            {
                foreach (FrameworkElement[] row in grid.Layout())
                {
                    foreach (Panel cell in row)
                    {
                        Color color = (cell.Background as SolidColorBrush).Color;
                        Console.Write($"\e[48;2;{color.R};{color.G};{color.B}m  ");
                    }
                    Console.WriteLine("\e[0m");
                }
            }
            Console.WriteLine(string.Join(" ", Content.Tree().OfType<Button>().Select(button => button.IsEnabled ? $"[{button.Content}]" : $"({button.Content})")));
        }
    }
}

namespace Windows.UI.Xaml.Controls
{
    public class UIElementCollection(Panel owner) : Collection<FrameworkElement>
    {
        protected override void InsertItem(int index, FrameworkElement item)
        {
            item.Parent = owner;
            base.InsertItem(index, item);
        }
    }

    public class Panel : FrameworkElement
    {
        public Panel() => Children = new UIElementCollection(this);

        public Brush Background { get; set; }
        public UIElementCollection Children { get; }

        internal override IEnumerable<FrameworkElement> Items => Children;
    }

    public class StackPanel : Panel
    {
    }

    public class Grid : Panel
    {
    }

    public class VariableSizedWrapGrid : Panel
    {
        public double ItemWidth { get; set; }
        public double ItemHeight { get; set; }
        public int MaximumRowsOrColumns { get; set; }

        internal IEnumerable<FrameworkElement[]> Layout()
        {
            List<FrameworkElement> visible = Children.Where(child => child.Visibility == Visibility.Visible).ToList();
            int rows = (int)Math.Min(MaximumRowsOrColumns, Math.Round(Height / ItemHeight));
            return Enumerable.Range(0, rows).Select(row => visible.Where((child, index) => index % rows == row).ToArray());
        }
    }

    public class Page : FrameworkElement
    {
        public FrameworkElement Content { get; set; }

        internal override IEnumerable<FrameworkElement> Items => [Content];
    }

    public class Button : FrameworkElement
    {
        public object Content { get; set; }
        public bool IsEnabled { get; set; } = true;
        public event RoutedEventHandler Click;

        internal void RaiseClick() => Click?.Invoke(this, new RoutedEventArgs());
    }

    public class Slider : FrameworkElement
    {
        private double value;

        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public double Value
        {
            get => value;
            set => this.value = Math.Clamp(value, Minimum, Maximum);
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }
}
