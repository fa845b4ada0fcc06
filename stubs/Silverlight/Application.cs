// Stand-in for the Silverlight 4 runtime (a host program that is not rebuilt here): the
// application, its resources, the plainest XAML loader that the project's pages need, the
// dispatcher and the browser window.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Windows.Threading;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }

        public event StartupEventHandler Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>A resource of a component URI such as "/VideoCapture;component/Desert.jpg", or null.</summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string[] parts = uriResource.OriginalString.TrimStart('/').Split(";component/");
            Stream stream = Assembly.Load(parts[0]).GetManifestResourceStream(parts[1]);
            return stream == null ? null : new StreamResourceInfo(stream, null);
        }

        /// <summary>Builds the component's tree from its XAML: the root element is the component itself.</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Load(component, XElement.Load(GetResourceStream(resourceLocator).Stream), component);
        }

        internal void OnStartup()
        {
            if (Startup != null) Startup(this, new StartupEventArgs());
        }

        internal void OnExit()
        {
            if (Exit != null) Exit(this, EventArgs.Empty);
        }

        /// <summary>Raises UnhandledException and tells whether a handler marked it handled.</summary>
        internal bool OnUnhandledException(Exception exception)
        {
            ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs(exception, false);
            if (UnhandledException != null) UnhandledException(this, e);
            return e.Handled;
        }

        /// <summary>
        /// Sets x:Name, the attributes whose property is a string, a double or an object, and the
        /// event attributes, then adds the child elements. What only the renderer uses (Margin,
        /// alignments, Background, d: and mc:) and property elements are skipped.
        /// </summary>
        private static void Load(object target, XElement element, object component)
        {
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                string name = attribute.Name.LocalName;
                if (attribute.Name == Xaml + "Name") ((FrameworkElement)target).Name = attribute.Value;
                if (attribute.Name.Namespace != XNamespace.None) continue;
                EventInfo handler = target.GetType().GetEvent(name);
                PropertyInfo property = target.GetType().GetProperty(name);
                if (handler != null)
                {
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, component, attribute.Value));
                }
                else if (property != null && property.PropertyType == typeof(double))
                {
                    property.SetValue(target, double.Parse(attribute.Value, CultureInfo.InvariantCulture));
                }
                else if (property != null && (property.PropertyType == typeof(string) || property.PropertyType == typeof(object)))
                {
                    property.SetValue(target, attribute.Value);
                }
            }
            foreach (XElement childElement in element.Elements().Where(e => !e.Name.LocalName.Contains('.')))
            {
                UIElement child = (UIElement)Activator.CreateInstance(TypeOf(childElement.Name));
                Load(child, childElement, component);
                Panel panel = target as Panel;
                if (panel != null) panel.Children.Add(child);
                else ((UserControl)target).Content = child;
            }
        }

        /// <summary>clr-namespace:N;assembly=A names a type of A; the presentation and sdk namespaces name this runtime's controls.</summary>
        private static Type TypeOf(XName name)
        {
            if (name.NamespaceName.StartsWith("clr-namespace:"))
            {
                string[] parts = name.NamespaceName.Substring("clr-namespace:".Length).Split(";assembly=");
                return Type.GetType(parts[0] + "." + name.LocalName + ", " + parts[1], true);
            }
            return typeof(Application).Assembly.GetExportedTypes().Single(type => type.Name == name.LocalName);
        }
    }

    public sealed class StartupEventArgs : EventArgs
    {
        internal StartupEventArgs()
        {
        }
    }

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public sealed class Deployment : DependencyObject
    {
        private static readonly Deployment current = new Deployment();

        private Deployment()
        {
            Dispatcher = new Dispatcher();
        }

        public static Deployment Current { get { return current; } }

        public Dispatcher Dispatcher { get; private set; }
    }
}

namespace System.Windows.Threading
{
    public sealed class Dispatcher
    {
        internal Dispatcher()
        {
        }

        /// <summary>There is one thread here, so the action runs at once.</summary>
        public void BeginInvoke(Action a)
        {
            a();
        }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream, string contentType)
        {
            Stream = stream;
        }

        public Stream Stream { get; private set; }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        private static readonly HtmlWindow window = new HtmlWindow();

        public static HtmlWindow Window { get { return window; } }
    }

    /// <summary>The browser window: the browser would run the script; here it goes to standard error.</summary>
    public sealed class HtmlWindow
    {
        internal HtmlWindow()
        {
        }

        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            return null;
        }
    }
}
