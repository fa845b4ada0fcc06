// Stand-in for the Silverlight 4 runtime (a host program that is not rebuilt here): the
// application, element and control types, with only the members that the project calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace System.Windows
{
    public enum MessageBoxResult { None = 0, OK = 1 }

    public static class MessageBox
    {
        /// <summary>The host's dialog: the text goes to standard output and the answer is OK.</summary>
        public static MessageBoxResult Show(string messageBoxText)
        {
            Console.WriteLine(messageBoxText);
            return MessageBoxResult.OK;
        }
    }

    public struct Point
    {
        public Point(double x, double y) : this()
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0},{1}", X, Y);
        }
    }

    public struct Size
    {
        public Size(double width, double height) : this()
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }
        public double Height { get; set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0},{1}", Width, Height);
        }
    }

    public abstract class DependencyObject
    {
    }

    public abstract class UIElement : DependencyObject
    {
        public Effect Effect { get; set; }

        /// <summary>The elements directly below this one in the tree.</summary>
        internal virtual IEnumerable<UIElement> VisualChildren()
        {
            return Enumerable.Empty<UIElement>();
        }

        /// <summary>This element and every element below it, depth first.</summary>
        internal IEnumerable<UIElement> SelfAndDescendants()
        {
            return new[] { this }.Concat(VisualChildren().SelectMany(child => child.SelfAndDescendants()));
        }
    }

    public abstract class FrameworkElement : UIElement
    {
        protected FrameworkElement()
        {
            Width = double.NaN;
            Height = double.NaN;
        }

        public double Width { get; set; }
        public double Height { get; set; }
        public string Name { get; set; }

        public event RoutedEventHandler Loaded;

        /// <summary>The element of that name in the tree from here down, or null.</summary>
        public object FindName(string name)
        {
            return SelfAndDescendants().OfType<FrameworkElement>().FirstOrDefault(element => element.Name == name);
        }

        internal void OnLoaded()
        {
            if (Loaded != null) Loaded(this, new RoutedEventArgs());
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
}

namespace System.Windows.Controls
{
    public abstract class Control : FrameworkElement
    {
    }

    public class UserControl : Control
    {
        public UIElement Content { get; set; }

        internal override IEnumerable<UIElement> VisualChildren()
        {
            return Content == null ? base.VisualChildren() : new[] { Content };
        }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void OnClick()
        {
            if (Click != null) Click(this, new RoutedEventArgs());
        }
    }

    /// <summary>The sdk's Label.</summary>
    public class Label : ContentControl
    {
    }

    public class ComboBox : Control
    {
        private int selectedIndex = -1;

        public ComboBox()
        {
            Items = new List<object>();
        }

        public List<object> Items { get; private set; }

        public event SelectionChangedEventHandler SelectionChanged;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value == selectedIndex) return;
                selectedIndex = value;
                // Unlike Silverlight's SelectionChangedEventArgs, these arguments carry no
                // AddedItems or RemovedItems, so a handler learns the change only from the
                // ComboBox itself.
                if (SelectionChanged != null) SelectionChanged(this, new SelectionChangedEventArgs());
            }
        }
    }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public abstract class Panel : FrameworkElement
    {
        protected Panel()
        {
            Children = new List<UIElement>();
        }

        public List<UIElement> Children { get; private set; }

        internal override IEnumerable<UIElement> VisualChildren()
        {
            return Children;
        }
    }

    public class Grid : Panel
    {
    }

    /// <summary>The browser's save dialog: asks for the file name on standard input; an empty line cancels.</summary>
    public sealed class SaveFileDialog
    {
        private string fileName;

        public string Filter { get; set; }

        /// <summary>
        /// There is no check that a user action opened the dialog. Silverlight throws a
        /// SecurityException when ShowDialog is not called from a user-initiated event.
        /// </summary>
        public bool? ShowDialog()
        {
            Console.WriteLine("Save as (" + Filter + "):");
            fileName = Console.ReadLine();
            return !string.IsNullOrEmpty(fileName);
        }

        public Stream OpenFile()
        {
            return File.Create(fileName);
        }
    }
}

namespace System.Windows.Shapes
{
    public abstract class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }
    }

    public sealed class Rectangle : Shape
    {
    }
}

namespace System.Windows.Ink
{
    public sealed class Stroke
    {
    }
}

namespace System.Windows.Media.Animation
{
    public sealed class Storyboard
    {
    }
}
