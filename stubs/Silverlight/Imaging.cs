// Stand-in for the Silverlight 4 runtime (a host program that is not rebuilt here): the bitmap
// types, with only the members that the project calls.
using System;

namespace System.Windows.Media
{
    public abstract class ImageSource
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource : ImageSource
    {
        public int PixelWidth { get; protected set; }
        public int PixelHeight { get; protected set; }
    }

    /// <summary>A bitmap whose Pixels are ARGB values, row by row.</summary>
    public class WriteableBitmap : BitmapSource
    {
        public WriteableBitmap(int pixelWidth, int pixelHeight)
        {
            PixelWidth = pixelWidth;
            PixelHeight = pixelHeight;
            Pixels = new int[pixelWidth * pixelHeight];
        }

        public int[] Pixels { get; private set; }

        /// <summary>Asks the renderer to redraw the bitmap; there is no renderer here.</summary>
        public void Invalidate()
        {
        }
    }
}
