/*
 * Checks the exact 32-bit ARGB results of ImageEffects filters on bitmaps of a few pixels. Each
 * case builds a source bitmap and passes a selection bitmap and its top-left offset to SetChoose.
 * It then calls one filter and reads the picture back from GetSource. The filters work on the
 * selection's pixels and write them into the source at that offset. The one test that captures
 * Console.Out belongs to the non-parallel Console collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using Alleza.Silverlight.ImageEffect;
using Xunit;

public class ImageEffectsTests
{
    /// <summary>
    /// Height is pixels.Length / width, so the array must hold whole rows. Each uint is cast to the
    /// int that Pixels stores, so 0xFF102030 becomes a negative int with the same bits.
    /// </summary>
    static WriteableBitmap Bitmap(int width, uint[] pixels)
    {
        WriteableBitmap bitmap = new WriteableBitmap(width, pixels.Length / width);
        for (int i = 0; i < pixels.Length; i++) bitmap.Pixels[i] = (int)pixels[i];
        return bitmap;
    }

    static uint[] Pixels(WriteableBitmap bitmap)
    {
        return bitmap.Pixels.Select(p => (uint)p).ToArray();
    }

    /// <summary>Runs a filter over the whole picture, as the example does, and returns the result.</summary>
    internal static uint[] Run(int width, Action<ImageEffects> filter, params uint[] pixels)
    {
        // Source and selection are separate bitmaps with equal pixels, and the selection sits at
        // 0, 0 and covers the whole picture. A filter that changes nothing therefore returns the
        // input as it was.
        ImageEffects effects = new ImageEffects(Bitmap(width, pixels));
        effects.SetChoose(Bitmap(width, pixels), 0, 0);
        filter(effects);
        return Pixels(effects.GetSource());
    }

    [Fact]
    public void ColourAdjustments()
    {
        // Each channel gets its own offset and is clamped: red 0x10 + 10 = 0x1A, green 0x20 − 20 =
        // 0x0C, and blue 0x30 + 300 = 348, which is held at 0xFF.
        Assert.Equal(new uint[] { 0xFF1A0CFF }, Run(1, e => e.Brightness(10, -20, 300), 0xFF102030));
        Assert.Equal(new uint[] { 0xFF3FBE7F }, Run(1, e => e.Contrast(50), 0xFF00FF80));
        // Blue 128 gives 255 × (128 / 255)² ≈ 64 = 0x40, while channels at 0 and 255 stay as they
        // are.
        Assert.Equal(new uint[] { 0xFF00FF40 }, Run(1, e => e.Gamma(2), 0xFF00FF80));
        Assert.Equal(new uint[] { 0xFFFF0000, 0xFF000000 }, Run(2, e => e.Hue(255, 0, 0), 0x00555555, 0xFF000000));
        // Alpha 0x80 is kept, and each channel is scaled by its own percentage: red 0x40 × 200% =
        // 0x80, green 0x60 × 50% = 0x30, blue 0x80 × 100% = 0x80.
        Assert.Equal(new uint[] { 0x80803080 }, Run(1, e => e.Lightness(200, 50, 100), 0x80406080));
        Assert.Equal(new uint[] { 0xFFB6B6B6 }, Run(1, e => e.Desaturate(), 0x0000FF00));
        // Each colour channel becomes 255 minus itself (0x34 → 0xCB), and alpha is set to 0xFF
        // rather than inverted.
        Assert.Equal(new uint[] { 0xFFCBA987 }, Run(1, e => e.Invert(), 0x12345678));
        // With threshold 100, grey 128 takes the first colour and grey 64 the second, each with
        // that colour's own alpha.
        Assert.Equal(new uint[] { 0xFF0000FF, 0x00FF0000 }, Run(2, e => e.Monochrome(100, unchecked((int)0xFF0000FF), 0x00FF0000), 0xFF808080, 0xFF404040));
    }

    [Fact]
    public void NeighbourhoodFilters()
    {
        uint z = 0xFF000000;
        // The picture is a one-pixel-wide column. The expected values fit a mean with the edge
        // pixels repeated: the third pixel is (0 + 0 + 90) / 3 = 30 = 0x1E and the last is (0 + 90
        // + 90) / 3 = 60 = 0x3C.
        Assert.Equal(new uint[] { z, z, 0xFF00001E, 0xFF00003C }, Run(1, e => e.Blur(1), z, z, z, 0xFF00005A));
        // These are medians of three with the ends repeated: (10, 10, 200) → 10, (10, 200, 30) →
        // 30 and (200, 30, 30) → 30.
        Assert.Equal(new uint[] { 0xFF00000A, 0xFF00001E, 0xFF00001E }, Run(3, e => e.Median(1), 0xFF00000A, 0xFF0000C8, 0xFF00001E));
        // A lone bright pixel is pulled to its window's average; its neighbours are kept.
        Assert.Equal(new uint[] { z, z, z, z, 0xFF00000A, z, z, z, z }, Run(3, e => e.AntiNoise(1), z, z, z, z, 0xFF00005A, z, z, z, z));
        Assert.Equal(new uint[] { z, z, z, z, 0xFF000050, z, z, z, z }, Run(3, e => e.Sharpen(), z, z, z, z, 0xFF000028, z, z, z, z));
        // SharpenEdge works only where every channel spans at least Level.
        uint[] spike = { z, z, z, z, 0xFF282828, z, z, z, z };
        // The spike's channels span 0 to 40 (0x28), so Level 41 leaves the picture as it was and
        // Level 40 sharpens the centre.
        Assert.Equal(spike, Run(3, e => e.SharpenEdge(41), spike));
        Assert.Equal(0xFF505050, Run(3, e => e.SharpenEdge(40), spike)[4]);
        // Blocks of 3 tile a 4x4 picture from its first row and column on.
        uint[] grid = Enumerable.Range(0, 16).Select(i => 0xFF000000 | (uint)i).ToArray();
        Assert.Equal(Quadrants(0, 3, 12, 15), Run(4, e => e.Mosaic(0, 1), grid));
        Assert.Equal(Quadrants(1, 3, 11, 13), Run(4, e => e.Mosaic(1, 1), grid));
        // A 6x4 selection in the corner of an 8x6 picture: blocks reach its right and bottom edges, and nothing outside it.
        ImageEffects effects = new ImageEffects(Bitmap(8, new uint[48]));
        effects.SetChoose(Bitmap(6, Enumerable.Range(0, 24).Select(i => 0xFF000000 | (uint)i).ToArray()), 2, 2);
        effects.Mosaic(0, 1);
        uint[] expected = new uint[48];
        // Selection pixel i lands at row i / 6 + 2, column i % 6 + 2 of the 8-wide picture. For
        // example, i = 17 goes to index 4 × 8 + 7 = 39 with value 5 + 18 = 23. The 24 pixels
        // outside the selection stay 0.
        for (int i = 0; i < 24; i++) expected[(i / 6 + 2) * 8 + i % 6 + 2] = 0xFF000000 | new uint[] { 0, 0, 3, 3, 3, 5 }[i % 6] + (i < 12 ? 0u : 18u);
        Assert.Equal(expected, Pixels(effects.GetSource()));
    }

    static uint[] Quadrants(uint topLeft, uint topRight, uint bottomLeft, uint bottomRight)
    {
        // Splits the 4×4 picture into 2×2 quarters: i / 8 == 0 picks the top two rows and i % 4 <
        // 2 the left two columns.
        return Enumerable.Range(0, 16).Select(i => 0xFF000000 | (i / 8 == 0 ? (i % 4 < 2 ? topLeft : topRight) : (i % 4 < 2 ? bottomLeft : bottomRight))).ToArray();
    }

    [Fact]
    public void DistortionsAndNoise()
    {
        uint[] grid = Enumerable.Range(0, 9).Select(i => 0xFF000000 | (uint)i).ToArray();
        Assert.Equal(new uint[] { 2, 1, 8, 0, 4, 4, 0, 3, 6 }, Run(3, e => e.Twirl(90), grid).Select(p => p - 0xFF000000));

        uint[] row = Enumerable.Range(0, 20).Select(i => 0xFF000000 | (uint)i).ToArray();
        uint[] diffused = Run(20, e => e.Diffuse(1), row);
        // Diffuse is random, so only a bound is checked: each pixel's value, equal to its starting
        // column, may move at most one column, clamped at 0 and 19.
        for (int x = 0; x < 20; x++) Assert.InRange((int)(diffused[x] & 0xFF), Math.Max(x - 1, 0), Math.Min(x + 1, 19));

        uint[] gray = Enumerable.Repeat(0x00808080u, 50).ToArray();
        // Mode 0 is expected to give opaque greys, with all three channels equal and within 128 ±
        // 9.
        foreach (uint p in Run(50, e => e.Noise(0, 10), gray))
        {
            Assert.Equal(0xFFu, p >> 24);
            Assert.Equal(p & 0xFF, p >> 8 & 0xFF);
            Assert.Equal(p & 0xFF, p >> 16 & 0xFF);
            Assert.InRange((int)(p & 0xFF), 119, 137);
        }
        Assert.Contains(Run(50, e => e.Noise(1, 10), gray), p => (p & 0xFF) != (p >> 8 & 0xFF));

        Assert.Equal(new uint[] { 0xFF000000, 0xFF7F7F7F }, Run(2, e => e.Emboss(1, 2), 0xFF000000, 0xFFFFFFFF));

        // FocalBW greys the whole picture but for the selection's middle.
        ImageEffects effects = new ImageEffects(Bitmap(9, Enumerable.Repeat(0xFFFF0000u, 9).ToArray()));
        effects.SetChoose(Bitmap(3, new uint[3]), 3, 0);
        effects.FocalBW();
        uint[] expected = Enumerable.Repeat(0xFF363636u, 9).ToArray();
        expected[4] = 0xFFFF0000;
        Assert.Equal(expected, Pixels(effects.GetSource()));
        // A square selection blends from r1 to r1+r2: the middle row of a 9x5 picture, focus at x 4.
        effects = new ImageEffects(Bitmap(9, Enumerable.Repeat(0xFFFF0000u, 45).ToArray()));
        effects.SetChoose(Bitmap(5, new uint[25]), 2, 0);
        effects.FocalBW();
        // The focus is at x 2 + 2 = 4. Pixels within 2 of it stay red. At distance 3 (x 1 and x 7)
        // they lie halfway between red and grey: red (255 + 54) / 2 ≈ 0x9A, and green and blue 54
        // / 2 = 0x1B. At distance 4 (x 0 and x 8) they are fully grey.
        Assert.Equal(new uint[] { 0xFF363636, 0xFF9A1B1B, 0xFFFF0000, 0xFFFF0000, 0xFFFF0000, 0xFFFF0000, 0xFFFF0000, 0xFF9A1B1B, 0xFF363636 },
            Pixels(effects.GetSource()).Skip(18).Take(9));
    }

    [Fact]
    public void SelectionIsWrittenOnlyAtItsPlace()
    {
        ImageEffects effects = new ImageEffects(Bitmap(3, new uint[9]));
        // The 1×1 selection lands at index 2 × 3 + 1 = 7. The result is the inverse of the
        // selection's blue pixel, not of the source's 0 there, and the other eight pixels stay 0.
        effects.SetChoose(Bitmap(1, new uint[] { 0xFF0000FF }), 1, 2);
        effects.Invert();
        uint[] expected = new uint[9];
        expected[7] = 0xFFFFFF00;
        Assert.Equal(expected, Pixels(effects.GetSource()));
    }

    [Fact]
    public void SetSourceTakesTheNewSource()
    {
        WriteableBitmap first = Bitmap(1, new uint[1]);
        WriteableBitmap second = Bitmap(2, new uint[4]);
        ImageEffects effects = new ImageEffects(first);
        effects.SetSource(second);
        effects.SetChoose(Bitmap(1, new uint[] { 0xFF000000 }), 1, 1);
        effects.Invert();
        Assert.Same(second, effects.GetSource());
        Assert.Equal(new uint[] { 0, 0, 0, 0xFFFFFFFF }, Pixels(second));
        Assert.Equal(new uint[1], Pixels(first));
    }

    [Fact]
    public void OutOfRangeArgumentsChangeNothing()
    {
        uint[] picture = { 0xFF102030, 0xFF405060, 0xFF708090, 0xFFA0B0C0 };
        // A negative percentage and a gamma of 0.01 are both expected to leave the picture
        // unchanged.
        Assert.Equal(picture, Run(2, e => e.Lightness(100, -1, 100), picture));
        Assert.Equal(picture, Run(2, e => e.Gamma(0.01), picture));
    }

}

/// <summary>
/// Tests in this collection redirect the process-wide Console, so xUnit runs them one at a time and
/// not alongside other collections.
/// </summary>
[CollectionDefinition("Console", DisableParallelization = true)]
public class ConsoleCollection
{
}

[Collection("Console")]
public class MosaicMessageTests
{
    [Fact]
    public void MosaicBlockLargerThanThePictureShowsItsMessage()
    {
        uint[] picture = { 0xFF102030, 0xFF405060, 0xFF708090, 0xFFA0B0C0 };
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            // Blocks bigger than the 2×2 picture are expected to leave it unchanged and to print
            // ERROR.
            Assert.Equal(picture, ImageEffectsTests.Run(2, e => e.Mosaic(0, 3), picture));
        }
        finally
        {
            // Restoring Console.Out in finally keeps a failed assertion from leaving later tests
            // writing into the StringWriter.
            Console.SetOut(console);
        }
        Assert.Equal("ERROR", output.ToString().Trim());
    }
}
