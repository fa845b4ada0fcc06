// Stand-in for the Silverlight 4 runtime (a host program that is not rebuilt here): the
// application, element and control types, with only the members that the project calls.
using System;
using System.Collections.Generic;
using System.Globalization;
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
    }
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
