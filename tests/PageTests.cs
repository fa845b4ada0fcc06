using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using ShaderEffectLibrary;
using SkiaSharp;
using Xunit;

/// <summary>Drives App and MainPage through the plug-in stand-in, as `dotnet run --project stubs/SilverlightHost` does.</summary>
[Collection("Console")]
public class PageTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own empty folder, which
    /// Dispose deletes with its contents.
    /// </summary>
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;

    public void Dispose()
    {
        // With the variables unset, the tests expect default cameras named Camera 1 and Camera 2.
        Environment.SetEnvironmentVariable("SILVERLIGHT_VIDEO_DEVICES", null);
        Environment.SetEnvironmentVariable("SILVERLIGHT_AUDIO_DEVICES", null);
        // An empty input makes any later save dialog read null, which it treats as a cancel.
        Console.SetIn(new StreamReader(Stream.Null));
        // Undoes the StringWriter that the error test installs. AutoFlush keeps error output from
        // waiting in a buffer.
        Console.SetError(new StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
        Directory.Delete(folder, true);
    }

    private static string Line(PlugIn plugIn, string start)
    {
        // Trim drops the indent added for each tree level. Single fails the test if no line, or
        // more than one, starts with start.
        return plugIn.Page().Select(line => line.Trim()).Single(line => line.StartsWith(start));
    }

    private static Effect VideoEffect()
    {
        UserControl control = (UserControl)((FrameworkElement)Application.Current.RootVisual).FindName("videoCaptureControl1");
        return control.Content.Effect;
    }

    /// <summary>Answers the save dialog and clicks Snapshot.</summary>
    private static void Snapshot(PlugIn plugIn, string answer)
    {
        // The newline ends the line that the dialog reads, and an empty answer cancels it.
        Console.SetIn(new StringReader(answer + "\n"));
        Assert.True(plugIn.Act("Snapshot"));
    }

    [Fact]
    public void DevicesAreListedInOrderWithTheFirstSelected()
    {
        // Names are separated by semicolons and appear in that order.
        Environment.SetEnvironmentVariable("SILVERLIGHT_VIDEO_DEVICES", "Front;Back;USB");
        Environment.SetEnvironmentVariable("SILVERLIGHT_AUDIO_DEVICES", "Mic;Headset");
        PlugIn plugIn = new PlugIn();
        Assert.Equal("comboBox1 ComboBox: [Front | Back | USB], selected 0", Line(plugIn, "comboBox1"));
        Assert.Equal("comboBox2 ComboBox: [Mic | Headset], selected 0", Line(plugIn, "comboBox2"));
    }

    [Fact]
    public void WithNoDeviceNothingIsSelectedAndStartDoesNothing()
    {
        // Empty strings, unlike unset variables, give no devices at all.
        Environment.SetEnvironmentVariable("SILVERLIGHT_VIDEO_DEVICES", "");
        Environment.SetEnvironmentVariable("SILVERLIGHT_AUDIO_DEVICES", "");
        PlugIn plugIn = new PlugIn();
        Assert.Equal("comboBox1 ComboBox: [], selected -1", Line(plugIn, "comboBox1"));
        Assert.Equal("comboBox2 ComboBox: [], selected -1", Line(plugIn, "comboBox2"));
        Assert.True(plugIn.Act("Start"));
        Assert.Equal("Rectangle: Stopped, no camera, effect none", Line(plugIn, "Rectangle"));
    }

    [Fact]
    public void StartRunsTheSelectedCameraAndStopStopsIt()
    {
        PlugIn plugIn = new PlugIn();
        Assert.True(plugIn.Act("comboBox1 1"));
        Assert.True(plugIn.Act("Start"));
        Assert.Equal("Rectangle: Started, Camera 2, effect none", Line(plugIn, "Rectangle"));
        // Picking another camera while running and pressing Start again switches to that camera.
        Assert.True(plugIn.Act("comboBox1 0"));
        Assert.True(plugIn.Act("Start"));
        Assert.Equal("Rectangle: Started, Camera 1, effect none", Line(plugIn, "Rectangle"));
        Assert.True(plugIn.Act("Stop"));
        Assert.Equal("Rectangle: Stopped, Camera 1, effect none", Line(plugIn, "Rectangle"));
    }

    [Fact]
    public void SnapshotSavesTheCameraPictureAsJpeg()
    {
        PlugIn plugIn = new PlugIn();
        plugIn.Act("comboBox1 1");
        plugIn.Act("Start");
        string file = Path.Combine(folder, "snap.jpg");
        Snapshot(plugIn, file);

        SKBitmap picture = SKBitmap.Decode(file);
        Assert.Equal(640, picture.Width);
        Assert.Equal(480, picture.Height);
        // Camera 2's picture: red rises to the right, green to the bottom, blue is 100.
        SKColor topRight = picture.GetPixel(639, 0);
        SKColor bottomLeft = picture.GetPixel(0, 479);
        // The checks use ranges rather than exact values because JPEG is lossy.
        Assert.InRange(topRight.Red, 245, 255);
        Assert.InRange(topRight.Green, 0, 10);
        Assert.InRange(topRight.Blue, 90, 110);
        Assert.InRange(bottomLeft.Red, 0, 10);
        Assert.InRange(bottomLeft.Green, 245, 255);

        // The cancelled dialog writes nothing, so the folder holds only the first file.
        Snapshot(plugIn, "");
        Assert.Equal(new[] { file }, Directory.GetFiles(folder));
    }

    [Fact]
    public void EffectButtonsPutTheirEffectOnTheVideo()
    {
        PlugIn plugIn = new PlugIn();
        plugIn.Act("Swirl");
        SwirlEffect swirl = Assert.IsType<SwirlEffect>(VideoEffect());
        Assert.Equal(new Point(0.5, 0.5), swirl.Center);
        Assert.Equal(9.24, swirl.SpiralStrength);
        Assert.Equal(1.44, swirl.AspectRatio);
        plugIn.Act("No Effect");
        Assert.Null(VideoEffect());
        plugIn.Act("Invert");
        Assert.IsType<InvertColorEffect>(VideoEffect());
    }

    [Fact]
    public void ImageEffectsLoadDesertJpg()
    {
        PlugIn plugIn = new PlugIn();
        plugIn.Act("Image Mixing");
        ImageMixingEffect mixing = Assert.IsType<ImageMixingEffect>(VideoEffect());
        // The component URI names Desert.jpg inside the VideoCapture assembly, and
        // GetResourceStream below resolves it.
        Uri uri = ((BitmapImage)((ImageBrush)mixing.Input2).ImageSource).UriSource;
        Assert.Equal("/VideoCapture;component/Desert.jpg", uri.OriginalString);
        Assert.NotNull(SKBitmap.Decode(Application.GetResourceStream(uri).Stream));
    }

    [Fact]
    public void AnErrorInAHandlerIsReportedToTheBrowserAndThePageGoesOn()
    {
        PlugIn plugIn = new PlugIn();
        StringWriter browser = new StringWriter();
        Console.SetError(browser);
        // The missing subfolder makes File.Create throw. Handle passes the exception to the App's
        // UnhandledException handler, which writes a script-style error to Console.Error and marks
        // it handled.
        Snapshot(plugIn, Path.Combine(folder, "missing", "snap.jpg"));
        Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application Could not find a part of the path", browser.ToString());
        // The page still answers actions after the reported error.
        Assert.True(plugIn.Act("Start"));
        Assert.Equal("Rectangle: Started, Camera 1, effect none", Line(plugIn, "Rectangle"));
    }
}
