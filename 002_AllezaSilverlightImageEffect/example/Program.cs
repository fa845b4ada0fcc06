// The library's example: reads a picture, applies one ImageEffects filter to all of it and
// writes the result as PNG.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using Alleza.Silverlight.ImageEffect;
using SkiaSharp;

/// <summary>
/// Runs one ImageEffects filter from the command line, taking an input path, an output path, a
/// filter name and then that filter's numbers. The filter is found by reflection and the numbers
/// are converted to its parameter types. The decoded picture is copied into a WriteableBitmap and
/// handed to ImageEffects with an identical choose bitmap, and the filtered source is written as
/// PNG. Bad arguments print a message and return 1; success returns 0.
/// </summary>
class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 3)
        {
            Console.WriteLine("usage: IN.png OUT.png FILTER [ARGS...]");
            return 1;
        }
        // The filters are the public methods that take numbers alone.
        MethodInfo filter = typeof(ImageEffects).GetMethods().FirstOrDefault(m => m.Name == args[2] && m.ReturnType == typeof(void)
            && m.GetParameters().All(p => p.ParameterType == typeof(int) || p.ParameterType == typeof(double)));
        if (filter == null)
        {
            Console.WriteLine("unknown filter: " + args[2]);
            return 1;
        }
        ParameterInfo[] parameters = filter.GetParameters();
        // Each number after the filter name fills one parameter in order, so a filter with two
        // parameters needs exactly five arguments.
        if (parameters.Length != args.Length - 3)
        {
            Console.WriteLine(filter.Name + " takes " + parameters.Length + " numbers: " + string.Join(", ", parameters.Select(p => p.Name)));
            return 1;
        }
        // The invariant culture makes "0.5" parse the same in any locale, and text that is not a
        // number throws here.
        object[] values = parameters.Select((p, i) => Convert.ChangeType(args[i + 3], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();

        // Bgra8888 lays out each pixel as B, G, R, A bytes, which a little-endian machine reads as
        // one ARGB int, the layout of Pixels.
        SKBitmap input = SKBitmap.Decode(args[0]).Copy(SKColorType.Bgra8888);
        WriteableBitmap source = new WriteableBitmap(input.Width, input.Height);
        MemoryMarshal.Cast<byte, int>(input.GetPixelSpan()).CopyTo(source.Pixels);
        WriteableBitmap choose = new WriteableBitmap(input.Width, input.Height);
        source.Pixels.CopyTo(choose.Pixels, 0);
        ImageEffects effects = new ImageEffects(source);
        effects.SetChoose(choose, 0, 0);
        filter.Invoke(effects, values);

        WriteableBitmap result = effects.GetSource();
        SKImageInfo info = new SKImageInfo(result.PixelWidth, result.PixelHeight, SKColorType.Bgra8888, input.AlphaType);
        using (FileStream file = File.Create(args[1]))
        {
            SKImage.FromPixelCopy(info, MemoryMarshal.AsBytes(result.Pixels.AsSpan())).Encode(SKEncodedImageFormat.Png, 100).SaveTo(file);
        }
        return 0;
    }
}
