// Stand-in for the browser's Silverlight plug-in: it starts the application, shows the page as
// text and hands the user's actions to it. The browser and the plug-in are not rebuilt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

public class PlugIn
{
    private readonly Application application;

    /// <summary>Creates the application, raises Startup, then Loaded through the RootVisual's tree.</summary>
    public PlugIn()
    {
        application = new VideoCapture.App();
        Handle(application.OnStartup);
        foreach (FrameworkElement element in application.RootVisual.SelfAndDescendants().OfType<FrameworkElement>())
        {
            Handle(element.OnLoaded);
        }
    }

    /// <summary>The page, a line per element: its name, its type and what it shows.</summary>
    public List<string> Page()
    {
        return Lines(application.RootVisual, "").ToList();
    }

    /// <summary>
    /// A button's caption clicks that button; "NAME INDEX" selects that index in the combo box of
    /// that name. False when no element answers the action.
    /// </summary>
    public bool Act(string action)
    {
        Button button = application.RootVisual.SelfAndDescendants().OfType<Button>().FirstOrDefault(b => Equals(b.Content, action));
        if (button != null)
        {
            Handle(button.OnClick);
            return true;
        }
        int space = action.LastIndexOf(' ');
        int index;
        ComboBox comboBox = space < 0 ? null : application.RootVisual.SelfAndDescendants().OfType<ComboBox>().FirstOrDefault(c => c.Name == action.Substring(0, space));
        if (comboBox == null || !int.TryParse(action.Substring(space + 1), out index)) return false;
        Handle(() => comboBox.SelectedIndex = index);
        return true;
    }

    public void Exit()
    {
        application.OnExit();
    }

    /// <summary>An exception out of the page goes to Application.UnhandledException; unhandled there, it ends the plug-in.</summary>
    private void Handle(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            if (!application.OnUnhandledException(e)) throw;
        }
    }

    private static IEnumerable<string> Lines(UIElement element, string indent)
    {
        string name = ((FrameworkElement)element).Name;
        string line = indent + (string.IsNullOrEmpty(name) ? "" : name + " ") + element.GetType().Name + Shows(element);
        return new[] { line }.Concat(element.VisualChildren().SelectMany(child => Lines(child, indent + "  ")));
    }

    private static string Shows(UIElement element)
    {
        ContentControl content = element as ContentControl;
        if (content != null) return ": " + content.Content;
        ComboBox comboBox = element as ComboBox;
        if (comboBox != null) return ": [" + string.Join(" | ", comboBox.Items) + "], selected " + comboBox.SelectedIndex;
        Shape shape = element as Shape;
        VideoBrush video = shape == null ? null : shape.Fill as VideoBrush;
        if (video == null) return "";
        VideoCaptureDevice camera = video.Source.VideoCaptureDevice;
        return ": " + video.Source.State + ", " + (camera == null ? "no camera" : camera.FriendlyName) + ", effect " + Describe(element.Effect);
    }

    private static string Describe(object effect)
    {
        if (effect == null) return "none";
        return string.Join(" ", new[] { effect.GetType().Name }.Concat(effect.GetType().GetProperties().Select(property =>
        {
            object value = property.GetValue(effect);
            ImageBrush brush = value as ImageBrush;
            return property.Name + "=" + (brush != null ? ((BitmapImage)brush.ImageSource).UriSource.OriginalString : Convert.ToString(value, CultureInfo.InvariantCulture));
        })));
    }
}
