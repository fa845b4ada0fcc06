// Stand-in for the Silverlight 4 runtime (a host program that is not rebuilt here): the bitmap
// types, with only the members that the project calls. The renderer is not rebuilt: rendering an
// element gives the picture of a started camera shown on it, and draws nothing else.
using System;
using System.Linq;
using System.Windows.Shapes;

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

        /// <summary>Renders the element at its Width by Height.</summary>
        public WriteableBitmap(UIElement element, Transform transform)
            : this((int)((FrameworkElement)element).Width, (int)((FrameworkElement)element).Height)
        {
            CaptureSource camera = Camera(element);
            if (camera == null) return;
            for (int y = 0; y < PixelHeight; y++)
            {
                for (int x = 0; x < PixelWidth; x++)
                {
                    Pixels[y * PixelWidth + x] = camera.Frame(x, y, PixelWidth, PixelHeight);
                }
            }
        }

        public int[] Pixels { get; private set; }

        /// <summary>Asks the renderer to redraw the bitmap; there is no renderer here.</summary>
        public void Invalidate()
        {
        }

        /// <summary>The started capture source that a VideoBrush shows on the element or below it.</summary>
        private static CaptureSource Camera(UIElement element)
        {
            return element.SelfAndDescendants().OfType<Shape>().Select(shape => shape.Fill as VideoBrush)
                .Where(brush => brush != null && brush.Source != null && brush.Source.State == CaptureState.Started)
                .Select(brush => brush.Source).FirstOrDefault();
        }
    }

    /// <summary>A picture loaded from a URI; its pixels are the renderer's business.</summary>
    public sealed class BitmapImage : BitmapSource
    {
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; set; }
    }
}
